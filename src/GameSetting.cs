/*
 * Keeps the game's settings and up to 30 challenge records on a GameSetting component and mirrors
 * them to a binary file in the persistent data folder. Awake fills in defaults, overwrites them
 * from the file when it exists, and pushes the language to the UI manager; Start applies the
 * volumes. Setting is the serializable snapshot that gets written and read. ChallengeRecord pairs
 * a CharacterDetail with its best time and kills. SetCurrentRecord must come before SaveRecord,
 * which edits that record in place. Each load of build index 0 reapplies the volumes and the
 * language.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;
using Together;

[System.Serializable]
public class Setting{
	public List<ChallengeRecord> recordList;
	public bool isactivechallenge;
	public int selectedLanguage;
	public float seVolume;
	public float musicVolume;
	public bool showHealthBar;
	public bool showDamageNumber;
	
	public Setting (){
		// This sets capacity only; the 30-record cap is enforced in AddCharacterToList.
		recordList = new List<ChallengeRecord>(30);
		isactivechallenge = false;
		selectedLanguage = 1;
		seVolume = 0.5f;
		musicVolume = 0.5f;
		showHealthBar = true;
		showDamageNumber = true;

	}
}

[System.Serializable]
public class ChallengeRecord{
	public CharacterDetail detail;
	public float time;
	public int kill;
	public int[] seal;
	public int activeseal;

	public ChallengeRecord(){
		// Defaults to a character 1 detail; AddCharacterToList replaces it with the given one.
		detail = new CharacterDetail (1);
		seal = new int[5];
		kill = 0;
		time = 0;
		activeseal = 0;
	}
}

public class GameSetting : MonoBehaviour {
	public bool isshowopcanvas;
	public List<ChallengeRecord> recordlist;
	public bool isactivechallenge;
	public int selectedLanguage;
	public float seVolume;
	public float musicVolume;
	public bool showHealthBar = true;
	public bool showDamageNumber = true;

	private ChallengeRecord currentrecord;

	private UIManager uimanager;

	
	public void SetCurrentRecord (ChallengeRecord record){
		currentrecord = record;
	}
	
	public void AddCharacterToList(CharacterDetail chara, int seal , int[] sealsum){
		// When the list is full, the new record is dropped and nothing is saved.
		if (recordlist.Count < 30) {
			ChallengeRecord temp = new ChallengeRecord ();
			temp.detail = chara;
			temp.time = 0;
			temp.kill = 0;
			temp.activeseal = seal;
			// Stores the caller's array reference, so later changes to that array show up in the
			// record.
			temp.seal = sealsum;
			recordlist.Add (temp);
			SaveSetting ();
		}
	}
	
	public void SaveRecord(int kill, float time){

		// Under 600 keeps the longest run together with its kills; exactly 600 sets the time and
		// keeps the higher kill count; above 600 changes nothing but still saves. Example: with a
		// best of 300, a 450 run with 20 kills replaces both.
		if (time < 600.0f) {
			if (time > currentrecord.time) {
				currentrecord.time = time;
				currentrecord.kill = kill;
			}
			
		} else if (time == 600.0f) {
			currentrecord.time = time;
			if (kill > currentrecord.kill) {
				currentrecord.kill = kill;
			}
		}
		
		SaveSetting ();
	}

	public void SetLanguage(int sel){
		selectedLanguage = sel;
		uimanager.ChangeLanguage (sel);
		SaveSetting ();
	}

	public void SaveSetting (){
		string path = Path.Combine (Application.persistentDataPath,"gamesetting.dat");
		
		
		BinaryFormatter formatter = new BinaryFormatter ();
		// File.Create truncates any old file, so each save rewrites the whole snapshot.
		FileStream stream = File.Create (path);
		Setting _s = new Setting ();
		_s.isactivechallenge = isactivechallenge;
		_s.selectedLanguage = selectedLanguage;
		_s.seVolume = seVolume;
		_s.musicVolume = musicVolume;
		_s.showHealthBar = showHealthBar;
		_s.showDamageNumber = showDamageNumber;
		// Shares the live list with the snapshot, so records are written as they stand.
		_s.recordList = recordlist;
		formatter.Serialize (stream, _s);
		stream.Close ();
	}
	
	void LoadSetting (){
		string path = Path.Combine (Application.persistentDataPath,"gamesetting.dat");
		
		BinaryFormatter formatter = new BinaryFormatter ();
		FileStream stream = File.Open (path, FileMode.Open);
		Setting _s;
		try {
			_s = (Setting)formatter.Deserialize (stream);
		} catch (System.Exception) {
			// A corrupt or older file leaves the defaults, and the next save writes over it.
			stream.Close ();
			return;
		}
		isactivechallenge = _s.isactivechallenge;
		selectedLanguage = _s.selectedLanguage;
		seVolume = _s.seVolume;
		musicVolume = _s.musicVolume;
		showHealthBar = _s.showHealthBar;
		showDamageNumber = _s.showDamageNumber;
		recordlist = _s.recordList;
		stream.Close ();
	}

	// Use this for initialization

	void Awake () {
		// Set first so it is already in place when LoadSetting deserializes below.
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		Application.targetFrameRate = 45;
		recordlist = new List<ChallengeRecord>(30);
		isactivechallenge = false;
		selectedLanguage = 1;
		// These volumes stay only when there is no file or it fails to deserialize.
		seVolume = 0.3f;
		musicVolume = 0.3f;
		showHealthBar = true;
		showDamageNumber = true;
		string path = Path.Combine (Application.persistentDataPath,"gamesetting.dat");

		if (File.Exists (path)) {
			LoadSetting();
		}

		// A stored language of 0 is replaced with 1 and saved back to the file.
		if (selectedLanguage == 0){
			selectedLanguage = 1;
			SaveSetting ();
		}

		uimanager = GameObject.Find ("UImanager").GetComponent<UIManager> ();
		uimanager.ChangeLanguage (selectedLanguage);

		// Unsubscribed in OnDisable so a disabled instance stops handling scene loads.
		SceneManager.sceneLoaded += WhenLevelLoaded;
		
	}

	void Start () {
		SoundManager.instance.SetSeVolume (seVolume);
		SoundManager.instance.SetMusicVolume (musicVolume);


        //Together Init
		TGSDK.Initialize("YOUR_TGSDK_APP_ID","YOUR_TGSDK_CHANNEL_ID");
		TGSDK.PreloadAd ();
	}

	void OnDisable() {
		SceneManager.sceneLoaded -= WhenLevelLoaded;
	}
	
	void WhenLevelLoaded(Scene scene, LoadSceneMode mode) {
		// Only build index 0 gets the UI manager looked up again and the language and volumes
		// reapplied.
		if (scene.buildIndex == 0) {
			SoundManager.instance.SetSeVolume (seVolume);
			SoundManager.instance.SetMusicVolume (musicVolume);
			uimanager = GameObject.Find ("UImanager").GetComponent<UIManager> ();
			uimanager.ChangeLanguage (selectedLanguage);
		}
	}
}
