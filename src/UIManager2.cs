/*
 * Runs the in-game menus. It plays UI sounds through the SoundManager singleton and opens one
 * confirmation dialog whose outcome depends on the button that opened it. It also shows and hides
 * the map panel and pauses the game while the system panel is open. Start hides the panels, reads
 * the language from a DataHolder object when there is one, and creates a SoundManager if the scene
 * has none.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIManager2 : MonoBehaviour {

	public GameObject soundmanagerPrefeb;

	public Canvas UI;
	public GameObject systempanel;
	public Image wireHandle;
	public Image wire;
	public RectTransform handleRect;
	public GameObject mainCanvas;
	public GameObject doubleCheck;
	public GameObject mapPanel;
	public Text doublecheckText;
	public AudioClip clickSound;
	public AudioClip cancelSound;
	public AudioClip closemaplSound;
	public GameObject darkPanel;
	public Text mapsizetext;
	public Text movetext;
	public Text starttrialtext;

	/// <summary>
	/// Abort and BackToMain each set one of these and clear the other, and CloseDoubleCheck clears
	/// both, so ConfirmDoubleCheck can tell which action to run.
	/// </summary>
	bool isAbort = false;
	bool isExit = false;
	int language = 1; //choose language, language = 1: Traditional Chinese, language = 2: English 


	public void CloseMapSound(){
		SoundManager.instance.PlaySingleUISFX (closemaplSound);
	}

	public void ClickSound(){
		SoundManager.instance.PlaySingleUISFX (clickSound);
	}


	public void CancelSound(){
		SoundManager.instance.PlaySingleUISFX (cancelSound);
	}

	public void Abort(){
		doubleCheck.SetActive (true);

		switch (language) {
		case 1:
			doublecheckText.text = "放棄探索？";
			break;
		case 2:
			doublecheckText.text = "Give Up Exploration?";
			break;
		}

		isAbort = true;
		isExit = false;

	}

	public void BackToMain(){
		doubleCheck.SetActive (true);

		switch (language) {
		case 1:
			doublecheckText.text = "回主選單？";
			break;
		case 2:
			doublecheckText.text = "Back to Main Menu?";
			break;
		}

		isExit = true;
		isAbort = false;
	}

	/// <summary>
	/// Without a DataHolder the dialog just closes. Otherwise time scale returns to 1, undoing the
	/// pause from ActiveSystemPanel, and the scenario resets unless it is a challenge. Abort then
	/// resets the map slot and loads scene 2, while exit loads scene 0.
	/// </summary>
	public void ConfirmDoubleCheck(){

		if (GameObject.Find ("DataHolder")) {
			darkPanel.SetActive (true);
			Time.timeScale=1f;

			if (!GameObject.Find ("DataHolder").GetComponent<ScenarioData> ().isChallenge) {
				GameObject.Find ("DataHolder").GetComponent<ScenarioData> ().ResetParameter ();
			}
				
			if (isAbort) {
				GameObject.Find ("DataHolder").GetComponent<MapList> ().ResetSlot ();
				SplashSceen.instance.LoadScene(2);
			} else if (isExit) {
				SplashSceen.instance.LoadScene(0);
			}
		} else {
			CloseDoubleCheck ();
		}

	}

	public void CloseDoubleCheck(){
		doubleCheck.SetActive (false);
		isAbort = false;
		isExit = false;

	}

	/// <summary>
	/// An inactive panel has its scale reset to one before it is activated, so it appears at full
	/// size.
	/// </summary>
	public void ShowMap(){
		if (mapPanel.activeSelf == false) {
			mapPanel.transform.localScale = Vector3.one;
			mapPanel.SetActive (true);
		}
		mapPanel.SetActive (true);
	}

	/// <summary>
	/// Only plays the Animator's Hide state; the panel is not deactivated here.
	/// </summary>
	public void HideMap(){
		mapPanel.GetComponent<Animator>().Play("Hide");
	}

	public void ActiveSystemPanel(){
		if(GameObject.Find ("DataHolder")){
			GameObject.Find ("DataHolder").GetComponent<ScenarioData> ().PauseTime ();
		}
		systempanel.SetActive (true);
		Time.timeScale = 0.0f;

	}

	/// <summary>
	/// Each frame lerps from the current scale toward one, with a factor that rises from 0 to 1
	/// over 0.5 s. Time.time is scaled, so the loop does not advance while time scale is 0.
	/// </summary>
	IEnumerator ShowPanel(GameObject panel){
		panel.SetActive (true);
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f) {
			panel.transform.localScale = Vector3.Lerp (panel.transform.localScale, new Vector3 (1.0f, 1.0f, 1.0f), (Time.time - startTime) / 0.5f);
			yield return null;
		}
	}

	IEnumerator HidePanel(GameObject panel){
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f) {
			panel.transform.localScale = Vector3.Lerp (panel.transform.localScale, new Vector3 (0.0f, 0.0f, 0.0f), (Time.time - startTime) / 0.5f);
			yield return null;
		}
		panel.SetActive (false);
	}

	// Use this for initialization
	void Start () {

		doubleCheck.SetActive (false);
		systempanel.SetActive (false);
		mapPanel.SetActive (false);

		if (GameObject.Find ("DataHolder")) {
			language = GameObject.Find ("DataHolder").GetComponent<GameSetting> ().selectedLanguage;

			// Only English replaces these labels; any other value keeps the texts set in the
			// scene.
			if (language == 2) {
				mapsizetext.text = "SIZE";
				movetext.text = "MOVE";
				starttrialtext.text = "Start the Final Trial?";

			}
		}

		if (!GameObject.Find ("SoundManager")) {
			Instantiate (soundmanagerPrefeb);
		}
	}
}
