/*
 * Lists saved challenge records as slots and shows a detail page for the chosen one. OnEnable runs
 * before Start, so the DataHolder components and the text files for the selected language are
 * ready when Start clones the template slot once per record. Clicking a slot calls ShowDetail. It
 * stores the slot and record in currentslot and currentrecord, which the skill, might, seal,
 * epiphany, delete and SetCharacter methods all read, so ShowDetail must come first. Each text
 * line is split on ';' into a title and fragments, and computed numbers are placed between the
 * fragments.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChallengePanelLoader : MonoBehaviour
{
	/// <summary>
	/// Assigned only in OnEnable from DataHolder; Start reads recordlist from it, relying on Unity
	/// calling OnEnable before Start.
	/// </summary>
	private GameSetting setting;
	/// <summary>
	/// dataslot is the template cloned per record, and its parent is the container the clones join.
	/// </summary>
	public GameObject dataslot, detailpage, lufadetail, herldetail, doublecheckpage, sealsum, clearMark, mightlevelSum, allMask;
	public Image darkMask, might1, might2, might3, epi_might1, epi_might2;
	public Text killText, timeText, instructionText, skilltitleText, slotnumber;
	private ScenarioData scenariodata;
	private CharacterData charadata;
	/// <summary>
	/// Set by ShowDetail; until then it is null, and every text method and DeleteRecord dereference
	/// it.
	/// </summary>
	private ChallengeRecord currentrecord;
	private ChallengeSlotData currentslot;
	/// <summary>
	/// 1 loads the Chinese text files and 2 the English ones in OnEnable; the value comes from
	/// GameSetting.selectedLanguage when DataHolder exists.
	/// </summary>
	int language = 1;
	TextAsset skillFile, epiphanyFile, sealFile, mightFile;
	/// <summary>
	/// One entry per file line; the skill methods index these arrays by fixed line numbers.
	/// </summary>
	string[] skillDetail, mightDetail, epiphanyDetail, sealDetail;


	/// <summary>
	/// Shared scratch arrays overwritten by each skill method; ShowMight uses a local of the same
	/// name instead of the field.
	/// </summary>
	string[] mightString, skillString;

	void Start ()
	{
		// Besides skipping the loop, this guard leaves slotnumber's text untouched when there are
		// no records.
		if(setting.recordlist.Count > 0)
		{
			foreach(ChallengeRecord record in setting.recordlist)
			{
				GameObject slot = Instantiate(dataslot) as GameObject;
				// Cloning and then parenting to the template's parent puts each new slot next to
				// the template in the same container.
				slot.transform.SetParent(dataslot.transform.parent);
				// SetParent keeps world transform by default, which can change localScale, so
				// scale is reset to one afterwards.
				slot.transform.localScale = Vector3.one;
				// Time is in seconds, so 600 (shown as 10:00 by ShowDetail) is the only value that
				// turns on the Clear marker.
				if(record.time == 600)
					slot.transform.FindChild("Clear").gameObject.SetActive(true);

				// A clone copies the template's active state, so it is activated explicitly.
				slot.SetActive(true);


				SetCharaDetail(slot, record);

			}
			// The counter shows the record count over a fixed 30; DeleteRecord rewrites it in the
			// same format.
			slotnumber.text = setting.recordlist.Count.ToString() +"/30";
		}
	}

	void OnEnable()
	{
		// Without a DataHolder none of these fields are set: language keeps its default of 1 and
		// setting stays null.
		if(GameObject.Find("DataHolder"))
		{
			charadata = GameObject.Find("DataHolder").GetComponent<CharacterData>();
			scenariodata = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
			language = GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage;
			setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();

		}
		// Each language case sets the instruction font size and loads four TextAssets from
		// Resources by name.
		switch(language)
		{
		case 1:
			
			instructionText.fontSize = 25;
			skillFile = Resources.Load ("SkillLog_chinese") as TextAsset;
			epiphanyFile = Resources.Load ("Epiphany_chinese") as TextAsset;
			sealFile = Resources.Load ("SealLog_chinese") as TextAsset;
			mightFile  = Resources.Load ("Might_chinese") as TextAsset;
			
			break;
		case 2:

			instructionText.fontSize = 22;
			skillFile = Resources.Load ("SkillLog_english") as TextAsset;
			epiphanyFile = Resources.Load ("Epiphany_english") as TextAsset;
			sealFile = Resources.Load ("SealLog_english") as TextAsset;
			mightFile  = Resources.Load ("Might_english") as TextAsset;
			break;

		}
		// "\n"[0] is the char '\n', so every line becomes one array entry and array index equals
		// file line number.
		skillDetail = skillFile.text.Split ("\n" [0]);
		epiphanyDetail = epiphanyFile.text.Split ("\n" [0]);
		sealDetail = sealFile.text.Split ("\n" [0]);
		mightDetail = mightFile.text.Split ("\n" [0]);
	}
	/// <summary>
	/// Fades the mask alpha from 0 to 0.5 over 0.5 s; at 0.25 s in, t is 0.5 and alpha is 0.25. The
	/// last line snaps to the exact end colour, since the loop stops before t reaches 1.
	/// </summary>
	IEnumerator ShowDarkMask()
	{
		darkMask.gameObject.SetActive (true);
		darkMask.color = Color.clear;
		float startTime = Time.time;
		
		while(Time.time < startTime + 0.5f)
		{
			darkMask.color = Color.Lerp(Color.clear, new Color(0f, 0f, 0f, 0.5f), (Time.time - startTime) / 0.5f);
			yield return null;
		}
		darkMask.color = new Color (0f, 0f, 0f, 0.5f);
	}
	/// <summary>
	/// Reverses ShowDarkMask over 0.5 s and then deactivates the mask instead of snapping it to
	/// clear.
	/// </summary>
	IEnumerator HideDarkMask()
	{
		float startTime = Time.time;
		
		while(Time.time < startTime + 0.5f)
		{
			
			darkMask.color = Color.Lerp(new Color(0f, 0f, 0f, 0.5f), Color.clear, (Time.time - startTime) / 0.5f);
			yield return null;
		}
		darkMask.gameObject.SetActive(false);
		
	}
	/// <summary>
	/// Pops a panel in from zero scale over 0.2 s and then sets it to exactly one.
	/// </summary>
	IEnumerator ShowPanel(GameObject panel)
	{
		panel.transform.localScale = Vector3.zero;
		panel.SetActive (true);	
		float startTime = Time.time;
		
		while(Time.time < startTime + 0.2f)
		{
			// Lerping from the current scale each frame with a rising t makes the growth ease out
			// rather than run linearly.
			panel.transform.localScale = Vector3.Lerp(panel.transform.localScale, Vector3.one, (Time.time - startTime) / 0.2f);
			yield return null;
			
		}
		panel.transform.localScale = Vector3.one;
		
	}
	/// <summary>
	/// Hides in two phases: a 0.2 s swell from 1 to 1.1, then a 0.1 s shrink to zero. It ends at
	/// zero scale and inactive, which is where ShowPanel starts.
	/// </summary>
	IEnumerator HidePanel(GameObject panel)
	{
		
		float startTime = Time.time;
		Vector3 endscale = new Vector3(1.1f, 1.1f, 1.1f);
		while(Time.time < startTime + 0.2f)
		{
			panel.transform.localScale = Vector3.Lerp(Vector3.one, endscale, (Time.time - startTime) / 0.2f);
			yield return null;
		}
		
		startTime = Time.time;
		while(Time.time < startTime + 0.1f)
		{
			panel.transform.localScale = Vector3.Lerp(endscale, Vector3.zero, (Time.time - startTime) / 0.1f);
			yield return null;
			
		}
		panel.SetActive(false);
		panel.transform.localScale = Vector3.zero;
	}
	/// <summary>
	/// Needs ShowDetail to have set currentslot and currentrecord. It closes the pages, destroys
	/// the slot, removes the record, refreshes the counter, and saves.
	/// </summary>
	public void DeleteRecord()
	{
		detailpage.SetActive (false);
		StartCoroutine ("HideDarkMask");
		// Unity destroys the object at the end of the frame, so the slot still exists for the rest
		// of this call.
		Destroy (currentslot.gameObject);

		setting.recordlist.Remove (currentrecord);

		doublecheckpage.SetActive (false);
		// The count is read after Remove, so it already excludes the deleted record.
		slotnumber.text = setting.recordlist.Count.ToString () + "/30";
		setting.SaveSetting ();
	
	}
	public void ShowDoubleCheck()
	{
		doublecheckpage.SetActive (true);
	}
	/// <summary>
	/// The page is closed by the Animator's Hide state and not deactivated here. ShowDetail refills
	/// it only while detailpage.activeSelf is false.
	/// </summary>
	public void CloseDetailPage()
	{
		detailpage.GetComponent<Animator> ().Play ("Hide");
		StartCoroutine ("HideDarkMask");
	}

	/// <summary>
	/// Turns on allMask, waits half a second, then asks SplashSceen to load scene 3.
	/// </summary>
	IEnumerator ChangeScene()
	{
		allMask.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		SplashSceen.instance.LoadScene (3);


	}
	/// <summary>
	/// The challenge flag and the record go to the data components before the scene-change
	/// coroutine starts.
	/// </summary>
	public void SetCharacter()
	{
		
		scenariodata.isChallenge = true;
		charadata.SetChallengeChara (currentrecord);
		StartCoroutine ("ChangeScene");

	}
	/// <summary>
	/// Maps each power id to a tint: 0 white, 1 red, 2 yellow, 3 green, 4 blue, 5 magenta. For id 0
	/// the epi_might images keep their previous colour, the third power has no epi image, and ids
	/// outside 0–5 change nothing.
	/// </summary>
	void SetColor()
	{
		switch(currentrecord.detail.activePower1)
		{
		case 0:
			might1.color = new Color (1f, 1f, 1f, 1f);
			break;
		case 1:
			might1.color = new Color (1f, 0.1f, 0.1f, 1f);
			epi_might1.color = new Color(1f, 0.1f, 0.1f, 1f);
			break;
		case 2:
			might1.color = new Color (1f, 1f, 0f, 1f);
			epi_might1.color = new Color(1f, 1f, 0f, 1f);
			break;
		case 3:
			might1.color = new Color (0f, 1f, 0f, 1f);
			epi_might1.color = new Color(0f, 1f, 0f, 1f);
			break;
		case 4:
			might1.color = new Color (0f, 0.3f, 1f, 1f);
			epi_might1.color = new Color(0f, 0.3f, 1f, 1f);
			break;
		case 5:
			might1.color = new Color (1f, 0.1f, 1f, 1f);
			epi_might1.color = new Color(1f, 0.1f, 1f, 1f);
			break;
		}
		switch(currentrecord.detail.activePower2)
		{
		case 0:
			might2.color = new Color (1f, 1f, 1f, 1f);
			break;
		case 1:
			might2.color = new Color (1f, 0.1f, 0.1f, 1f);
			epi_might2.color = new Color(1f, 0.1f, 0.1f, 1f);
			break;
		case 2:
			might2.color = new Color (1f, 1f, 0f, 1f);
			epi_might2.color = new Color(1f, 1f, 0f, 1f);
			break;
		case 3:
			might2.color = new Color (0f, 1f, 0f, 1f);
			epi_might2.color = new Color(0f, 1f, 0f, 1f);
			break;
		case 4:
			might2.color = new Color (0f, 0.3f, 1f, 1f);
			epi_might2.color = new Color(0f, 0.3f, 1f, 1f);
			break;
		case 5:
			might2.color = new Color (1f, 0.1f, 1f, 1f);
			epi_might2.color = new Color(1f, 0.1f, 1f, 1f);
			break;
		}
		switch(currentrecord.detail.activePower3)
		{
		case 0:
			might3.color = new Color (1f, 1f, 1f, 1f);
			break;
		case 1:
			might3.color = new Color (1f, 0.1f, 0.1f, 1f);
			break;
		case 2:
			might3.color = new Color (1f, 1f, 0f, 1f);
			break;
		case 3:
			might3.color = new Color (0f, 1f, 0f, 1f);
			break;
		case 4:
			might3.color = new Color (0f, 0.3f, 1f, 1f);
			break;
		case 5:
			might3.color = new Color (1f, 0.1f, 1f, 1f);
			break;
		}



	}
	/// <summary>
	/// Does nothing while the detail page is already active. Otherwise it clears old text and
	/// marks, records the slot, and fills the page from its record.
	/// </summary>
	public void ShowDetail(ChallengeSlotData data)
	{
		if(!detailpage.activeSelf)
		{
			skilltitleText.text = string.Empty;
			instructionText.text = string.Empty;
			clearMark.SetActive(false);
			// All five seal markers are turned off first so that only the current record's seal
			// shows; sealsum needs at least five children.
			for(int i=0; i<5; i++)
			{
				sealsum.transform.GetChild(i).gameObject.SetActive(false);
			}

			currentslot = data;
			currentrecord = data.record;

			// The record is passed to GameSetting as well as kept in currentrecord.
			setting.SetCurrentRecord(currentrecord);

			detailpage.SetActive(true);
			detailpage.transform.localScale = Vector3.one;


			StartCoroutine ("ShowDarkMask");
			// powerLevel entries 1 to 5 go to label children 0 to 4, so powerLevel[0] is not
			// shown.
			for (int i=0; i<5; i++)
			{
				mightlevelSum.transform.GetChild (i).GetComponent<Text>().text = data.record.detail.powerLevel[i+1].ToString();
			}
			// Only character numbers 1 and 2 switch panels; any other value leaves both panels as
			// they were.
			if(data.record.detail.characterNumber == 1)
			{
				lufadetail.SetActive(true);
				herldetail.SetActive(false);
			}
			else if(data.record.detail.characterNumber == 2)
			{
				lufadetail.SetActive(false);
				herldetail.SetActive(true);
			}
			// activeseal 1–5 turns on seal child 0–4, and 0 means no seal.
			if(data.record.activeseal > 0)
			{
				sealsum.transform.GetChild (data.record.activeseal - 1).gameObject.SetActive (true);
			}
			if(currentrecord.time == 600)
			{

				clearMark.SetActive(true);
				
				
			}
			killText.text = currentrecord.kill.ToString();
			
			// Splits seconds into zero-padded minutes and seconds; for example, 125 becomes "02"
			// and "05", giving 02:05.
			string min = Mathf.Floor(currentrecord.time / 60).ToString("00");
			string sec = Mathf.Floor(currentrecord.time % 60).ToString("00");
			
			timeText.text = min + ":" + sec;
			// SetColor reads currentrecord, so it runs after currentrecord is assigned above.
			SetColor();
		}
		

	
	}

	/// <summary>
	/// Stores the record on the slot so that a click can pass it to ShowDetail. Character 2 swaps
	/// the first two children, and character 1 keeps the template's state.
	/// </summary>
	void SetCharaDetail(GameObject slot, ChallengeRecord record)
	{
		slot.GetComponent<ChallengeSlotData> ().record = record;

		int activePower1 = record.detail.activePower1;


		int activePower2 = record.detail.activePower2;
		int activePower3 = record.detail.activePower3;

		if(record.detail.characterNumber == 2)
		{
			slot.transform.GetChild (0).gameObject.SetActive(false);
			slot.transform.GetChild (1).gameObject.SetActive(true);
		}

		// Power id n turns on child n-1 under the matching Might node, and id 0 turns on none.
		if(activePower1 > 0)
			slot.transform.FindChild ("Might1").transform.GetChild (activePower1 - 1).gameObject.SetActive (true);
	
		if(activePower2 > 0)
			slot.transform.FindChild ("Might2").transform.GetChild (activePower2 - 1).gameObject.SetActive (true);
		
		if(activePower3 > 0)
			slot.transform.FindChild ("Might3").transform.GetChild (activePower3 - 1).gameObject.SetActive (true);
	}

	/// <summary>
	/// n is the 0-based might index: line n of the might file, powerLevel[n+1] and seal[n]. The
	/// value is level*2*(1+seal*0.1); level 3 with seal 2 gives 3*2*1.2 = 7.2.
	/// </summary>
	public void ShowMight(int n)
	{
		string[] mightString = mightDetail[n].ToString().Split(";"[0]);
		int mightLevel = currentrecord.detail.powerLevel[n + 1];
		
		skilltitleText.text = mightString[0];
		instructionText.text = mightString[1] + (mightLevel*2f*(1f + currentrecord.seal[n]*0.1f)).ToString() + mightString[2];
	}

	public void LufaSkill1()
	{
		// The skill file is laid out in blocks of seven lines: a base line then one line per power
		// id 0 to 5; here lines 0 to 6, with line 1+id for the power variant.
		skillString = skillDetail[0].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower1 + 1].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];

		// Case 0 shows fixed base figures in red. Cases 1–5 add the power's text and scale one
		// figure by that power's level; case 1 at level 2 shows 170+20 = 190 and 20+20 = 40.
		switch(currentrecord.detail.activePower1)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>150</color>" + skillString[3];

			break;
		case 1:
			// In case 1 the power's own figure is inserted without a red colour tag, unlike cases
			// 2–5.
			instructionText.text = skillString[1] + "<color=red>10</color>" + skillString[2] + "<color=red>" + (170 + currentrecord.detail.powerLevel[1]*10).ToString() + "</color>" + skillString[3] +
				"(" + mightString[1] + (20+currentrecord.detail.powerLevel[1]*10).ToString() + mightString[2] + ")";
			break;
		case 2:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>150</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (10+currentrecord.detail.powerLevel[2]*3).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 3:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>150</color>" + skillString[3] + 
				"(" + mightString[1] + "<color=red>" + (25+currentrecord.detail.powerLevel[3]*5).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 4:
			instructionText.text = skillString[1] + "<color=red>0</color>" + skillString[2] + "<color=red>150</color>" + skillString[3] + 
				"(" + mightString[1] + "<color=red>" + (20+currentrecord.detail.powerLevel[4]*5).ToString()+ "</color>" + mightString[2] + ")" ;
			break;
		case 5:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>150</color>" + skillString[3] + 
				"(" + mightString[1] + "<color=red>" + (25+currentrecord.detail.powerLevel[5]*15).ToString() + "</color>"  + mightString[2] + ")";

			break;
		
		}
		
	}
	public void LufaSkill2()
	{
		skillString = skillDetail[7].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower2 + 8].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];
		switch(currentrecord.detail.activePower2)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>100</color>" + skillString[2] + "<color=red>30</color>" + skillString[3];
			
			break;
		case 1:
			instructionText.text = skillString[1] + "<color=red>" + (120 + currentrecord.detail.powerLevel[1]*10).ToString() + "</color>" + skillString[2] + "<color=red>30</color>" + skillString[3] +
				"(" + mightString[1] + (currentrecord.detail.powerLevel[1]*10+20).ToString() + mightString[2] + ")";
			break;
		case 2:
			instructionText.text = skillString[1] + "<color=red>100</color>" + skillString[2] + "<color=red>30</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (10+currentrecord.detail.powerLevel[2]*3).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 3:
			// Cases 3 and 5 replace the base text with fields 2 and 3 of the power line, and put
			// field 1 in parentheses.
			instructionText.text = mightString[2] + "<color=red>" + (currentrecord.detail.powerLevel[3]*5+25).ToString() + "</color>" + mightString[3] +
				"(" + mightString[1] + ")";
			break;
		case 4:
			// The second figure scales with power 4's level by 10% per level; level 5 gives 30*1.5
			// = 45, with 50 in the note.
			instructionText.text = skillString[1] + "<color=red>100</color>" + skillString[2] + 
				"<color=red>" + (30f*(1f + currentrecord.detail.powerLevel[4]*0.1f)).ToString() + "</color>" + skillString[3] +
					"(" + mightString[1] + "<color=red>" +
					(currentrecord.detail.powerLevel[4]*10).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 5:
			instructionText.text = mightString[2] + "<color=red>" + (currentrecord.detail.powerLevel[5]*5+30).ToString() + "</color>" + mightString[3] +
					"(" + mightString[1] + ")";
			break;
		
		}
	}

	public void LufaSkill3()
	{
		skillString = skillDetail[14].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower3 + 15].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];
		switch(currentrecord.detail.activePower3)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>10</color>" + skillString[3];
			
			break;
		case 1:
			// Float arithmetic; at level 2 this shows 6.5, 13 and 30.
			instructionText.text = skillString[1] + "<color=red>" + (6f + currentrecord.detail.powerLevel[1]*0.25f).ToString() + "</color>" + skillString[2]  +
				"<color=red>" + (12f + currentrecord.detail.powerLevel[1]*0.5f).ToString() + "</color>" + skillString[3] +
					"(" + mightString[1] + (20f+currentrecord.detail.powerLevel[1]*5f).ToString() + mightString[2] + ")";
			break;
		case 2:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (currentrecord.detail.powerLevel[2]*0.5f+1f).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 3:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (30+currentrecord.detail.powerLevel[3]*5).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 4:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (currentrecord.detail.powerLevel[4]*0.5f+2.5f).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 5:
			instructionText.text = skillString[1] + "<color=red>5</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + "<color=red>" + (currentrecord.detail.powerLevel[5]*3f + 10f).ToString() + "</color>" + mightString[2] + ")";
			break;
		
		}
	}
	public void HerlSkill1()
	{
		skillString = skillDetail[21].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower1 + 22].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];
		switch(currentrecord.detail.activePower1)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>125</color>" + skillString[2];
			
			break;
		case 1:
			instructionText.text = skillString[1] + "<color=red>" + (175 + currentrecord.detail.powerLevel[1]*5).ToString() + "</color>" + skillString[2] + 
				"(" + mightString[1] + ")";
			break;
		case 2:
			instructionText.text = skillString[1] + "<color=red>125</color>" + skillString[2] + 
				"(" + mightString[1] + "<color=red>" + (10 + currentrecord.detail.powerLevel[2]*2).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 3:
			instructionText.text = skillString[1] + "<color=red>125</color>" + skillString[2] + 
					"(" + mightString[1] + "<color=red>" + (15 + currentrecord.detail.powerLevel[3]*5).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 4:
			// This figure falls as the level rises; level 3 gives 50-15 = 35.
			instructionText.text = skillString[1] + "<color=red>125</color>" + skillString[2] + 
					"(" + mightString[1] + "<color=red>" + (50 - currentrecord.detail.powerLevel[4]*5).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 5:
			instructionText.text = skillString[1] + "<color=red>" + (155 + currentrecord.detail.powerLevel[5]*5).ToString() + "</color>" + skillString[2] +  
					"(" + mightString[1] + "<color=red>" + (20 + currentrecord.detail.powerLevel[5]*10).ToString() + "</color>" + mightString[2] + ")";
			break;
		
		}
	}
	public void HerlSkill2()
	{
		skillString = skillDetail[28].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower2 + 29].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];

		switch(currentrecord.detail.activePower2)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>400</color>" + skillString[2];
			
			break;
		case 1:
			instructionText.text = skillString[1] + "<color=red>" + (450 + currentrecord.detail.powerLevel[1]*10).ToString() + "</color>" + skillString[2] + 
				"(" + mightString[1] + (30 + currentrecord.detail.powerLevel[1]*10).ToString() + mightString[2] + ")";
			break;
		case 2:
			instructionText.text = skillString[1] + "<color=red>400</color>" + skillString[2] + 
				"(" + mightString[1] + "<color=red>" + (20 + currentrecord.detail.powerLevel[2]*5).ToString() + "</color>" + mightString[2] + ")";
			break;
		case 3:
			// Cases 3–5 build the whole text from the power line; case 5 at level 2 gives 390+90 =
			// 480.
			instructionText.text = mightString[2] + "<color=red>" + (95+currentrecord.detail.powerLevel[3]*5).ToString() + "</color>" + mightString[3] + 
				"(" + mightString[1] + ")";
			break;
		case 4:
			instructionText.text = mightString[2] + "<color=red>" + (400+currentrecord.detail.powerLevel[4]*10).ToString() + "</color>" + mightString[3] + 
					"(" + mightString[1] + ")";
			break;
		case 5:
			instructionText.text = mightString[2] + "<color=red>" + (390+currentrecord.detail.powerLevel[5]*45).ToString() + "</color>" + mightString[3] + 
					"(" + mightString[1] + ")";
			break;
		
		}
	}
	public void HerlSkill3()
	{
		skillString = skillDetail[35].ToString().Split(";"[0]);
		mightString = skillDetail[currentrecord.detail.activePower3 + 36].ToString().Split(";"[0]);
		skilltitleText.text = skillString[0];

		switch(currentrecord.detail.activePower3)
		{
		case 0:
			instructionText.text = skillString[1] + "<color=red>3</color>" + skillString[2] + "<color=red>10</color>" + skillString[3];
			
			break;
		case 1:
			instructionText.text = skillString[1] + "<color=red>3</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + (20 + currentrecord.detail.powerLevel[1]*10).ToString() + mightString[2] + ")";
			break;
		case 2:
			// Case 2 changes the first figure to 1 and shows the scaled second figure in black;
			// level 5 gives 3+1 = 4.
			instructionText.text = skillString[1] + "<color=red>1</color>" + skillString[2] + "<color=black>" + (3f + currentrecord.detail.powerLevel[2]*0.2f).ToString() + "</color>" + skillString[3] +
				"(" + mightString[1] + ")";
			break;
		case 3:
			instructionText.text = skillString[1] + "<color=red>3</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + (40 + currentrecord.detail.powerLevel[3]*5).ToString() + mightString[2] + ")";
			break;
		case 4:
			instructionText.text = skillString[1] + "<color=red>3</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + (25 + currentrecord.detail.powerLevel[4]*5).ToString() + mightString[2] + ")";
			break;
		case 5:
			instructionText.text = skillString[1] + "<color=red>3</color>" + skillString[2] + "<color=red>10</color>" + skillString[3] +
				"(" + mightString[1] + (10f + currentrecord.detail.powerLevel[5]*2.5f).ToString() + mightString[2] + ")";
			break;
		
		}
	}
	public void Seal()
	{
		if(currentrecord.activeseal > 0)
		{
			skillString = sealDetail[currentrecord.activeseal].ToString().Split(";"[0]);

			skilltitleText.text = skillString[0];
			instructionText.text = skillString[1];
		}
		else
		{
			skilltitleText.text = string.Empty;
			instructionText.text = "No Seal";

		}
	}
	/// <summary>
	/// The first character reads epiphany lines from activeEpiphany, and the second reads them 16
	/// lines further on. Other character numbers leave the text unchanged.
	/// </summary>
	public void Epiphany()
	{
		if(currentrecord.detail.characterNumber == 1)
		{
			skillString = epiphanyDetail[currentrecord.detail.activeEpiphany].ToString().Split(";"[0]);
			
			skilltitleText.text = skillString[0];
			instructionText.text = skillString[1];

		}
		else if(currentrecord.detail.characterNumber == 2)
		{
			skillString = epiphanyDetail[currentrecord.detail.activeEpiphany + 16].ToString().Split(";"[0]);
			
			skilltitleText.text = skillString[0];
			instructionText.text = skillString[1];
		}

	}
}
