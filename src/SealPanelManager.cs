 using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SealPanelManager : MonoBehaviour {

	CharacterData charadata;
	MapList mapdata;

	public GameObject sealbutton;
	public GameObject sealsum;
	public GameObject activeBtn;
	public GameObject activedEffect;
	public GameObject selectedEffect;
	public GameObject removeBtn;
	public Text sealtitleText;
	public Text sealinstuctionText;

	int selected;
	/// <summary>
	/// Stays 1 when no DataHolder is found, which loads the Chinese text.
	/// </summary>
	int language=1;
	TextAsset sealFile;
	string[] sealDetail;
	string[] sealstring;
	string instructionString;
	
	void Start () {
		selected=0;
		//set the state
		if(GameObject.Find("DataHolder")) {
			charadata=GameObject.Find("DataHolder").GetComponent<CharacterData>();
			mapdata=GameObject.Find("DataHolder").GetComponent<MapList>();
			language=GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage;

			// Seal flags at indices 0 to 4 belong to seals 1 to 5, and a flag of 1 reveals that
			// seal's slot.
			for(int i=0;i<5;i++) {
				if(mapdata.GetSeal()[i]==1) {
					sealsum.transform.GetChild(i).gameObject.SetActive(true);
				}
			}

			if(GameObject.Find("DataHolder").GetComponent<CharacterData>().activedSeal!=0) {
				InitiateSeal(GameObject.Find("DataHolder").GetComponent<CharacterData>().activedSeal);
			}
		}
		switch(language) {
		case 1:
			sealFile=Resources.Load("SealLog_chinese") as TextAsset;
			break;
		case 2:
			sealFile=Resources.Load("SealLog_english") as TextAsset;
			break;
		}

		activeBtn.SetActive(false);
		selectedEffect.SetActive(false);
		sealDetail=sealFile.text.Split("\n"[0]);
		// Field 0 is the title and field 1 the instructions.
		sealstring=sealDetail[0].ToString().Split(";"[0]);
		sealtitleText.text=sealstring[0];
		sealinstuctionText.text=sealstring[1];

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// sel is a seal number from 0 to 5 and is used directly as a line index into the seal text; 0
	/// clears the highlight and hides the activate button.
	/// </summary>
	public void SelectSeal(int sel) {

		selectedEffect.SetActive(true);

		sealstring=sealDetail[sel].ToString().Split(";"[0]);
		sealtitleText.text=sealstring[0];
		sealinstuctionText.text=sealstring[1];

		//check if active
		if(GameObject.Find("DataHolder")) {
			if(sel>0 && GameObject.Find("DataHolder").GetComponent<CharacterData>().activedSeal==sel) {
				removeBtn.SetActive(true);
			}else {
				removeBtn.SetActive(false);
			}
		}

		selected=sel;
		// Slot x positions step by 171 around 0, so seal 1 sits at -342 and seal 5 at 342; the
		// selection highlight uses y 55.
		switch(sel) {
		case 0:
			selectedEffect.SetActive(false);
			activeBtn.SetActive(false);
			break;
		case 1:
			selectedEffect.transform.localPosition=new Vector3(-342,55,0);
			break;
		case 2:
			selectedEffect.transform.localPosition=new Vector3(-171,55,0);
			break;
		case 3:
			selectedEffect.transform.localPosition=new Vector3(0,55,0);
			break;
		case 4:
			selectedEffect.transform.localPosition=new Vector3(171,55,0);
			break;
		case 5:
			selectedEffect.transform.localPosition=new Vector3(342,55,0);
			break;
		}

		if(GameObject.Find("DataHolder") && sel>0) {
			if(mapdata.GetSeal()[sel-1]==1) {
				activeBtn.SetActive(true);
				// For an unlocked seal, fields 2 and 3 wrap ten times its currentSeal entry, so an
				// entry of 3 shows 30. Locked seals show field 4 instead.
				sealinstuctionText.text=sealinstuctionText.text+"\n\n"+sealstring[2]+(charadata.currentSeal[sel-1]*10)+sealstring[3];
			}else {
				activeBtn.SetActive(false);
				sealinstuctionText.text=sealinstuctionText.text+"\n\n"+sealstring[4];
			}
		}

	}


	/// <summary>
	/// Places the active marker at y 160 over the given seal and reveals its sealbutton child;
	/// seals 1 to 5 map to children 0 to 4.
	/// </summary>
	void InitiateSeal(int activedSeal) {
		activedEffect.SetActive(true);
		switch(activedSeal) {
		case 1:
			activedEffect.transform.localPosition=new Vector3(-342,160,0);
			break;
		case 2:
			activedEffect.transform.localPosition=new Vector3(-171,160,0);
			break;
		case 3:
			activedEffect.transform.localPosition=new Vector3(0,160,0);
			break;
		case 4:
			activedEffect.transform.localPosition=new Vector3(171,160,0);
			break;
		case 5:
			activedEffect.transform.localPosition=new Vector3(342,160,0);
			break;
		}

		if(activedSeal>0) {
			sealbutton.transform.GetChild(activedSeal-1).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Saves the selected seal as active, and a selection of 0 hides the marker. All five
	/// sealbutton children are hidden first so that only the new one stays shown.
	/// </summary>
	public void SetSeal() {

		activedEffect.SetActive(true);
		//set to data
		if(GameObject.Find("DataHolder")) {
			GameObject.Find("DataHolder").GetComponent<CharacterData>().activedSeal=selected;
			GameObject.Find("DataHolder").GetComponent<CharacterData>().SaveCharacterInfo();
		}

		//close all other effect
		for(int i=0;i<5;i++) {
			sealbutton.transform.GetChild(i).gameObject.SetActive(false);
		}
		switch(selected) {
		case 0:
			activedEffect.SetActive(false);
			break;
		case 1:
			activedEffect.transform.localPosition=new Vector3(-342,160,0);
			break;
		case 2:
			activedEffect.transform.localPosition=new Vector3(-171,160,0);
			break;
		case 3:
			activedEffect.transform.localPosition=new Vector3(0,160,0);
			break;
		case 4:
			activedEffect.transform.localPosition=new Vector3(171,160,0);
			break;
		case 5:
			activedEffect.transform.localPosition=new Vector3(342,160,0);
			break;
		}


		if(selected>0) {
			sealbutton.transform.GetChild(selected-1).gameObject.SetActive(true);
			removeBtn.SetActive(true);
		}
	}
}
