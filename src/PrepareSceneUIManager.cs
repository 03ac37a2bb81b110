/*
 * Runs the preparation screen before a stage: character choice, panel toggles, map-count keys,
 * language and sound. Start looks up MapList and GameSetting on the DataHolder object. It hides
 * most controls when the current room has MapID 2 and is not completed, switches texts to English
 * for language 2, and starts the background music. Selecting a character tells CharacterData,
 * hides the other character and shows the go panel on the opposite side; Go passes mapNum to
 * ScenarioData and loads scene 3 after one second. Panels open over a fading half-black mask and
 * close by playing their Hide animation while the mask fades out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PrepareSceneUIManager : MonoBehaviour {

	public GameObject dec_particle;
	public Font englishFont;
	public GameObject skipBtn;
	public GameObject soundmanagerPrefeb;


	private MapList maplist;
	private GameSetting gamesetting;


	public Animator herlAnim;
	public Animator lufaAnim;
	public Button lufaSkill;
	public Button herlSkill;
	public Button creedPage;
	public Button mapBtn;
	public Button sysBtn;
	public GameObject systemPanel;
	public GameObject initLog;
	public GameObject creedPanel;
	public GameObject skillPanel;
	public GameObject sealPanel;
	public GameObject mapPanel;
	public Image darkMask;
	public GameObject allMask;
	public GameObject goSum;
	public GameObject increseMapBtn;
	public GameObject decreseMapBtn;
	public GameObject sealBtn;
	public GameObject goBtn;
	public GameObject mapKey;

	public AudioClip adjustkeySound;
	public AudioClip selectcharaSound;
	public AudioClip startSound;
	public AudioClip clickSound1;
	public AudioClip clickSound2;
	public AudioClip clickSound3;
	public AudioClip cancelselSound;
	public AudioClip bgm;
	public AudioClip activesealSound;
	/// <summary>
	/// Number of maps chosen, kept between 1 and 3; each count above 1 is matched by one extra copy
	/// of mapKey under the same parent.
	/// </summary>
	private int mapNum = 1;

	public GameObject doubleCheck;
	public Text doublecheckText;

	//語系相關
	public Text lufatext;
	public Text herltext;
	public Text creedtext;
	public Text skilltext1;
	public Text skilltext2;
	public Text instrumenttitle;
	public Text instrumenttext;
	public Text setroomtext;
	public Text cancelbtntext;
	public Text setsealbtntext;
	public Text releasebtntext;
	public Text resetmighttext;
	public Text selectmighttext1;
	public Text selectmighttext2;
	public Text creedtitletext;
	public Text sealtitletext;
	public Text mapinfotext;
	public Text faithtext;
	public Text mapsizetext;
	public Text movetext;
	public Text charamighttext;
	public Text charaskilltext;
	public Text skilllogtext;
	public Text firstroomtext;
	public Text skiptutorialtext;
	public Text debugtext;


	public void ActiveSealSound(){
		SoundManager.instance.PlaySingleUISFX (activesealSound);
	}

	/// <summary>
	/// Squeezes a button towards 90% of the scale it had at the start over 0.2 s, then eases it
	/// back over 0.3 s. Each step lerps from the current scale rather than the start, so the scale
	/// moves fast at first.
	/// </summary>
	IEnumerator PressBtn(GameObject btn){
		Vector3 scale = btn.transform.localScale;
		float startTime = Time.time;
		while (Time.time < startTime+ 0.2F) {
			btn.transform.localScale = Vector3.Lerp (btn.transform.localScale, scale * 0.9F, (Time.time - startTime) / 0.2F);
			yield return null;
		}
		startTime = Time.time;
		while (Time.time < startTime+ 0.3F) {
			btn.transform.localScale = Vector3.Lerp (btn.transform.localScale, scale , (Time.time - startTime) / 0.3F);
			yield return null;
		}
	}

	public  void IncreseMap(){
		SoundManager.instance.PlaySingleSFX (adjustkeySound);
		// Started by name so the coroutine can take the button as its single argument.
		StartCoroutine ("PressBtn", increseMapBtn);
		//change map data

		if (mapNum < 3) {
			mapNum ++;
			// Each clone of mapKey sits under the same parent with zero position and unit scale;
			// for example, going from 2 to 3 maps adds a third key.
			GameObject newKey = (GameObject)Instantiate (mapKey, Vector3.zero, Quaternion.identity);
			newKey.transform.SetParent (mapKey.transform.parent);
			newKey.transform.localPosition= new Vector3 (0,0,0);
			newKey.transform.localScale= new Vector3 (1,1,1);

		}
	}
	public void DecreseMap(){
		SoundManager.instance.PlaySingleSFX (adjustkeySound);
		StartCoroutine ("PressBtn", decreseMapBtn);
		//change map data
		if (mapNum >1) {
			mapNum --;
			// After the decrement, mapNum is the index of the newest key: with three keys, mapNum
			// becomes 2 and child 2 is destroyed. This works only if the keys are the parent's
			// only children, in creation order.
			Destroy( mapKey.transform.parent.GetChild(mapNum).gameObject);
		}
	}

	public void BackToMain(){
		doubleCheck.SetActive (true);
		// Language 1 gives the Chinese prompt and 2 the English one; any other value leaves the
		// text unchanged.
		int lan = GameObject.Find ("DataHolder").GetComponent<GameSetting> ().selectedLanguage;
		switch(lan){
		case 1:
			doublecheckText.text="回主選單？";
			break;
		case 2:
			doublecheckText.text="Back to Main Menu?";
			break;
		}
	}

	public void ConfirmDoubleCheck(){
		if (GameObject.Find ("DataHolder")) {
			// Time scale is set back to 1 before scene 0 loads, so the main menu does not start
			// with a changed timeScale.
			Time.timeScale = 1F;
			SplashSceen.instance.LoadScene (0);
		} else {
			CloseDoubleCheck ();
		}

	}
	public void CloseDoubleCheck(){
		doubleCheck.SetActive (false);
	}

	public void ShowSealPanel(){
		// The panel opens only while inactive, so repeated clicks do not start another dark-mask
		// fade; dec_particle stays hidden while the seal panel is open.
		if (!sealPanel.activeSelf) {
			dec_particle.SetActive (false);
			sealPanel.SetActive (true);
			sealPanel.transform.localScale = Vector3.one;
			StartCoroutine ("ShowDarkMask");
		}
	}

	public void HideSealPanel(){
		dec_particle.SetActive (true);
		// The panel's Animator plays its Hide state; this method does not deactivate the panel
		// itself.
		sealPanel.GetComponent<Animator> ().Play ("Hide");
		StartCoroutine ("HideDarkMask");
	}

	public void ShowCreedPanel(){
		if (!creedPanel.activeSelf) {
			creedPanel.SetActive (true);
			creedPanel.transform.localScale = Vector3.one;
			StartCoroutine ("ShowDarkMask");
		}
	}

	public void HideCreedPanel(){
		creedPanel.GetComponent<Animator> ().Play ("Hide");
		StartCoroutine ("HideDarkMask");
	}

	public void ShowSkillPanel(){
		if (!skillPanel.activeSelf) {
			skillPanel.SetActive (true);
			skillPanel.transform.localScale = Vector3.one;
			StartCoroutine ("ShowDarkMask");
		}
	}

	public void HideSkillPanel(){
		skillPanel.GetComponent<Animator> ().Play ("Hide");
		StartCoroutine ("HideDarkMask");
	}
		
	public void Cancel(){
		goSum.GetComponent<Animator> ().Play ("gosum_hide");

		// A Lufa x scale below 0.5 means Lufa was hidden by choosing Herl, so Lufa is shown again;
		// otherwise Herl is shown.
		if (lufaAnim.gameObject.transform.localScale.x < 0.5F) {
			StartCoroutine ("HideGoSum", 1);
		} else {
			StartCoroutine ("HideGoSum", 2);
		}
	}
	IEnumerator HideGoSum(int n){
		// The 0.3 s wait gives the go panel's hide animation time to play before the character
		// comes back.
		yield return new WaitForSeconds (0.3F);
		switch (n) {
		case 1:
			lufaAnim.Play ("lufa_show");
			break;
		case 2:
			herlAnim.Play ("herl_show");
			break;
		}
	}


	public void Go(){
		allMask.SetActive (true);
		SoundManager.instance.PlaySingleSFX (startSound);
		StartCoroutine ("PressBtn", goBtn);

		if (GameObject.Find ("DataHolder")) {

			//設定關卡
			GameObject.Find ("DataHolder").GetComponent<ScenarioData> ().SelectStepNumber (mapNum);
			StartCoroutine ("ChangeScene");
		}
	}


	IEnumerator ChangeScene(){
		yield return new WaitForSeconds (1F);
		SplashSceen.instance.LoadScene (3);
	}
	public void SelectHerl(){
		// selecting blocks a second pick until ShowGoSum clears it, about 0.8 s later.
		if (!selecting) {
			selecting = true;
			SoundManager.instance.PlaySingleSFX (selectcharaSound);

			if (GameObject.Find ("DataHolder")) {
				// SetActiveCharacter takes 2 for Herl and 1 for Lufa.
				GameObject.Find ("DataHolder").GetComponent <CharacterData> ().SetActiveCharacter (2);
			}
		
			lufaAnim.Play ("lufa_hide");
			herlAnim.Play ("herl_click");
			StartCoroutine ("ShowGoSum", 2);
		}
	}
	IEnumerator ShowGoSum(int n){
		yield return new WaitForSeconds (0.3F);
		switch (n) {
		case 1:
			// Case 1, Lufa, places the go panel right of centre at anchor 0.6 and x 145; case 2,
			// Herl, mirrors it at anchor 0.4 and x -145.
			goSum.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (145F, -17F);
			goSum.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.6F, 0.5F);
			goSum.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.6F, 0.5F);
			break;
		case 2:
			goSum.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-145F, -17F);
			goSum.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.4F, 0.5F);
			goSum.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.4F, 0.5F);
			break;
		}


		goSum.GetComponent<Animator> ().Play ("gosum_show");
		yield return new WaitForSeconds (0.5F);
		// Cleared only after the 0.5 s show animation, which ends the guard set by SelectHerl and
		// SelectLufa.
		selecting = false;
	}

	bool selecting=false;
	public void SelectLufa(){
		if (!selecting) {
			selecting = true;
			SoundManager.instance.PlaySingleSFX (selectcharaSound);
			if (GameObject.Find ("DataHolder")) {
				GameObject.Find ("DataHolder").GetComponent <CharacterData> ().SetActiveCharacter (1);
			}
			herlAnim.Play ("herl_hide");
			lufaAnim.Play ("lufa_click");
			StartCoroutine ("ShowGoSum", 1);
		}
	}
	public void SystemPanel(){
		if (!systemPanel.activeSelf) {
			systemPanel.SetActive (true);
		} else {
			systemPanel.SetActive (false);
		}
	}


	public void ClickSound1(){
		SoundManager.instance.PlaySingleUISFX (clickSound1);
	}
	public void ClickSound2(){
		SoundManager.instance.PlaySingleUISFX (clickSound2);
	}

	public void CancelSound(){
		SoundManager.instance.PlaySingleUISFX (cancelselSound);
	}

	public void ClickSound3(){
		SoundManager.instance.PlaySingleUISFX (clickSound3);
	}

	/// <summary>
	/// Grows a panel from zero to full size over 0.2 s, then sets the scale to exactly one.
	/// </summary>
	IEnumerator ShowPanel(GameObject panel){

		panel.transform.localScale = Vector3.zero;
		panel.SetActive (true);
		float startTime = Time.time;

		while (Time.time < startTime + 0.2F) {
			panel.transform.localScale = Vector3.Lerp (panel.transform.localScale, Vector3.one, (Time.time - startTime)/0.2F);
			yield return null; 
		}
		panel.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Pops the panel up to 1.1 over 0.1 s, shrinks it to zero over 0.2 s, then deactivates it.
	/// </summary>
	IEnumerator HidePanel(GameObject panel){
		float startTime = Time.time;
		Vector3 endscale = new Vector3 (1.1F, 1.1F, 1.1F);
		while (Time.time < startTime + 0.1F) {
			panel.transform.localScale = Vector3.Lerp (Vector3.one, endscale, (Time.time - startTime)/ 0.1F);
			yield return null; 
		}

		startTime = Time.time;
		while (Time.time < startTime + 0.2F) {
			panel.transform.localScale = Vector3.Lerp (endscale, Vector3.zero, (Time.time - startTime)/0.2F);
			yield return null; 
		}
		panel.SetActive (false);
	}


	/// <summary>
	/// Fades the mask from clear towards 50% black over 0.5 s, then sets that exact colour.
	/// </summary>
	IEnumerator ShowDarkMask(){
		darkMask.gameObject.SetActive (true);
		darkMask.color = Color.clear;

		float startTime = Time.time;
		while (Time.time < startTime + 0.5F) {
			darkMask.color= Color.Lerp(darkMask.color, new Color(0,0,0,0.5F), (Time.time - startTime)/0.5F);
			yield return null; 
		}
		darkMask.color = new Color (0, 0, 0, 0.5F);
	}

	/// <summary>
	/// Fades the mask towards clear over 0.5 s, then deactivates it.
	/// </summary>
	IEnumerator HideDarkMask(){

		float startTime = Time.time;
		while (Time.time < startTime + 0.5F) {
			darkMask.color= Color.Lerp(darkMask.color, Color.clear, (Time.time - startTime)/0.5F);
			yield return null; 
		}
		darkMask.gameObject.SetActive (false);
	}

	public void ShowMapPanel() {
		if (!mapPanel.activeSelf) {
			mapPanel.transform.localScale = Vector3.one;
			mapPanel.SetActive (true);
			StartCoroutine ("ShowDarkMask");
		}
	}

	public void HideMapPanel() {
		mapPanel.GetComponent<Animator> ().Play ("Hide");
		StartCoroutine ("HideDarkMask");
	}

	public void SkipFirstRoom() {
		// maplist is set only in Start when DataHolder exists; after the skip, scene 2 loads.
		maplist.SkipFirstRoom ();
		SplashSceen.instance.LoadScene (2);
	}

	void Start () {
		// The seal panel starts active and the system panel hidden, whatever the room.
		sealPanel.SetActive (true);
		systemPanel.SetActive (false);


		if (GameObject.Find ("DataHolder")) {
			maplist = GameObject.Find ("DataHolder").GetComponent<MapList> ();
			gamesetting = GameObject.Find ("DataHolder").GetComponent<GameSetting> ();

			//如果需要設計教學
			if (maplist.GetCurrentRoom().MapID == 2 && !maplist.GetCurrentRoom().Completed) {
				sealBtn.SetActive (false);
				increseMapBtn.SetActive (false);
				decreseMapBtn.SetActive (false);
				creedPage.transform.parent.gameObject.SetActive(false);
				initLog.SetActive(true);
				lufaSkill.gameObject.SetActive(false);
				herlSkill.gameObject.SetActive(false);
				mapBtn.interactable = false;

				// The skip-tutorial button appears only when isactivechallenge is set.
				if(gamesetting.isactivechallenge){
					skipBtn.SetActive(true);
				}
			} else {
				increseMapBtn.SetActive (true);
				decreseMapBtn.SetActive (true);
				creedPage.gameObject.SetActive(true);
				initLog.SetActive(false);
				lufaSkill.gameObject.SetActive(true);
				herlSkill.gameObject.SetActive(true);
				mapBtn.interactable = true;
			}
			// Only language 2 replaces texts and some fonts; other languages keep the texts set in
			// the scene.
			if (gamesetting.selectedLanguage == 2) {
				setroomtext.text = "FORWARD ROOMS";
				lufatext.text = "LUFA";
				herltext.text= "HERL";
				creedtext.font = englishFont;
				skilltext1.font = englishFont;
				skilltext2.font = englishFont;
				creedtext.text="CREED";
				skilltext1.text="SKILL";
				skilltext2.text="SKILL";
				cancelbtntext.font = englishFont;
				cancelbtntext.text = "CANCEL";
				setsealbtntext.text="SET";
				setsealbtntext.font = englishFont;
				releasebtntext.text="REMOVE";
				releasebtntext.font = englishFont;
				instrumenttitle.text="DETAIL";
				instrumenttext.text="        \n      (Select a Skill or Might to Read the Detail)";
				resetmighttext.font = englishFont;
				selectmighttext1.font = englishFont;
				selectmighttext2.font = englishFont;
				resetmighttext.text="RESET";
				selectmighttext1.text="SELECT";
				selectmighttext2.text="SELECT";
				creedtitletext.text="CREED";
				sealtitletext.text="SEAL";
				mapinfotext.fontSize =26;
				mapinfotext.text="* Clicking Rooms to Read the Information *";
				faithtext.fontSize = 36;
				faithtext.text = "FAITH";
				mapsizetext.text="SIZE";
				movetext.text = "MOVE";
				charamighttext.font = englishFont;
				charaskilltext.font = englishFont;
				charamighttext.text="MIGHT";
				charaskilltext.text="SKILL";
				skilllogtext.text ="DETAIL";
				firstroomtext.text="＊Choose a Character＊\n(Can be Changed During Prepare Phase)";
				skiptutorialtext.text="Skip Tutorial";
			}
		}
		//背景音樂
		if (!GameObject.Find ("SoundManager")) {
			Instantiate (soundmanagerPrefeb);
		}
		SoundManager.instance.PlaySingleMusic (bgm, true,false);

	}
	
}
