/*
 * Runs the title screen. It fades panels in and out behind a darkening overlay, shows three save
 * slots, routes each slot action through one shared confirmation dialog, and switches the menu
 * text between two languages. Start takes CharacterData, MapList and GameSetting from the
 * "DataHolder" object. Those components own the save data, while this class only mirrors it by
 * toggling each slot's "SaveData" and "NoData" children. StartGame and SavePanel set saveload,
 * slot clicks set selectedSlot, and the DeleteCheck methods set delete; Confirm reads all three to
 * choose save, load or delete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class UIManager : MonoBehaviour {
	
	public GameObject opCanvas;
	
	public GameObject logo;

	public Text startText;
	public Text continueText;
	public Text systemText;
	public Text challengeText;
	public Text quitText;
	public Text chall_noticetext;
	public Text chall_titletext;
	public Text chall_deletetext;
	public Text chall_starttext;
	public Text chall_canceltext;
	public Text chall_deletechecktext;
	
	public GameObject quitBtn;
	
	public GameObject systempanel;
	public GameObject challengepanel;
	public GameObject savepanel;
	public Image DarkPanel;
	
	public GameObject slot1;
	public GameObject slot2;
	public GameObject slot3;
	public GameObject clear_game_once;
	public GameObject allMask;
	
	public Text pageTitle;
	
	public GameObject DoubleCheck;
	
	public GameObject googleplayconnectBtn;
	public GameObject googleplayfunctionBtns;

	public AudioClip se_click;
	public AudioClip bgm_intro;
	public AudioClip se_cancel;
	
	/// <summary>
	/// Dialog prompt strings. They are filled only by ChangeLanguage and stay null until a language
	/// value of 1 or 2 has been applied.
	/// </summary>
	private string selsaveslotString;
	private string selfileString;
	private string savefileString;
	private string loadfileString;
	private string delfileString;

	private GameSetting setting;
	private CharacterData characterData;
	private MapList mapList;
	
	/// <summary>
	/// False when StartGame opened the slot panel, so only empty slots can be picked. True when
	/// SavePanel opened it, so only filled slots can be picked.
	/// </summary>
	private bool saveload;
	/// <summary>
	/// Slot number from 1 to 3 awaiting delete confirmation, or 0 when no delete is pending.
	/// </summary>
	private int delete;
	/// <summary>
	/// Slot picked by the last SelectSaveSlot call; Cancel resets it to 0.
	/// </summary>
	private int selectedSlot;
	
	public Font englishfont; 
	public Font chinesefont; 
	
	public void SystemPanel(){
		// The panel is reset to a scale of 1.3 each time it opens.
		systempanel.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);
		systempanel.SetActive (true);
	}
	
	public void ClosingSysPanel(){
		systempanel.SetActive(false);
	}
	
	/// <summary>
	/// Nothing happens when Application.genuine is false. LoadData refreshes the slot visuals
	/// first, so the slots are already correct when ShowPanel activates the panel after its fade.
	/// </summary>
	public void StartGame(){
		if (Application.genuine) {
			LoadData ();
			StartCoroutine ("ShowPanel", savepanel);
			
			pageTitle.text = selsaveslotString;
			saveload = false;
		}
	}
	
	public void SavePanel(){
		if (Application.genuine) {
			LoadData ();
			StartCoroutine ("ShowPanel", savepanel);
			
			pageTitle.text = selfileString;
			saveload = true;
		}
	}
	
	/// <summary>
	/// Fades the overlay to black over 0.3 s, holds for 0.1 s, turns the panel off while the screen
	/// is covered, then fades back out, for about 0.7 s in all. The blend factor is elapsed time /
	/// 0.3, so 0.15 s in gives a half-opaque black. The color is set again after each loop because
	/// the last frame can stop short of a factor of 1.
	/// </summary>
	IEnumerator HidePanel(GameObject activePanel) {

		DarkPanel.gameObject.SetActive (true);
		
		float startTime = Time.time;
		while(Time.time < startTime + 0.3f){
			DarkPanel.color = Color.Lerp (Color.clear, Color.black, (Time.time - startTime) / 0.3f);
			
			yield return null;	
		}
		
		DarkPanel.color = Color.black;
		
		yield return new WaitForSeconds (0.1f);

		activePanel.SetActive(false);

		startTime = Time.time;
		while(Time.time < startTime + 0.3f){
			DarkPanel.color = Color.Lerp (Color.black, Color.clear, (Time.time - startTime) / 0.3f);
			
			yield return null;	
		}
		
		DarkPanel.color = Color.clear;
		DarkPanel.gameObject.SetActive (false);
		
	}
	
	/// <summary>
	/// Uses the same timed fade sequence as HidePanel, but switches the panel on while the screen
	/// is black.
	/// </summary>
	IEnumerator ShowPanel(GameObject activePanel) {
		
		DarkPanel.gameObject.SetActive (true);
		
		float startTime = Time.time;
		while(Time.time < startTime + 0.3f){
			DarkPanel.color = Color.Lerp (Color.clear, Color.black, (Time.time - startTime) / 0.3f);
			
			yield return null;	
		}
		
		DarkPanel.color = Color.black;
		
		yield return new WaitForSeconds (0.1f);
		
		activePanel.SetActive(true);
		
		startTime = Time.time;
		while(Time.time < startTime + 0.3f){
			DarkPanel.color = Color.Lerp (Color.black, Color.clear, (Time.time - startTime) / 0.3f);
			
			yield return null;	
		}
		
		DarkPanel.color = Color.clear;
		DarkPanel.gameObject.SetActive (false);
		
	}

	public void ClickSound(){

		SoundManager.instance.PlaySingleUISFX (se_click);
	}
	
	public void CancelSound(){
		
		SoundManager.instance.PlaySingleUISFX (se_cancel);
	}
	
	void Start(){

		// The quit button is only ever switched on for Android.
		if (Application.platform == RuntimePlatform.Android) {
		
			quitBtn.SetActive(true);
		}

		characterData = GameObject.Find ("DataHolder").GetComponent<CharacterData> ();
		mapList = GameObject.Find ("DataHolder").GetComponent<MapList> ();
		setting = GameObject.Find ("DataHolder").GetComponent<GameSetting> ();

		systempanel.SetActive (false);
		savepanel.SetActive (false);

		if (setting .isactivechallenge == true) {

			// Tints the challenge label to RGB (255, 200, 0) when challenge mode is unlocked.
			challengeText.color = new Color(1.0f, 200.0f/255.0f, 0, 1);
		}
		
		ChangeLanguage (setting.selectedLanguage);

		// On the first pass, the flag is set so later returns to this scene skip the opening. The
		// logo appears at 6.5 s and the music starts at 7 s. Otherwise the opening canvas is
		// hidden, the logo shows at once, and the music starts after 0.5 s. Invoke calls these
		// methods by name, so renaming them stops them from being called.
		if(setting.isshowopcanvas == false && opCanvas.activeSelf == true){

			setting.isshowopcanvas = true;

			Invoke ("ShowLogo", 6.5f);
			Invoke ("PlayIntro", 7f);

		} else if(setting.isshowopcanvas == true || opCanvas.activeSelf == false){

			opCanvas.SetActive(false);
			logo.SetActive (true);

			Invoke ("PlayIntro", 0.5f);
		}
	}

	/// <summary>
	/// Besides fading the panel out, this clears any pending delete and restores clicks on all
	/// slots, which a selection dialog may have blocked.
	/// </summary>
	public void ClosingSavePanel(){
		StartCoroutine ("HidePanel", savepanel);
		delete = 0;

		DoubleCheck.SetActive (false);
		slot1.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		slot2.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		slot3.GetComponent<CanvasGroup> ().blocksRaycasts = true;
	}
	
	/// <summary>
	/// The dialog only opens when the slot's state matches the mode: an empty slot in new-game mode
	/// gets the save prompt, and a filled slot in continue mode gets the load prompt. Any other
	/// click just records selectedSlot. Turning off blocksRaycasts on all three slots stops a
	/// second slot from being clicked while the dialog is open.
	/// </summary>
	public void SelectSaveSlot1(){
		delete = 0;
		DoubleCheck.SetActive (false);
		selectedSlot = 1;

		if (saveload == false && slot1.transform.Find ("SaveData").gameObject.activeSelf == false) {
			
			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = savefileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}

		if (saveload == true && slot1.transform.Find ("SaveData").gameObject.activeSelf == true) {

			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = loadfileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// Same as SelectSaveSlot1, but for slot2.
	/// </summary>
	public void SelectSaveSlot2(){
		delete = 0;
		DoubleCheck.SetActive (false);
		selectedSlot = 2;
		if (saveload == false && slot2.transform.Find ("SaveData").gameObject.activeSelf == false) {
			
			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = savefileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
		
		if (saveload == true && slot2.transform.Find ("SaveData").gameObject.activeSelf == true) {
			
			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = loadfileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// Same as SelectSaveSlot1, but for slot3.
	/// </summary>
	public void SelectSaveSlot3(){
		delete = 0;
		DoubleCheck.SetActive (false);
		selectedSlot = 3;
		if (saveload == false && slot3.transform.Find ("SaveData").gameObject.activeSelf == false) {
			
			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = savefileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
		
		if (saveload == true && slot3.transform.Find ("SaveData").gameObject.activeSelf == true) {
			
			DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = loadfileString;
			DoubleCheck.SetActive (true);
			slot1.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot2.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			slot3.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// A pending delete is handled instead of saving or loading. Otherwise saveload picks between a
	/// new game (false) and a load (true). For example, after DeleteCheck2, delete is 2, so
	/// DeleteData(2) runs and delete goes back to 0.
	/// </summary>
	public void Confirm(){
		
		if (saveload == false && delete == 0) {
			
			SaveNewData ();
		
		} else if (saveload == true && delete == 0) {

			StartData();

		} else if (delete != 0) {

			DeleteData(delete);
			delete = 0;
		}
	}
	
	/// <summary>
	/// Sets which slot is pending deletion and reuses the shared dialog with the delete prompt;
	/// selectedSlot is left unchanged.
	/// </summary>
	public void DeleteCheck1(){
		delete = 1;
		DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = delfileString;
		DoubleCheck.SetActive (true);
	}
	public void DeleteCheck2(){
		delete = 2;
		DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = delfileString;
		DoubleCheck.SetActive (true);
	}
	public void DeleteCheck3(){
		delete = 3;
		DoubleCheck.gameObject.transform.Find ("Check").gameObject.GetComponent<Text> ().text = delfileString;
		DoubleCheck.SetActive (true);
	}
	
	/// <summary>
	/// Switches slot d back to its empty look, then asks both data components to remove that slot's
	/// data. A value outside 1–3 changes no visuals but is still passed on.
	/// </summary>
	private void DeleteData(int d){

		DoubleCheck.SetActive (false);

		if(d == 1){
			slot1.transform.Find("SaveData").gameObject.SetActive(false);
			slot1.transform.Find("NoData").gameObject.SetActive(true);
		} else if(d== 2) {
			slot2.transform.Find("SaveData").gameObject.SetActive(false);
			slot2.transform.Find("NoData").gameObject.SetActive(true);
		} else if(d == 3) {
			slot3.transform.Find("SaveData").gameObject.SetActive(false);
			slot3.transform.Find("NoData").gameObject.SetActive(true);
		}

		mapList.DeleteMapInfo (d);
		characterData .DelectCharacterInfo (d);
	}
	
	private void StartData(){

		// The mask is shown before the slot is set and the scene loads.
		allMask.SetActive (true);

		mapList .SetSlot(selectedSlot);
		// Both components must be given the slot before scene index 2 loads.
		characterData .SetSlot(selectedSlot);

		SplashSceen.instance .LoadScene (2);
	}
	
	private void LoadData(){
		
		// A slot counts as filled only when both the map data and the character data report it.
		// This method only switches slots to the filled look and never back.
		if (mapList.GetSlot1() == true && characterData.GetSlot1() == true) {

			slot1.transform.Find("SaveData").gameObject.SetActive(true);
			slot1.transform.Find("NoData").gameObject.SetActive(false);
		}
		
		if (mapList.GetSlot2() == true && characterData.GetSlot2() == true) {
			
			slot2.transform.Find("SaveData").gameObject.SetActive(true);
			slot2.transform.Find("NoData").gameObject.SetActive(false);
		}
		
		if (mapList.GetSlot3() == true && characterData.GetSlot3() == true) {

			slot3.transform.Find("SaveData").gameObject.SetActive(true);
			slot3.transform.Find("NoData").gameObject.SetActive(false);
		}

	}
	
	private void SaveNewData(){
		
		allMask.SetActive (true);

		// The save files live in persistentDataPath, with the slot number in each file name.
		string mappath1 = Path.Combine (Application.persistentDataPath, "mapinfo1.dat");
		string mappath2 = Path.Combine (Application.persistentDataPath, "mapinfo2.dat");
		string mappath3 = Path.Combine (Application.persistentDataPath, "mapinfo3.dat");
		string charapath1 = Path.Combine (Application.persistentDataPath, "charainfo1.dat");
		string charapath2 = Path.Combine (Application.persistentDataPath, "charainfo2.dat");
		string charapath3 = Path.Combine (Application.persistentDataPath, "charainfo3.dat");

		DoubleCheck.SetActive (false);
		
		// New data is created only when neither the map file nor the character file exists for the
		// chosen slot.
		if(selectedSlot == 1 && File.Exists(mappath1) == false && File.Exists(charapath1) == false){

			slot1.transform.Find("SaveData").gameObject.SetActive(true);
			slot1.transform.Find("NoData").gameObject.SetActive(false);
				
			mapList .CreatMapList(1);
			characterData .CreateCharacter(1);

		} else if(selectedSlot == 2 && File.Exists(mappath2) == false && File.Exists(charapath2) == false){
				
			slot2.transform.Find("SaveData").gameObject.SetActive(true);
			slot2.transform.Find("NoData").gameObject.SetActive(false);

			mapList .CreatMapList(2);
			characterData .CreateCharacter(2);

		} else if(selectedSlot == 3 && File.Exists(mappath3) == false && File.Exists(charapath3) == false){

			slot3.transform.Find("SaveData").gameObject.SetActive(true);
			slot3.transform.Find("NoData").gameObject.SetActive(false);

			mapList .CreatMapList(3);
			characterData .CreateCharacter(3);

		}

		// Scene index 2 is loaded after the branch in every case.
		SplashSceen.instance .LoadScene (2);
	}
	
	/// <summary>
	/// Closes the dialog and restores clicks on all three slots.
	/// </summary>
	public void Cancel(){
		selectedSlot = 0;
		DoubleCheck.SetActive (false);
		slot1.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		slot2.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		slot3.GetComponent<CanvasGroup> ().blocksRaycasts = true;
	}
	
	/// <summary>
	/// Only stores the choice in GameSetting; the labels change only when ChangeLanguage runs.
	/// </summary>
	public void SetLanguage(int sel){

		setting.SetLanguage (sel);
	}
	
	public void ChangeLanguage(int sel){

		// 1 selects Chinese and 2 selects English; any other value changes nothing. Fonts are
		// swapped only on the five main menu labels.
		if (sel == 1) {
			startText.font = chinesefont;
			continueText.font = chinesefont;
			systemText.font = chinesefont;
			challengeText.font = chinesefont;
			quitText.font = chinesefont;

			chall_noticetext.text = "你必須先完成普通模式";
			chall_titletext.text = "選擇一個角色資料";
			chall_canceltext.text = "取消";
			chall_deletetext.text = "刪除";
			chall_starttext.text = "開始";

			startText.text = "新遊戲";
			continueText.text = "繼   續";
			systemText.text = "系   統";
			challengeText.text = "挑   戰";
			quitText.text = "離   開";
			selsaveslotString = "請選擇存檔位置";
			selfileString = "請選擇檔案";
			savefileString = "儲存檔案？";
			loadfileString = "載入檔案？";
			delfileString = "刪除檔案？";
			chall_deletechecktext.text = "刪除資料？";
		}
		else if(sel == 2){
			startText.font = englishfont;
			continueText.font = englishfont;
			systemText.font = englishfont;
			challengeText.font = englishfont;
			quitText.font = englishfont;

			chall_noticetext.text = "You Have to Complete Scenario Mode First!";
			chall_titletext.text = "Select Data";
			chall_canceltext.text = "CANCEL";
			chall_deletetext.text = "DELETE";
			chall_starttext.text = "START";

			startText.text = "NEW GAME";
			continueText.text = "CONTINUE";
			systemText.text = "SYSTEM";
			challengeText.text = "CHALLENGE";
			quitText.text = "QUIT";
			selsaveslotString = "Slect Saving Slot";
			selfileString = "Select File";
			savefileString = "Save File?";
			loadfileString = "Load File?";
			delfileString = "Delect File?";
			chall_deletechecktext.text = "Delete Data?";
		}
	}

	public void CloseChallenge(){

		StartCoroutine ("HidePanel", challengepanel);
	}
	
	public void ChallengeMode(){
		
		if (setting.isactivechallenge == true) {

			StartCoroutine ("ShowPanel", challengepanel);
		} else if(setting.isactivechallenge == false) {

			// The scale is reset to 1 because Shrink leaves the notice at zero scale.
			clear_game_once.transform.localScale = Vector3.one;
			clear_game_once.SetActive(true);
		}
	}
	
	public void CloseNotice(){

		StartCoroutine ("Shrink");
	}

	/// <summary>
	/// Each frame lerps from the current scale, so the notice covers a share of the remaining
	/// distance. It grows toward 1.1 over 0.1 s, shrinks toward zero over 0.3 s, and is then
	/// switched off.
	/// </summary>
	IEnumerator Shrink(){

		float startTime = Time.time;
		
		while(Time.time < startTime + 0.1f){
			clear_game_once.transform.localScale = Vector3.Lerp(clear_game_once.transform.localScale, new Vector3(1.1f, 1.1f, 1.0f), (Time.time - startTime) / 0.1f);
			
			yield return null;	
		}

		startTime = Time.time;
		while(Time.time < startTime + 0.3f){
			clear_game_once.transform.localScale = Vector3.Lerp(clear_game_once.transform.localScale, Vector3.zero, (Time.time - startTime) / 0.3f);
			
			yield return null;	
		}
		
		clear_game_once.SetActive (false);
	}
	
	private void PlayIntro(){

		// Called through Invoke from Start, either 7 s or 0.5 s after the scene begins.
		SoundManager.instance .PlaySingleMusic (bgm_intro, false, false);
	}

	private void ShowLogo(){
		
		logo.SetActive (true);
	}
	
	public void QuitGame (){
		
		// Application.Quit closes standalone and mobile builds; in the Unity editor it does
		// nothing.
		Application.Quit();
	}

}
