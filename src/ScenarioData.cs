using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One mission's state, on DataHolder: fervor, kills, essences, the rooms to clear and cleared,
/// the mission clock and the score. Not saved; everything resets when the title scene loads.
/// </summary>
public class ScenarioData : MonoBehaviour {
	public bool isChallenge;
	public bool isStart;
	public int fervorLevel;
	public float fervorExp;
	public int completedMap;
	public int stepNumber;
	public int enemyDefeted;
	public int finalScore;
	public float gameTime;

	// Essences picked up this mission, by type 1 to 5.
	int[] essential = new int[6];
	Map currentRoom;
	bool counting;

	void OnEnable () {
		SceneManager.sceneLoaded += WhenLevelLoaded;
	}

	void OnDisable () {
		SceneManager.sceneLoaded -= WhenLevelLoaded;
	}

	void WhenLevelLoaded (Scene scene, LoadSceneMode mode) {
		// The title ends every run, challenge runs included.
		if (scene.buildIndex == 0) {
			ResetParameter ();
			isChallenge = false;
		}
	}

	// The clock runs on scaled time, so it stands still while the game is paused.
	void Update () {
		if (counting) {
			gameTime += Time.deltaTime;
		}
	}

	// 200 exp make a fervor level, up to 10; the level is raised before FervorUp reads it.
	public void GainExp (float exp, bool isKill) {
		if (isKill) {
			enemyDefeted++;
		}
		if (fervorLevel < 10) {
			fervorExp += exp;
			while (fervorExp >= 200 && fervorLevel < 10) {
				fervorExp -= 200;
				fervorLevel++;
				if (fervorLevel == 10) {
					fervorExp = 200;
				}
				GameObject.Find ("Character").GetComponent<CharaController> ().FervorUp ();
			}
		}
	}

	public void GainEssential (int type) {
		essential [type]++;
	}

	public int GetEssential (int type) {
		return essential [type];
	}

	public void SelectStepNumber (int n) {
		stepNumber = n;
	}

	public void MapStart (Map room) {
		currentRoom = room;
		counting = true;
	}

	public void MapComplete () {
		completedMap++;
		currentRoom.Completed = true;
	}

	// The score page reads gameTime and finalScore later, so both are fixed here, and the
	// mission's progress is saved.
	public void MissionComplete () {
		counting = false;
		gameTime = Mathf.Floor (gameTime);
		finalScore = completedMap * 30 + fervorLevel * 5 + enemyDefeted / 5;
		GetComponent<MapList> ().SaveMapInfo ();
	}

	// The mission's first room, already completed: the slot is saved here, so a failed mission
	// goes back to it.
	public void SetRecentRoom () {
		counting = true;
		GetComponent<MapList> ().SaveMapInfo ();
	}

	// Nothing to bank: the pause sets timeScale to 0, which stops the clock.
	public void PauseTime () {
	}

	public void ResetParameter () {
		isStart = false;
		fervorLevel = 0;
		fervorExp = 0;
		completedMap = 0;
		stepNumber = 0;
		enemyDefeted = 0;
		finalScore = 0;
		gameTime = 0;
		essential = new int[6];
		currentRoom = null;
		counting = false;
	}
}
