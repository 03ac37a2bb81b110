/*
 * Holds the live state of both characters plus the creed, seal and faith values, and keeps it in
 * three binary save files, charainfo1.dat to charainfo3.dat, under the persistent data path. Awake
 * and each later load of build index 0 reset the live values and read whichever slot files exist
 * into SaveSlot1 to SaveSlot3. SetSlot or CreateCharacter then pick a slot and fill the live
 * fields, and SaveCharacterInfo writes those fields back to the file that currentSlot names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class CharacterData : MonoBehaviour {
	public CharacterDetail currentLufa;
	public CharacterDetail currentHerl;

	public int[] currentCreed;
	public int[] currentSeal;
	public int currentFaith;
	public int activedSeal;

	/// <summary>
	/// Set by SetSlot, CreateCharacter and each successful LoadCharacterInfo, so right after
	/// LoadSlot it holds the highest-numbered slot that loaded.
	/// </summary>
	int currentSlot;
	int activeCharacter;
	SavedCharacterInfo SaveSlot1;
	SavedCharacterInfo SaveSlot2;
	SavedCharacterInfo SaveSlot3;
	/// <summary>
	/// characterNumber 1 fills currentLufa and 2 fills currentHerl, with activeCharacter set to
	/// match; any other number changes only activedSeal.
	/// </summary>
	public void SetChallengeChara(ChallengeRecord record){
		activedSeal=record.activeseal;
		if (record.detail.characterNumber==1){
			currentLufa=record.detail;
			activeCharacter=1;

		}
		else if(record.detail.characterNumber==2){
			currentHerl=record.detail;
			activeCharacter=2;
		}
	}
	void WhenLevelLoaded(Scene scene, LoadSceneMode mode){
		if (scene.buildIndex == 0){	//타이틀 화면이 초기화할 때 
			ResetData ();
			LoadSlot ();
						}
	}
	/// <summary>
	/// Needs creed[10] above zero; takes one from creed[10] and 50 from creed[11], then saves
	/// straight away to the current slot file.
	/// </summary>
	public void UseRevive(){
		if (currentCreed [10] > 0) {
						currentCreed [10] --;
						currentCreed [11] -= 50;
						SaveCharacterInfo();
				}
	}
	public int GetActiveCharacter(){
		return activeCharacter;
	}
	
	/// <summary>
	/// Removes the file if present and clears the in-memory slot, so the matching GetSlot method
	/// then returns false.
	/// </summary>
	public void DelectCharacterInfo(int slot){
		string path = Path.Combine(Application.persistentDataPath,"charainfo"+slot+".dat");
		if (File.Exists(path)) {
			File.Delete(path);
		}
		if (slot==1)
			SaveSlot1=null;
		else if (slot==2)
			SaveSlot2=null;
		else if (slot==3)
			SaveSlot3=null;
	}
	public bool GetSlot1(){
		if (SaveSlot1!=null)
			return true;
		else
			return false;
	}
	public bool GetSlot2(){
		if (SaveSlot2!=null)
			return true;
		else
			return false;
	}
	public bool GetSlot3(){
		if (SaveSlot3!=null)
			return true;
		else
			return false;
	}
	public void SetActiveCharacter(int select){
		activeCharacter=select;
	}
	public void SaveCharacterInfo(){
		string path = Path.Combine(Application.persistentDataPath,"charainfo"+currentSlot+".dat");
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (path);
		SavedCharacterInfo data = new SavedCharacterInfo();
		data.herl = currentHerl;
		data.lufa = currentLufa;
		data.creed=currentCreed;

		data.seal=currentSeal;
		data.faith=currentFaith;
		data.activedSeal = activedSeal;

		bf.Serialize (file, data);
		file.Close ();

	
	}
	
	/// <summary>
	/// File.Open with FileMode.Open throws when the file is missing, so callers check File.Exists
	/// first; currentSlot changes only after a successful read.
	/// </summary>
	public SavedCharacterInfo LoadCharacterInfo(int slot){
		string path = Path.Combine(Application.persistentDataPath,"charainfo"+slot+".dat");
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(path, FileMode.Open);
		SavedCharacterInfo data;
		try {
			data = (SavedCharacterInfo)bf.Deserialize(file);
		} catch (System.Exception) {
			// A corrupt or cut-short file is read as an empty slot.
			file.Close ();
			return null;
		}

		currentSlot = slot;
		file.Close ();
		return data;
	}
	/// <summary>
	/// The slot must already be loaded or created. The live fields share that slot's arrays, so
	/// later edits to currentCreed or currentSeal also change the in-memory slot.
	/// </summary>
	public void SetSlot(int slot){
		currentSlot = slot;
		if (slot==1) {
						currentLufa = SaveSlot1.lufa;
			currentHerl = SaveSlot1.herl;
			currentCreed=SaveSlot1.creed;
			currentSeal=SaveSlot1.seal;
			currentFaith=SaveSlot1.faith;
			activedSeal=SaveSlot1.activedSeal;
				}
		else if (slot==2) {
			currentLufa = SaveSlot2.lufa;
			currentHerl = SaveSlot2.herl;
			currentCreed=SaveSlot2.creed;
			currentSeal=SaveSlot2.seal;
			currentFaith=SaveSlot2.faith;
			activedSeal=SaveSlot2.activedSeal;
				}
		else if (slot==3) {
			currentLufa = SaveSlot3.lufa;
			currentHerl = SaveSlot3.herl;
			currentCreed=SaveSlot3.creed;
			currentSeal=SaveSlot3.seal;
			currentFaith=SaveSlot3.faith;
			activedSeal=SaveSlot3.activedSeal;
				}
	}
	/// <summary>
	/// Overwrites any file for this slot with a default record (creed of 12 zeros, seal of 5 zeros,
	/// faith and activedSeal 0) and makes it the current slot.
	/// </summary>
	public void CreateCharacter(int slot){
		
		string path = Path.Combine(Application.persistentDataPath,"charainfo"+slot+".dat");
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (path);
		SavedCharacterInfo data = new SavedCharacterInfo();

		bf.Serialize (file, data);
		file.Close ();
		currentSlot = slot;
		currentLufa = data.lufa;
		currentHerl = data.herl;
		currentCreed=data.creed;
		currentSeal=data.seal;
		currentFaith=data.faith;
		activedSeal=data.activedSeal;

		if (slot==1) {
			SaveSlot1=data;
		}
		else if (slot==2) {
			SaveSlot2=data;
		}
		else if (slot==3) {
			SaveSlot3=data;
		}
	}
	
	private void LoadSlot(){
		string path1 = Path.Combine(Application.persistentDataPath,"charainfo1.dat");
		string path2 = Path.Combine(Application.persistentDataPath,"charainfo2.dat");
		string path3 = Path.Combine(Application.persistentDataPath,"charainfo3.dat");
		
		if (File.Exists(path1)) {
			SaveSlot1 = LoadCharacterInfo(1);
			}
		if (File.Exists(path2)) {
			SaveSlot2 = LoadCharacterInfo(2);
			}
		if (File.Exists(path3)) {
			SaveSlot3 = LoadCharacterInfo(3);
				}
	}
	/// <summary>
	/// Uses the same array sizes as the save record, so indexes such as creed[10] stay in range
	/// before any slot is chosen.
	/// </summary>
	void ResetData(){
		activeCharacter=0;
		currentLufa = new CharacterDetail (1);
		currentHerl = new CharacterDetail (2);
		currentSeal = new int[5];
		currentCreed = new int[12];
		currentFaith = 0;
	}

	void Awake () {
		// Set before LoadSlot deserializes anything; Mono reads this variable to choose its
		// reflection-based serializer.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		ResetData ();
		LoadSlot ();
		// Removed again in OnDisable, so a disabled holder stops resetting and reloading on title
		// scene loads.
		SceneManager.sceneLoaded += WhenLevelLoaded;

	}
	void OnDisable(){
		SceneManager.sceneLoaded -= WhenLevelLoaded;

	}
}
/// <summary>
/// BinaryFormatter requires this attribute, and CharacterDetail must be serializable as well for
/// lufa and herl to be written.
/// </summary>
[System.Serializable]
public class SavedCharacterInfo{
	public CharacterDetail lufa;

	public CharacterDetail herl;
	public int[] creed;
	public int[] seal;
	public int faith;
	public int activedSeal;

	
	public SavedCharacterInfo(){
		lufa=new CharacterDetail(1);
		herl = new CharacterDetail(2);
		seal = new int[5];
		creed = new int[12];
		faith = 0;
		activedSeal=0;
	}

}
