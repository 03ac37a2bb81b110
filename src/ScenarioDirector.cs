/*
 * Runs a level's scripted story scenes, its room flow and the timed challenge mode. Awake reads
 * MapList, ScenarioData, GameSetting and CharacterData from a "DataHolder" object. It then either
 * starts a challenge run or generates the map and sets up the current room by MapID: 2 is the
 * first room with its scripted intro, 1 is a boss room, and any other value is an ordinary room.
 * Each story scene loads its dialogue by language, rearranges actors under a cover panel and calls
 * dialogTyper.Talking(); the public ...Eyecatch(n) methods then stage numbered steps. The fields
 * skipnum, waveCount, waveEnemyCount and tombCount, plus the static mapCompleted and enlighted,
 * carry progress between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Must sit on the same GameObject as a MapCreator, because Awake, SetStartPosition and
/// LookAtCandlestick all fetch it with GetComponent. Most coroutines are started by name with
/// StartCoroutine("Name"), so renaming one of them breaks its caller without any compile error.
/// </summary>
public class ScenarioDirector : MonoBehaviour
{
	//skip node1 = GameObject, 用來關閉與開啟skip按鈕
	GameObject skipBtn;
	//skip node3 = int, 用來辨認目前所使用的skip度數
	int skipnum = 0;
	/// <summary>
	/// Current wave of the last room, from 1 to 12. Odd waves are minion waves and even waves are
	/// boss waves, and DoSummonMinion passes this value to SummonMinion.
	/// </summary>
	int waveCount = 1;
	/// <summary>
	/// Number of enemies still alive in the current last-room wave. It starts at 4 to match the
	/// four minions that wave 1 spawns. DieInLastRoom counts it down and resets it for each new
	/// wave.
	/// </summary>
	int waveEnemyCount = 4;
	//Camera.main
	public Camera mainCamera;
	//敵人
	public GameObject Enemy1;
	//假敵人
	public GameObject dummyEnemy;
	//打字機node
	Typer dialogTyper;
	//發聖物技能鍵
	public GameObject enlightBtn;
	//遮罩全黑
	public Image dark;
	//遮罩兩側
	public Image side1;
	public Image side2;
	//遮罩黑色半透明
	public Image tempdark;
	//角色本體
	public GameObject character;
	//劇情用假角色
	public GameObject dummyCharacter;
	//副角色
	public GameObject subCharacter;
	//固定顯示的位置(HP Bar, 技能按鈕, 箭頭)
	public GameObject uiCanvas;
	//劇情畫布
	GameObject scenarioCanvas;
	//特效畫布
	public GameObject effectCanvas;
	//結算頁面
	public GameObject scorePage;
	//地圖按鈕
	public Button mapBtn;
	//最全面的黑
	public GameObject darkPanel;
	//死靈法師
	GameObject necro;
	//開始Logo
	public GameObject startLogo;
	//房間完成Logo
	public GameObject roomcompleteLogo;
	//遊戲完成Logo
	public GameObject gameclearLogo;
	//墓碑顯示文字
	public Text tombText;
	//最後的門
	public GameObject lastgate;
	//假燭台
	public GameObject dummyCandlestick;
	//完成與否
	public static bool mapCompleted;
	//發聖物與否
	public static bool enlighted = false;
	//攻擊箭頭
	public GameObject atkArrow;
	//墓碑計時器
	public GameObject tombCounter;
	//BOSS血條
	public GameObject bosslifeBar;
	//戰技獲得秀
	public GameObject getsealEffect;
	//查看狀態遮罩
	public GameObject charaEyesightObj;
	//MapRoomLoader script
	public MapRoomLoader maproomloader;
	//波數顯示
	public Text waveNote;
    //MapCreator
    MapCreator mapcreator;
	int sentDir = 0;
    //ScenarioData
    ScenarioData data;
    /// <summary>
    /// Tombstones left in the current room. SetMapInformation sets it from the room's TStones count
    /// and DestoryTomb decrements it; reaching zero can complete the room.
    /// </summary>
    int tombCount;
    //一些暫時的物件，等等要刪掉
    GameObject temp1;
    /// <summary>
    /// The two dummy enemies and the dummy candlestick from the first-room scene are kept here so
    /// that FirstRoomEyecatch steps 2 and 4 can destroy them later.
    /// </summary>
    GameObject temp2;
    GameObject tempstick;
	//地圖陣列
	MapList mapData;
	//在第一個Room裡面生的柵欄
	public GameObject barrierSum;
	List<GameObject> tempBarriers;
	//在Boss地圖生的柵欄
	public GameObject bossmapBarrierSum;
	//出現地圖的召喚
	public GameObject summonEffect;
	//Boss相關
	GameObject activeBoss;
	/// <summary>
	/// The boss prefab and its intro-show prefab. SetMapInformation picks them from the boss room's
	/// REnemys.Type, and ShowBoss instantiates them later.
	/// </summary>
	GameObject activebossShow;
	//暫時
	bool isFirstMap = false;
	/// <summary>
	/// Eight spawn offsets, filled in Awake. Each minion wave uses the first 4, 6 or 8 entries in
	/// order, so the four axis points at distance 3 are always used before the four diagonal
	/// points.
	/// </summary>
	List<Vector3> spwnList;
	/// <summary>
	/// Set to true when EnterLastRoom starts; no code in this class sets it back to false.
	/// </summary>
	public bool is_in_last_scene;
	//結局穹頂
	public GameObject finalLight;
	//支柱
	public GameObject finalPillar;

	//音樂
	public AudioClip darkBgm;
	public AudioClip lightBgm;
	public AudioClip opengateSound;
	public AudioClip opengateSound2;
	public AudioClip showbishopSound;
	public AudioClip bossmapMusic;
	public AudioClip bossdieSound;
	public AudioClip getmightSound;
	public AudioClip startgetmightSound;
	public AudioClip endgameSound;
	public AudioClip clearroomSound;
	public AudioClip lastdialogMusic;

	//結局用主教
	GameObject tempBishop;
	//一些挑戰模式的東東
	public GameObject timecounter;
	public GameObject killcounter;
	public Text killcounterText;
	public Text timecounterText;
	public GameObject tombcounter;
	public GameObject countdown;
	public bool isChallenge;
	/// <summary>
	/// Seconds counted in challenge mode. Counting adds 1 each second, up to 600.
	/// </summary>
	float counttime;
	/// <summary>
	/// Kills counted in challenge mode. IncreseKillCount increments it and mirrors it into
	/// killcounterText.
	/// </summary>
	int countkill;
    //教學視窗相關
    public GameObject tutorilpage;
    /// <summary>
    /// Language-specific tutorial panels, both held under tutorilpage: the _c panel is shown when
    /// selectedLanguage is 1 and the _e panel when it is 2.
    /// </summary>
    public GameObject tutorilsum_c;
    public GameObject tutorilsum_e;
    public Image tutorildark;
    //GameSetting
    GameSetting setting;
    //CharacterData
    CharacterData charadata;

    /// <summary>
    /// If no DataHolder exists, nothing below runs. Several later methods check
    /// GameObject.Find("DataHolder") again for that case.
    /// </summary>
    void Awake()
    {
        // MapCreator supplies finalMap and tombstone in challenge mode and GenerateMap in story
        // mode.
        mapcreator = GetComponent<MapCreator>();
        // The capacity of 8 matches the eight points added below.
        spwnList = new List<Vector3>(8);
        spwnList.Add(new Vector3(3, 0, 0));
        spwnList.Add(new Vector3(-3, 0, 0));
        spwnList.Add(new Vector3(0, 0, -3));
        spwnList.Add(new Vector3(0, 0, 3));
        spwnList.Add(new Vector3(4, 0, 4));
        spwnList.Add(new Vector3(-4, 0, -4));
        spwnList.Add(new Vector3(4, 0, -4));
        spwnList.Add(new Vector3(-4, 0, 4));

		// GameObject.Find searches the scene by name on each call, so each component lookup below
		// repeats that search.
		if (GameObject.Find ("DataHolder")) {
						mapData = GameObject.Find ("DataHolder").GetComponent<MapList> ();
                        data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
                        setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();
                        charadata = GameObject.Find("DataHolder").GetComponent<CharacterData>();
                        // Challenge mode skips map generation. It shows MapCreator's finalMap,
                        // sets enlighted and clears mapCompleted, hides the story UI and the dark
                        // cover, places the character at the origin, and hands control to the
                        // ChallengeMode coroutine.
                        if (data.isChallenge)
                        {
                            //我們就是要挑戰啊~
                            mapCompleted = false;
                            isChallenge = true;
                            // enlighted is static, so it is set explicitly here instead of relying
                            // on its initializer, which runs only once per program run.
                            enlighted = true;
                            mapcreator.finalMap.SetActive(true);
                            finalPillar.SetActive(false);
                            tombCounter.SetActive(false);
                            mapBtn.gameObject.SetActive(false);
                            dark.gameObject.SetActive(false);
                            charaEyesightObj.SetActive(false);
                            bosslifeBar.SetActive(false);
                            character.transform.position = Vector3.zero;
                            StartCoroutine("ChallengeMode");
                        }
                        else if (!data.isChallenge)
                        {
						// SetMapInformation runs after GenerateMap because its SetStartPosition
						// call reads MapCreator.GetCandleStick for rooms entered with no
						// direction.
						mapcreator.GenerateMap ();
						SetMapInformation ();
                        }
				}
    }

	//取得殺敵數
	public string GetKillNumber()
	{
		// Returns the displayed text rather than countkill, so the value is whatever the counter
		// shows, for example "12". ChallengeMode sets it to "0" at the start of a run.
		return killcounterText.text;
	}
	
	//取得存活時間
	public string GetTime()
	{
		// Returns the clock text in the "mm:ss" form that Counting writes, for example "03:05".
		return timecounterText.text;
	}
    
    //挑戰模式生特別的小怪
    void ChallengeSummonSubMonster()
    {
        // With int arguments Random.Range excludes the upper bound, so the case is 0 to 3 with
        // equal odds. ChallengeMode calls this every 30 seconds until EndChallenge cancels it.
        // Cases 0 to 2 spawn four enemies each and case 3 spawns two, and every spawned enemy gets
        // specialTrait 6.
        switch(Random.Range(0, 4))
        {
        case 0:
            // Each spawn loads its prefab through Resources.Load, so the path must exist under a
            // Resources folder; otherwise Load returns null and Instantiate throws.
            GameObject temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            // Cases 0 and 2 place enemies on the four axis points at distance 4, case 1 on the
            // four diagonals (±4, ±4), and case 3 two enemies near the centre.
            temp.transform.position = new Vector3(4, 0, 0);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(0, 0, -4);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(-4, 0, 0);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(0, 0, 4);
            break;
        case 1:
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(4, 0, 4);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(4, 0, -4);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(-4, 0, -4);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(-4, 0, 4);
            break;
        case 2:
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(4, 0, 0);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(0, 0, -4);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(-4, 0, 0);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(0, 0, 4);
            break;
        case 3:
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy5"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(1, 0, -1);
            
            temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy5"));
            temp.GetComponent<EnemyData>().specialTrait = 6;
            temp.transform.position = new Vector3(-1, 0, 1);
            break;
        }
    }

    //把所有敵人清掉
    void DestroyAllEnemy()
    {
        // FindObjectsOfType returns only active objects, so inactive enemies are skipped. Removal
        // goes through each enemy's own SelfDestroy instead of Destroy here.
        foreach (EnemyData obj in FindObjectsOfType<EnemyData>())
        {
            obj.SelfDestroy();
        }
    }

	//把所有門打開
	void OpenAllGate()
	{
		// Uses the same active-object search to call Open on every gate. SetMapInformation calls
		// this for rooms that are already completed, and CompleteMap calls it when more rooms
		// remain.
		foreach (OpenGate obj in FindObjectsOfType<OpenGate>())
		{
			obj.Open();
		}
	}

	//用來紀錄擊殺數
	public void IncreseKillCount()
	{
		// The field and the text are updated together, so GetKillNumber and SaveRecord always
		// agree.
		countkill++;
		killcounterText.text = countkill.ToString();
	}
	
	//挑戰結束
	public void EndChallenge()
	{
		// mapCompleted is set first, so other code that reads it already sees the run as over
		// while the cleanup below runs.
		mapCompleted = true;
		uiCanvas.SetActive (false);
		character.GetComponent<CharaController>().StopAttack();
		// Both repeating timers from ChallengeMode are cancelled so no spawn or clock tick happens
		// after the end. Counting also arrives here at 600 seconds after it has cancelled itself,
		// and a second CancelInvoke then does nothing.
		CancelInvoke("ChallengeSummonSubMonster");
		CancelInvoke("Counting");
		DestroyAllEnemy();
		// Destroys the objects that carry a RespawnCounter component.
		foreach (RespawnCounter obj in FindObjectsOfType<RespawnCounter>())
		{
			Destroy(obj.gameObject);
		}
		// The score page and the record are only produced when DataHolder exists, because setting
		// comes from it. With kills 12 and counttime 95, SaveRecord receives (12, 95).
		if(GameObject.Find("DataHolder"))
		{
			//存記錄
			Instantiate((GameObject)Resources.Load("Prefeb/UI/ChallengeScorePage"));
			setting.SaveRecord(countkill, counttime);
		}
		// The return to scene 0 is scheduled whether or not a record was saved.
		Invoke ("BackToMain", 5);
	}
	
	//回主選單
	void BackToMain()
	{
		// Loads scene index 0 through the SplashSceen singleton.
		SplashSceen.instance.LoadScene(0);
	}
	
	//數時間
	void Counting()
	{
		// Runs once a second. Example: counttime 125 gives Floor(125/60) = 2, shown as "02", and
		// 125 % 60 = 5, shown as "05", so the display reads "02:05". At 600 it reads "10:00" and
		// the challenge ends.
		if (counttime < 600) {
			counttime ++;
			string minutes = Mathf.Floor (counttime / 60).ToString ("00");
			string seconds = Mathf.Floor (counttime % 60).ToString ("00");
			timecounterText.text = minutes + ":" + seconds;
			// Exact float equality works here because counttime starts at 0 and only ever grows by
			// whole steps of 1.
			if (counttime == 600) {
				CancelInvoke ("Counting");
				EndChallenge ();
			}
		}
	}
	
	//生墓碑(隨機種類)
	void SummonChallengeTomb()
	{
		// Four tombstones go on the diagonals at ±2.5. Each gets a tombType from Random.Range(1,
		// 6), which with ints yields 1 to 5.
		GameObject temp = (GameObject)Instantiate (mapcreator.tombstone);
		temp.GetComponent<TombstoneController> ().tombType = Random.Range (1, 6);
		temp.transform.position = new Vector3 (2.5f, 0, 2.5f);
		temp = (GameObject)Instantiate (mapcreator.tombstone);
		temp.GetComponent<TombstoneController> ().tombType = Random.Range (1, 6);
		temp.transform.position = new Vector3 (-2.5f, 0, 2.5f);
		temp = (GameObject)Instantiate (mapcreator.tombstone);
		temp.GetComponent<TombstoneController> ().tombType = Random.Range (1, 6);
		temp.transform.position = new Vector3 (-2.5f, 0, -2.5f);
		temp = (GameObject)Instantiate (mapcreator.tombstone);
		temp.GetComponent<TombstoneController> ().tombType = Random.Range (1, 6);
		temp.transform.position = new Vector3 (2.5f, 0, -2.5f);
	}

	//重生
	public void Respawn(Vector3 pos)
	{
		// Uses the tombcounter prefab field (lower-case c), not the tombCounter UI object that
		// Awake hides. It is shown at pos at once, and RespawnTomb adds a fresh random tombstone
		// at the same spot 31 seconds later.
		Instantiate (tombcounter, pos, Quaternion.Euler (0, 0, 0));
		StartCoroutine ("RespawnTomb", pos);
	}
	IEnumerator RespawnTomb(Vector3 pos)
	{
		// Each call starts its own coroutine, so several tombs can wait for respawn at the same
		// time.
		yield return new WaitForSeconds (31);
		GameObject temp = (GameObject)Instantiate (mapcreator.tombstone, pos, Quaternion.Euler (0, 0, 0));
		temp.GetComponent<TombstoneController> ().tombType = Random.Range (1, 6);
	}
	
    //挑戰模式
    IEnumerator ChallengeMode()
    {
        // Timeline: after 2 s the countdown appears. After 3 more seconds the counters are shown
        // and reset, the four tombs are placed, minions spawn at once and then every 30 s, and the
        // clock ticks every second starting 1 s later.
        yield return new WaitForSeconds(2);
		countdown.SetActive (true);
        yield return new WaitForSeconds(3);
		timecounter.SetActive (true);
		killcounter.SetActive (true);
		killcounterText.text = "0";
		timecounterText.text = "00:00";
		SummonChallengeTomb ();
		// A repeat delay of 0 means the first minion batch arrives together with the tombs.
		InvokeRepeating ("ChallengeSummonSubMonster",0, 30);
		InvokeRepeating ("Counting",1, 1);
    }

	//建立關卡資訊
	void SetMapInformation()
	{
		// Reads mapData.GetCurrentRoom() many times, and everything depends on its MapID and
		// Completed flag. The MapID 2 branch below is the only place that assigns scenarioCanvas,
		// skipBtn, dialogTyper and necro.
		bosslifeBar.SetActive (false);
		enlightBtn.SetActive (false);
		subCharacter.SetActive (true);
		if (mapData.GetCurrentRoom ().MapID == 2) {
						scenarioCanvas = (GameObject)Instantiate (Resources.Load ("Prefeb/UI/ScenarioCanvas"));
						skipBtn = scenarioCanvas.transform.FindChild ("SkipScenario").gameObject;
						// The skip button's "Btn" child must already carry an EventTrigger,
						// because AddEventTrigger appends to its triggers list.
						AddEventTrigger (skipBtn.transform.FindChild ("Btn").gameObject, () => DoSkipScenario (), EventTriggerType.PointerClick);
						dialogTyper = scenarioCanvas.transform.GetComponentInChildren<Typer> ();
						necro = (GameObject)Instantiate (Resources.Load ("Prefeb/Object/Necro"));
				}

		// enlighted and mapCompleted are static and keep their values across scene loads, so each
		// unfinished room resets both before play.
		if (!mapData.GetCurrentRoom ().Completed) {
						data.MapStart (mapData.GetCurrentRoom ());
						enlighted = false;
						mapCompleted = false;
						dark.gameObject.SetActive (true);
						// The map button stays disabled until CompleteMap makes it interactable
						// again.
						mapBtn.interactable = false;
						if (mapData.GetCurrentRoom ().MapID == 2) {
								//第一關特別處理
								Invoke ("StartDarkBgm", 2);
								dark.gameObject.SetActive (false);
								tempdark.gameObject.SetActive (true);
								subCharacter.SetActive (false);
								enlightBtn.transform.Find ("First").gameObject.SetActive (true);
								// The tomb counter starts at the room's tombstone count, for
								// example "x3" for three stones, and DestoryTomb counts it down.
								tombCount = mapData.GetCurrentRoom ().TStones.Count;
								tombText.text = "x" + tombCount.ToString ();
								DoScenarioFirstRoom ();
						} else if (mapData.GetCurrentRoom ().MapID == 1) {
								//門檻特別處理
								charaEyesightObj.SetActive (false);
								dark.gameObject.SetActive (false);
								// Boss rooms skip the dark cover and the tomb counter. The
								// REnemys.Type value picks the boss pair; types 1 to 4 also enable
								// BossSum children 0 to 3 on the life bar, and type 0 enables
								// none.
								SetStartPosition (mapData.GetCurrentRoom ().MType.Size);
								bossmapBarrierSum.SetActive (true);
								// A Type outside 0 to 4 leaves activeBoss and activebossShow
								// unassigned, and ShowBoss would then instantiate null.
								switch (mapData.GetCurrentRoom ().REnemys.Type) {
								case 0:
										activeBoss = (GameObject)Resources.Load ("Prefeb/Object/BossV");
										activebossShow = (GameObject)Resources.Load ("Prefeb/Object/BossVShow");
										break;
								case 1:
										activeBoss = (GameObject)Resources.Load ("Prefeb/Object/BossJ");
										activebossShow = (GameObject)Resources.Load ("Prefeb/Object/BossJShow");
										bosslifeBar.transform.Find ("BossSum").GetChild (0).gameObject.SetActive (true);
										break;
								case 2:
										activeBoss = (GameObject)Resources.Load ("Prefeb/Object/BossF");
										activebossShow = (GameObject)Resources.Load ("Prefeb/Object/BossFShow");
										bosslifeBar.transform.Find ("BossSum").GetChild (1).gameObject.SetActive (true);
										break;
								case 3:
										activeBoss = (GameObject)Resources.Load ("Prefeb/Object/BossW");
										activebossShow = (GameObject)Resources.Load ("Prefeb/Object/BossWShow");
										bosslifeBar.transform.Find ("BossSum").GetChild (2).gameObject.SetActive (true);
										break;
								case 4:
										activeBoss = (GameObject)Resources.Load ("Prefeb/Object/BossH");
										activebossShow = (GameObject)Resources.Load ("Prefeb/Object/BossHShow");
										bosslifeBar.transform.Find ("BossSum").GetChild (3).gameObject.SetActive (true);
										break;
								}
								tombCounter.SetActive (false);
						} else {
								//一般關卡設定
								Invoke ("StartDarkBgm", 2);
								SetStartPosition (mapData.GetCurrentRoom ().MType.Size);
								tombCount = mapData.GetCurrentRoom ().TStones.Count;
								tombText.text = "x" + tombCount.ToString ();
						}
				} else if (mapData.GetCurrentRoom ().Completed) {
						//已經完成了，開所有門
						OpenAllGate ();
						tombCounter.SetActive (false);
						mapCompleted = true;
						enlighted = true;
						charaEyesightObj.SetActive (false);
						if (mapData.GetCurrentRoom ().MapID == 2) {
								//第一關另別處理
								if (mapData.GetBossKilled () == 5 && !mapData.IsLastGateOpened ()) {
										//第一關打完了就直接生鑽石門
										character.transform.position = new Vector3 (2.5f, 0f, 1f);
										DoOpenLastGate ();
								} else {
										if (mapData.IsLastGateOpened ()) {
												lastgate.SetActive (true);
										}
										// data.isStart guards the start logo and SetRecentRoom so
										// they happen only on the first completed room entered.
										if (!data.isStart) {
												data.isStart = true;
												Invoke ("ShowStartLogo", 1.2f);
												data.SetRecentRoom ();
										}
										SetStartPosition (mapData.GetCurrentRoom ().MType.Size);
								}
						} else {
								//一般地圖設定
								if (!data.isStart) {
										data.isStart = true;
										Invoke ("ShowStartLogo", 1.2f);
										data.SetRecentRoom ();
								}
								SetStartPosition (mapData.GetCurrentRoom ().MType.Size);
						}
				}
	}

	//開始dark放音樂
	void StartDarkBgm()
	{
		// Invoked with a 2-second delay from SetMapInformation, so the room has set up before the
		// music starts.
		SoundManager.instance.PlaySingleMusic (darkBgm, true, true);
	}

    //遊戲完成劇情特殊處理
	public void GameClearEyecatch(int n)
	{
		// Stages one beat of the game-clear scene for step n. Step 1 hides the scene canvas and
		// the bishop and starts HerlTalk 2 s later, step 2 turns the speaker, step 3 fades the
		// characters out, and step 4 rolls the ending. Other values do nothing.
		switch (n)
		{
		case 1:
			scenarioCanvas.SetActive(false);
			tempBishop.GetComponentInChildren<Animator>().SetBool("Disappear", true);
            dialogTyper.talkBishop.SetActive(false);
			Invoke ("HerlTalk", 2f);
			break;
		case 2:
			LufaTalk();
			break;
		case 3:
			StartCoroutine("CharacterFadeOut");
			break;
		case 4:
			StartCoroutine("ShowEndingCanvas");
			break;
		}
	}
	
	void TestNecro()
	{
		necro.SetActive(true);
		necro.transform.position = new Vector3(-2, 0, 0);
		necro.GetComponent<NecroController>().Facing(3);
		necro.GetComponent<NecroController>().MoveTo(new Vector3(1, 0, 0.5f), 3, true);
	}

	//生結局結算畫面
	IEnumerator ShowEndingCanvas()
	{
		// Necro walks in first, and 3 seconds later the main camera is switched off as the Ending
		// prefab appears.
		yield return new WaitForSeconds(0.5f);
		necro.GetComponent<NecroController>().MoveTo(new Vector3(1, 0, 0.5f), 3, true);
		yield return new WaitForSeconds(3f);
		SoundManager.instance.PlaySingleUISFX(endgameSound);
		scenarioCanvas.SetActive(false);
		mainCamera.gameObject.SetActive(false);
		Instantiate((GameObject)Resources.Load("Prefeb/UI/Ending"));
	}

	//角色淡出特效
	IEnumerator CharacterFadeOut()
	{
		// Hides the dialogue and the talk portraits, turns both characters, and cuts the music.
		// After a 2-second pause the level-up effects play on both characters. A camera pan, the
		// return of Necro on the left and the reopened canvas then follow, each step paced by
		// fixed waits.
		scenarioCanvas.SetActive(false);
		dialogTyper.talkLufa.SetActive(false);
		dialogTyper.talkHerl.SetActive (false);
		dummyCharacter.GetComponent<DummyController>().Facing(5);
		character.GetComponent<CharaController>().ChangeDirection(5);
		SoundManager.instance.musicSource.Stop();
		yield return new WaitForSeconds(2f);
		dummyCharacter.GetComponent<DummyController>().levelupEffect.Play();
		character.GetComponent<CharaController>().levelupEffect.Play();
		yield return new WaitForSeconds(0.5f);
		dummyCharacter.GetComponent<DummyController>().FirstRoomSituation();
		character.GetComponent<CharaController>().FirstRoomSituation();
		yield return new WaitForSeconds(2f);
        StartCoroutine(LookingAt(new Vector3(-2f, 0f, 0f), 1f));
		yield return new WaitForSeconds(2f);
		necro.SetActive (true);
		necro.transform.position = new Vector3 (-2f, 0f, 0f);
		necro.GetComponent<NecroController> ().Facing (3);
		yield return new WaitForSeconds(1f);
		// The skip button is hidden before the canvas returns, so the game-clear skip cannot fire
		// during the closing lines.
		skipBtn.SetActive (false);
		scenarioCanvas.SetActive (true);
	}
	
	//盧法講話
	void LufaTalk()
	{
		// If the dummy is currently showing its Lufa form, the dummy turns; otherwise the
		// controlled character turns.
		if (dummyCharacter.GetComponent<DummyController>().dummyLufa.activeSelf)
		{
			dummyCharacter.GetComponent<DummyController>().Facing(3);
		}
		else
		{
			character.GetComponent<CharaController>().ChangeDirection(7);
		}
	}
	
	//貞德講話
	void HerlTalk()
	{
		// The canvas is reopened and the next line is started before the speaker turns, using the
		// same dummy-or-character test as LufaTalk but on dummyHerl.
		scenarioCanvas.SetActive (true);
		dialogTyper.Talking ();
		if (dummyCharacter.GetComponent<DummyController>().dummyHerl.activeSelf)
		{
			dummyCharacter.GetComponent<DummyController>().Facing(3);
		}
		else
		{
			character.GetComponent<CharaController>().ChangeDirection(7);
		}
	}
	
	//遊戲完成, 做一堆事
	IEnumerator GameClearScenario()
	{
		//讀取對話
		switch(setting.selectedLanguage)
		{
		// Only languages 1 and 2 load a dialogue; any other value leaves dialogTyper holding
		// whatever was loaded before.
		case 1:
			dialogTyper.LoadDialog("GameClearDialog_chinese");
			break;
		case 2:
			dialogTyper.LoadDialog("GameClearDialog_english");
			break;
		}
		// Hiding the effect and UI canvases and stopping the attack keeps the player from acting
		// while darkPanel covers the scene change.
		effectCanvas.SetActive(false);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		darkPanel.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		SoundManager.instance.musicSource.Stop();
		atkArrow.SetActive(false);
		// Velocity is cleared before the character is teleported, so it does not keep sliding out
		// of its set place.
		character.GetComponent<Rigidbody>().velocity = Vector3.zero;
		character.transform.position = new Vector3(-1.5f,0f,-0.75f);
		character.GetComponent<CharaController>().ChangeDirection(5);
		subCharacter.SetActive(false);
		dummyCharacter.SetActive(true);
		dummyCharacter.transform.position = new Vector3(-1.5f,0f,0.75f);
		dummyCharacter.GetComponent<DummyController>().Facing(5);
		yield return new WaitForSeconds(2f);
		tempBishop.SetActive(true);
		SoundManager.instance.PlaySingleUISFX(showbishopSound);
		// As in every scene here, darkPanel goes on first, objects are rearranged behind it, and
		// then its Animator's "ready" bool is set.
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds(1.5f);
		scenarioCanvas.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking();
		// The dialogue starts before the music, and both come after the canvas has been visible
		// for 0.5 s.
		SoundManager.instance.PlaySingleMusic(lastdialogMusic, true, true);
	}
	
	//開始GameClear劇情前的準備
	void DoGameClearScenario()
	{
		//角色無敵
		character.GetComponent<CharaController> ().EndMissionImmortal ();
		//沒死才動作
		if (!character.GetComponent<CharaController> ().isDead) {
						//設定略過
						skipnum = 3;
            // This check runs before isactivechallenge is set to true just below. On the first
            // clear the skip button therefore stays hidden, and it appears on later clears.
            if (setting.isactivechallenge)
            {
                skipBtn.SetActive(true);
            }
						//設定挑戰模式開啟並存檔
						GameObject.Find ("DataHolder").GetComponent<GameSetting> ().isactivechallenge = true;
						GameObject.Find ("DataHolder").GetComponent<GameSetting> ().SaveSetting ();
            //存目前選中角色設定
            switch (charadata.GetActiveCharacter()) {
            case 1:
                setting.AddCharacterToList(charadata.currentLufa, charadata.activedSeal, charadata.currentSeal);
                break;
            case 2:
                setting.AddCharacterToList(charadata.currentHerl, charadata.activedSeal, charadata.currentSeal);
                break;
            }
						// The first clear records GameClear and plays the full scene, while later
						// clears take the short AlreadyClear path.
						if (!mapData.IsCleared ()) {
								mapData.GameClear ();
								StartCoroutine ("GameClearScenario");
						} else {
								StartCoroutine ("AlreadyClear");
						}
		}
	}

	//已經完成過遊戲
	IEnumerator AlreadyClear()
	{
		// Shows the clear logo for 5 seconds, then covers the screen for 1 second before loading
		// scene 0.
		SoundManager.instance.PlaySingleUISFX (endgameSound);
		bosslifeBar.SetActive (false);
		SoundManager.instance.musicSource.Stop ();
		gameclearLogo.SetActive (true);
		yield return new WaitForSeconds (5.0f);
		darkPanel.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		SplashSceen.instance.LoadScene (0);
	}

	//在LastRoom敵人死亡後的處理
	public void DieInLastRoom()
	{
		// Example: wave 1 starts at 4; after four deaths it reaches 0, waveCount becomes 2 and the
		// count becomes 1 for the boss. When that boss dies, waveCount becomes 3 and the count 4.
		// The same pattern continues up to wave 12.
		waveEnemyCount--;
		//大於0則什麼事也不做
		if (waveEnemyCount == 0)
		{
			// Wave 12 is the last boss, so its death leads to the game-clear path instead of
			// another wave.
			if(waveCount==12)
			{
				DoGameClearScenario();
			}
			else
			{
				waveCount++;
				//偶數波為BOSS波，直接開始
				if(waveCount%2==0)
				{
					// Boss waves count a single enemy.
					waveEnemyCount = 1;
				}
				else
				{
					// Before each minion wave the boss bar is refilled, its label cleared and the
					// bar hidden, so the next boss starts from a full bar.
					bosslifeBar.GetComponentInChildren<Slider>().value = bosslifeBar.GetComponentInChildren<Slider>().maxValue;
					bosslifeBar.GetComponentInChildren<Text>().text = string.Empty;
					bosslifeBar.SetActive(false);
					// Minion wave sizes must match what SummonMinion spawns for the same wave: 4
					// for wave 3, 6 for waves 5 and 7, and 8 for waves 9 and 11. A mismatch would
					// stall or skip wave progress.
					switch(waveCount)
					{
					//第二小怪波
					case 3:
						waveEnemyCount = 4;
						break;
					//第三、四小怪波
					case 5:
					case 7:
						waveEnemyCount = 6;
						break;
					//第五、六小怪波
					case 9:
					case 11:
						waveEnemyCount = 8;
						break;
					}
				}
				DoSummonMinion();
			}
		}
	}

	//召喚小怪
	IEnumerator SummonMinion(int wave)
	{
		// The wave banner text reads, for example, "WAVE 5 / 12". Its parent is turned off and on
		// so that whatever runs when it is enabled runs again on each wave.
		yield return new WaitForSeconds(1f);
		waveNote.text = "WAVE " + wave.ToString() + " / 12";
		waveNote.transform.parent.gameObject.SetActive(false);
		waveNote.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(3f);
		//生怪物前的emission
		GameObject temp;
		switch(wave)
		{
		//第一小怪波
		case 1:
			for(int i=0; i<4;i++)
			{
				// Minion waves first place a summon effect on each spawn point they use.
				// DeleteEffect removes each effect after 3.5 s, and the enemies appear 1.5 s after
				// the effects.
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<4;i++)
			{
				// Spawn point index i picks the prefab: in wave 1, points 0 and 1 get Enemy2 and
				// points 2 and 3 get Enemy1.
				if(i<=1)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy1"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS1
		case 2:
			// Boss waves show the intro prefab at the origin for 3 s, then show the life bar,
			// destroy the intro and put the real boss in its place.
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossVShow"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			yield return new WaitForSeconds(3f);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossV"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		//第二小怪波
		case 3:
			for(int i=0; i<4;i++)
			{
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<4;i++)
			{
				if(i<=2)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS2
		case 4:
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossJShow"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			yield return new WaitForSeconds(3f);
			// BossSum child indexes follow the boss order: 0 BossJ, 1 BossF, 2 BossW, 3 BossH, 4
			// Boss6. BossV enables none.
			bosslifeBar.transform.Find("BossSum").GetChild(0).gameObject.SetActive(true);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossJ"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		//第三小怪波
		case 5:
			for(int i=0; i<6;i++)
			{
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<6;i++)
			{
				if(i<=1)
				{
					// Wave 5 spawns six enemies: points 0 to 1 get Enemy1, points 2 to 3 get
					// Enemy2, and points 4 to 5 get Enemy4.
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy1"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=5)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS3
		case 6:
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossFShow"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			yield return new WaitForSeconds(3f);
			bosslifeBar.transform.Find("BossSum").GetChild(1).gameObject.SetActive(true);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossF"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		//第四小怪波
		case 7:
			for(int i=0; i<6;i++)
			{
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<6;i++)
			{
				if(i<=1)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=5)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS4
		case 8:
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossWShow"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			yield return new WaitForSeconds(3f);
			bosslifeBar.transform.Find("BossSum").GetChild(2).gameObject.SetActive(true);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossW"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		//第五小怪波
		case 9:
			// Waves 9 and 11 use all eight spawn points, axis points first and then diagonals.
			for(int i=0; i<8;i++)
			{
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<8;i++)
			{
				if(i<=1)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy1"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy5"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=5)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=7)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS5
		case 10:
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossHShow"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			yield return new WaitForSeconds(3f);
			bosslifeBar.transform.Find("BossSum").GetChild(3).gameObject.SetActive(true);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/BossH"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		//第六小怪波
		case 11:
			for(int i=0; i<8;i++)
			{
				temp = (GameObject)Instantiate(summonEffect,spwnList[i],Quaternion.Euler(-90, 90, 0));
				temp.SetActive(true);
				StartCoroutine("DeleteEffect",temp);
			}
			yield return new WaitForSeconds(1.5f);
			for(int i=0; i<8;i++)
			{
				// In wave 11, point 0 gets Enemy4, point 1 Enemy2, points 2 to 3 Enemy5, and
				// points 4 to 7 Enemy3.
				if(i<=0)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy4"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=1)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy2"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=3)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy5"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
				else if(i<=7)
				{
					Instantiate((GameObject)Resources.Load("Prefeb/Object/Enemy3"), spwnList[i],Quaternion.Euler(0, 0, 0));
				}
			}
			break;
		//BOSS6
		case 12:
			// The final wave shows DummyBishop, turns on the final light and starts raising the
			// pillar alongside the 3-second intro.
			temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/DummyBishop"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			temp.SetActive(true);
			finalLight.SetActive(true);
			StartCoroutine("RiseFinalPillar");
			yield return new WaitForSeconds(3f);
			bosslifeBar.transform.Find("BossSum").GetChild(4).gameObject.SetActive(true);
			bosslifeBar.SetActive(true);
			Destroy(temp);
			// Boss6 is not stored anywhere, so this class keeps no handle to it.
			Instantiate((GameObject)Resources.Load("Prefeb/Object/Boss6"), Vector3.zero, Quaternion.Euler(0, 0, 0));
			break;
		}
	}

	//教堂尖塔升起來
	IEnumerator RiseFinalPillar()
	{
		// Each frame lerps from the pillar's current position toward the origin with t =
		// elapsed/2, so the motion eases out. At 1 s, t is 0.5 and the pillar covers half of the
		// remaining distance in that frame. The loop ends at 2 s with no final assignment.
		float startTime = Time.time;
		while (Time.time < startTime + 2)
		{
			finalPillar.transform.position = Vector3.Lerp(finalPillar.transform.position, Vector3.zero, (Time.time - startTime)/2);
			yield return null;
		}
	}

	//刪除暫存物件(召喚小怪特效)
	IEnumerator DeleteEffect(GameObject temp)
	{
		// The 3.5 s delay outlasts the 1.5 s wait before enemies spawn, so each effect is still
		// visible when its enemy appears.
		yield return new WaitForSeconds(3.5f);
		Destroy(temp);
	}

	//略過按扭
	public void DoSkipScenario()
	{
		// skipnum is 0 until a scene arms it. DoOpenLastGate sets 1, DoEnterLastRoom sets 2 and
		// DoGameClearScenario sets 3, and each value starts the skip coroutine that reaches the
		// same end state as its scene.
		if (skipnum > 0) {
						switch (skipnum) {
						case 1:
								StartCoroutine("SkipOpenGate");
								break;
						case 2:
								StartCoroutine("SkipEnterLastGate");
								break;
						case 3:
								StartCoroutine("SkipGameClear");
								break;
						}
				}
	}
	
	IEnumerator SkipGameClear()
	{
		// Skips straight to the ending: it covers the screen, hides the canvases and the camera,
		// and instantiates the same Ending prefab that ShowEndingCanvas uses.
		darkPanel.SetActive(true);
		yield return new WaitForSeconds (1f);
		uiCanvas.SetActive(false);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		SoundManager.instance.PlaySingleUISFX(endgameSound);
		effectCanvas.SetActive(false);
		scenarioCanvas.SetActive(false);
		mainCamera.gameObject.SetActive(false);
		Instantiate((GameObject)Resources.Load("Prefeb/UI/Ending"));
	}

	//skip最後一關劇情
	IEnumerator SkipEnterLastGate()
	{
		// Leaves the same state as BishopDisappear: the bishop is hidden, the real character is
		// shown, the sub character stands at (-1.5, 0, 0.75), the waves start and, with DataHolder
		// present, the last room is recorded as entered.
		darkPanel.SetActive(true);
		yield return new WaitForSeconds (1f);
		scenarioCanvas.SetActive (false);
		tempBishop.GetComponentInChildren<Animator> ().SetBool ("Disappear", true);
		tempBishop.SetActive (false);
		character.GetComponent<CharaController>().ShowCharacter ();
		dummyCharacter.SetActive (false);
		subCharacter.transform.position = new Vector3 (-1.5f, 0f, 0.75f);
		subCharacter.SetActive (true);
		uiCanvas.SetActive (true);
		atkArrow.SetActive (true);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds (1f);
		SoundManager.instance.PlaySingleMusic (bossmapMusic, true, true);
		DoSummonMinion ();
		if (GameObject.Find ("DataHolder")) {
			mapData.LastRoomEntered ();
		}
	}
	
	IEnumerator SkipOpenGate()
	{
		// Leaves the same state as OpenGateEyecatch step 4, and also shows the gate and hides
		// Necro, which that scene would have done itself.
		darkPanel.SetActive(true);
		yield return new WaitForSeconds (1f);
		necro.SetActive (false);
		lastgate.SetActive (true);
		if (GameObject.Find ("DataHolder")) {
			mapData.LastGateOpened ();
		}
        StartCoroutine(LookingAt(character.transform.position, 1f));
		dummyCharacter.SetActive (false);
		subCharacter.SetActive (true);
		subCharacter.transform.position = new Vector3 (1, 0, 2.5f);
		scenarioCanvas.SetActive (false);
		uiCanvas.SetActive (true);
		atkArrow.SetActive (true);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
	}

	//開門劇情特殊處理
	public void OpenGateEyecatch(int n)
	{
		// Stages one beat of the open-gate scene for step n. Step 1 places Necro at the origin,
		// step 2 runs the gate animation, step 3 moves Necro away, and step 4 hands control back.
		switch (n)
		{
		case 1:
			necro.SetActive(true);
			necro.transform.position = Vector3.zero;
			necro.GetComponent<NecroController>().Facing(3);
			break;
		case 2:
			StartCoroutine("OpenLastGate");
			break;
		case 3:
			dialogTyper.talkNec.SetActive(false);
			necro.GetComponent<NecroController>().MoveTo(new Vector3(0, 0, -3), 1, true);
			break;
		case 4:
			skipBtn.SetActive (false);
			// The open gate is only recorded when DataHolder exists. Without it the gate shows for
			// this visit but is not remembered.
			if (GameObject.Find ("DataHolder")) {
				mapData.LastGateOpened ();
			}
			StartCoroutine (LookingAt (character.transform.position, 1f));
			dummyCharacter.SetActive (false);
			subCharacter.SetActive (true);
			subCharacter.transform.position = new Vector3 (1f, 0f, 2.5f);
			scenarioCanvas.SetActive (false);
			uiCanvas.SetActive (true);
			atkArrow.SetActive (true);
			break;
		}
	}

	//開門
	IEnumerator OpenLastGate()
	{
		// Timeline: Necro turns, a sound plays after 1 s with Necro's particle effect, the gate
		// appears 2 s later, the effect stops after 2 more seconds, and the dialogue resumes after
		// Necro turns back.
		scenarioCanvas.SetActive (false);
		necro.GetComponent<NecroController> ().Facing (1);
		yield return new WaitForSeconds(1);
        SoundManager.instance.PlaySingleUISFX(opengateSound);
		// GetChild(2) depends on the Necro prefab's child order; that child must hold the
		// ParticleSystem.
		necro.transform.GetChild(2).GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(2);
		SoundManager.instance.PlaySingleUISFX(opengateSound2);
		lastgate.SetActive (true);
		yield return new WaitForSeconds(2);
		necro.transform.GetChild(2).GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds (1.5f);
		necro.GetComponent<NecroController> ().Facing (3);
		yield return new WaitForSeconds (1f);
		scenarioCanvas.SetActive(true);
		dialogTyper.Talking ();
	}

	void DoOpenLastGate()
	{
		// Arms skip mode 1. The button is only shown once challenge mode has been unlocked.
		skipnum = 1;
        if (setting.isactivechallenge)
        {
            skipBtn.SetActive(true);
        }
		darkPanel.SetActive(true);
		//讀取對話
		switch(setting.selectedLanguage)
		{
		case 1:
			dialogTyper.LoadDialog("OpenGateDialog_chinese");
			break;
		case 2:
			dialogTyper.LoadDialog("OpenGateDialog_english");
			break;
		}
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		// The dialogue is loaded before the coroutine starts, so Talking at its end has lines to
		// show.
		StartCoroutine ("ReadyOpenLastGate");
	}

	IEnumerator ReadyOpenLastGate()
	{
		yield return new WaitForSeconds (1);
		atkArrow.SetActive (false);
        // The camera pans toward the gate area at (2, 0, 2) while the dummy takes the sub
        // character's place.
        StartCoroutine(LookingAt(new Vector3(2f, 0f, 2f), 1f));
		subCharacter.SetActive (false);
		dummyCharacter.SetActive (true);
		dummyCharacter.transform.position = new Vector3 (1, 0, 2.5f);
		yield return new WaitForSeconds (0.5f);
		dummyCharacter.GetComponent<DummyController> ().Facing (3);
		character.GetComponent<CharaController> ().ChangeDirection (1);
		yield return new WaitForSeconds(2);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds(1);
		scenarioCanvas.SetActive(true);
		dialogTyper.Talking ();
	}

	//進入最後一個地圖
	public void DoEnterLastRoom()
	{
		// Arms skip mode 2. UI input is cut and attacks stop before the entry scene starts.
		skipnum = 2;
        if (setting.isactivechallenge)
        {
            skipBtn.SetActive(true);
        }
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		StartCoroutine("EnterLastRoom");
	}
	
	//最後地圖劇情前處理
	IEnumerator EnterLastRoom()
	{
		// The bishop is created inactive at (1.5, 0, 0) here, because later scenes, the skips and
		// GameClearScenario all use tempBishop. A first entry plays the dialogue, while a repeat
		// entry goes straight to LastRoom and its waves. Without DataHolder the dialogue always
		// plays.
		is_in_last_scene = true;
		yield return new WaitForSeconds(1);
		darkPanel.SetActive(true);
		yield return new WaitForSeconds(2);
		tempBishop = (GameObject)Instantiate((GameObject)Resources.Load("Prefeb/Object/DummyBishop"), new Vector3(1.5f, 0, 0), Quaternion.identity);
		tempBishop.SetActive(false);
		mapBtn.gameObject.SetActive(false);
		if (GameObject.Find ("DataHolder")) {
			if (!mapData.IsLastRoomEntered ()) {
					DoScenarioLastRoom ();
			} else if (mapData.IsLastRoomEntered ()) {
					StartCoroutine ("LastRoom");
			}
		} else {
		    DoScenarioLastRoom ();
		}
	}

	//最後地圖劇情
	void DoScenarioLastRoom()
	{
		//讀取對話
		switch(setting.selectedLanguage)
		{
		// Only languages 1 and 2 load a dialogue here, as in the other scenes.
		case 1:
			dialogTyper.LoadDialog("LastRoomDialog_chinese");
			break;
		case 2:
			dialogTyper.LoadDialog("LastRoomDialog_english");
			break;
		}
		//角色不行動
		subCharacter.SetActive(false);
		// The player cannot act while the dummy stands in and the map button stays hidden. Both
		// characters are placed on either side of the bishop at (-1.5, 0, ±0.75).
		atkArrow.SetActive(false);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		dummyCharacter.SetActive(true);
		charaEyesightObj.SetActive (false);
        character.transform.position = new Vector3(-1.5f, 0, -0.75f);
        dummyCharacter.transform.position = new Vector3(-1.5f, 0, 0.75f);
		character.GetComponent<CharaController>().FirstRoomSituation();
		dummyCharacter.GetComponent<DummyController>().FirstRoomSituation();
		StartCoroutine("ScenarioLastRoom");
	}

	/// <summary>
	/// Step 1 shows both characters facing the bishop with an emotion icon. Step 2 hides the skip
	/// button and starts BishopDisappear.
	/// </summary>
	public void LastRoomEyecatch(int n)
	{
		switch (n)
		{
		case 1:
			character.GetComponent<CharaController>().ShowCharacter();
			dummyCharacter.GetComponent<DummyController>().ShowCharacter();
			character.GetComponent<CharaController>().ChangeDirection(5);
			dummyCharacter.GetComponent<DummyController>().Facing(5);
			character.GetComponent<CharaController>().ShowEmotion(0);
			dummyCharacter.GetComponent<DummyController>().ShowEmotion(0);
			break;
		case 2:
                skipBtn.SetActive(false);
			StartCoroutine("BishopDisappear");
			break;
		}
	}

	/// <summary>
	/// After the bishop fades, control returns to the real character and the music starts. The
	/// waves begin with waveCount at its current value, and DataHolder, if present, records the
	/// entry.
	/// </summary>
	IEnumerator BishopDisappear()
	{
		yield return new WaitForSeconds(1);
		scenarioCanvas.SetActive (false);
		tempBishop.GetComponentInChildren<Animator> ().SetBool ("Disappear", true);
		yield return new WaitForSeconds(2);
		character.GetComponent<CharaController>().ShowCharacter();
		dummyCharacter.SetActive(false);
		subCharacter.transform.position = new Vector3 (-1.5f, 0, 0.75f);
		subCharacter.SetActive(true);
		uiCanvas.SetActive(true);
		tempBishop.SetActive (false);
		atkArrow.SetActive(true);
		yield return new WaitForSeconds(1);
		SoundManager.instance.PlaySingleMusic (bossmapMusic, true, true);
		DoSummonMinion ();
		if (GameObject.Find ("DataHolder")) {
			mapData.LastRoomEntered ();
		}
	}

	//最後地圖劇情演出
	IEnumerator ScenarioLastRoom()
	{
		// The map is swapped to the final map while darkPanel still covers the screen, and the
		// cover is released right after.
		yield return new WaitForSeconds(1);
		mapcreator.ChangeToFinalMap();
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		character.GetComponent<CharaController>().StartingAnim();
		dummyCharacter.GetComponent<DummyController>().StartingAnim();
		yield return new WaitForSeconds(1);
		tempBishop.SetActive (true);
		SoundManager.instance.PlaySingleUISFX (showbishopSound);
		yield return new WaitForSeconds(2);
		scenarioCanvas.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking();
	}

	/// <summary>
	/// Repeat entries skip the bishop scene, swap in the final map and start the waves after 2
	/// seconds.
	/// </summary>
	IEnumerator LastRoom()
	{
		yield return new WaitForSeconds(1);
		uiCanvas.SetActive (true);
		mapcreator.ChangeToFinalMap();
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds(1f);
		SoundManager.instance.PlaySingleMusic (bossmapMusic, true, true);
		DoSummonMinion ();
	}

	//開始召喚小怪
	public void DoSummonMinion()
	{
		// Started by name with waveCount as its argument, so the wave that spawns is the one
		// DieInLastRoom has just set.
		StartCoroutine ("SummonMinion", waveCount);
	}

	//劇情，顯示BOSS
	public void DoScenarioBoss ()
	{
		// Without DataHolder the boss intro does not play at all.
		if (GameObject.Find ("DataHolder")) {
			darkPanel.SetActive (true);
			StartCoroutine ("ShowBoss");
		}
	}
	
	/// <summary>
	/// Relies on activeBoss and activebossShow set by SetMapInformation's boss-room branch. The
	/// intro shows for 4 s while the camera looks at the origin, then the real boss replaces it and
	/// control returns.
	/// </summary>
	IEnumerator ShowBoss()
	{
		uiCanvas.SetActive (false);
		character.GetComponent<CharaController>().StopAttack();
		yield return new WaitForSeconds(1f);
		subCharacter.SetActive (false);
		dummyCharacter.SetActive (true);
		dummyCharacter.GetComponent<DummyController>().Facing(5);
		character.transform.position = new Vector3 (-2, 0, -1);
		dummyCharacter.transform.position = new Vector3 (-2, 0, 1);
		// The character's facing is set on its animator here, not through ChangeDirection.
		character.GetComponent<CharaController>().charaAnim.SetFloat("Dir", 5);
		character.GetComponent<Rigidbody>().velocity = Vector3.zero;
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds(1);
		StartCoroutine(LookingAt(Vector3.zero, 0.5f));
		GameObject temp = (GameObject)Instantiate(activebossShow, Vector3.zero, Quaternion.identity);
		temp.SetActive (true);
		yield return new WaitForSeconds(4);
		StartCoroutine(LookingAt(character.transform.position, 0.5f));
		yield return new WaitForSeconds(1);
		dummyCharacter.SetActive(false);
		subCharacter.transform.position = new Vector3 (-2, 0, 1);
		subCharacter.SetActive (true);
		bosslifeBar.SetActive(true);
		uiCanvas.SetActive (true);
		Destroy (temp);
		temp = (GameObject)Instantiate(activeBoss, Vector3.zero, Quaternion.identity);
		temp.SetActive (true);
		SoundManager.instance.PlaySingleMusic (bossmapMusic, true, true);
	}

	//顯示開始Logo
	void ShowStartLogo()
	{
		startLogo.SetActive (true);
	}
	
	//依照進入方向，設定角色起始位置
	void SetStartPosition(int size)
	{
		// A direction of (0, 0) means no entry side. Boss rooms then start at the origin, and
		// other rooms start one unit beside the candlestick in x, with the sub character one unit
		// off in z.
		if (mapData.GetDirection ().x == 0 && mapData.GetDirection ().y == 0) {
				if (mapData.GetCurrentRoom ().MapID == 1) {
					character.transform.position = Vector3.zero;
					subCharacter.transform.position = new Vector3(-1,0,1);
				} else {
					GameObject m = GetComponent<MapCreator>().GetCandleStick();
					character.transform.position = new Vector3(m.transform.position.x+1,0,m.transform.position.z);
					subCharacter.transform.position = new Vector3(m.transform.position.x,0,m.transform.position.z+1);
				}
		} else {
				// Otherwise the spawn point comes from the entry direction and the room size.
				// Example: size 0 with direction (1, 0) gives (0, 0, 12), and size 1 with
				// direction (0, -1) gives (16, 0, 0).
				float x = mapData.GetDirection ().x;
				float y = mapData.GetDirection ().y;
				if (size == 0) {
					character.transform.position = new Vector3 (-12 * y, 0, 12 * x); //5x5
				} else if (size == 1) {
					character.transform.position = new Vector3 (-16 * y, 0, 16 * x); //7x7
				} else if (size == 2) {
					// Size 2 rooms use fixed corner points, and only direction components of
					// exactly ±1 match a case. A size outside 0 to 2 leaves the character where it
					// was, though the sub character is still moved onto it.
					if (x == 0) { //1x9
						switch (Mathf.FloorToInt(y)) {
						case 1:
							character.transform.position = new Vector3 (-14, 0, 12);
							break;
						case -1:
							character.transform.position = new Vector3 (14, 0, -12);
							break;
						}
					} else if (y == 0) { //9x9
						switch (Mathf.FloorToInt(x)) {
						case 1:
							character.transform.position = new Vector3 (12, 0, 14);
							break;
						case -1:
							character.transform.position = new Vector3 (-12, 0, -14);
							break;
						}
					}
				}
				// The sub character always ends on the same spot as the character in this branch.
				subCharacter.transform.position = character.transform.position;
		}
	}

    //關閉教學視窗
    public void ResumeFromTutoril()
    {
        // Starts FadeTutorilDatk, which restores the time scale and fades the cover out.
        StartCoroutine("FadeTutorilDatk");
    }

    /// <summary>
    /// The panel text is hidden while the cover fades to 50% black over 0.5 s. Only then does the
    /// language panel appear and the game pause with timeScale 0.
    /// </summary>
    IEnumerator ShowTutorilDark()
    {
        tutorilsum_c.SetActive(false);
        tutorilsum_e.SetActive(false);
        tutorilpage.SetActive(true);
        tutorildark.color = Color.clear;
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            tutorildark.color = Color.Lerp(tutorildark.color, new Color(0f, 0f, 0f, 0.5f), (Time.time - startTime) / 0.5f);
            yield return null;
        }
        switch (setting.selectedLanguage)
        {
        case 1:
            tutorilsum_c.SetActive(true);
            break;
        case 2:
            tutorilsum_e.SetActive(true);
            break;
        }
        // Time.time is scaled, so it stops advancing once timeScale is 0. That is why the fade
        // above must finish before this line.
        Time.timeScale = 0f;
    }

    IEnumerator FadeTutorilDatk()
    {
        tutorilsum_c.SetActive(false);
        tutorilsum_e.SetActive(false);
        // timeScale is restored before the fade loop, because Time.time does not advance while it
        // is 0 and the loop would never end.
        Time.timeScale = 1f;
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            tutorildark.color = Color.Lerp(tutorildark.color, Color.clear, (Time.time - startTime) / 0.5f);
            yield return null;
        }
        tutorilpage.SetActive(false);
    }
	
	//第一關劇情特殊處理
    public void FirstRoomEyecatch(int n)
    {
        // Stages one beat of the first-room scene for step n, from 1 to 12. Steps 2, 4, 5 and 12
        // return control to the player, and the others play animations that reopen the dialogue
        // when they finish.
        switch (n)
        {
        case 1:
            StartCoroutine(ShowFirstEnemy());
            break;
        case 2:
            dummyCharacter.GetComponent<DummyController>().selfShadow.SetActive(true);
            atkArrow.SetActive(true);
            subCharacter.transform.position = new Vector3(3f, 0f, 3.6f);
            dummyCharacter.SetActive(false);
            subCharacter.SetActive(true);
            // The dummy enemies from ShowFirstEnemy are replaced by real Enemy1 copies at the same
            // two positions.
            Destroy(temp1);
            Destroy(temp2);
            Instantiate(Enemy1, new Vector3(2.2f, 0, 1.2f), Quaternion.Euler(0, 0, 0));
            Instantiate(Enemy1, new Vector3(1.2f, 0, 2.2f), Quaternion.Euler(0, 0, 0));
            uiCanvas.SetActive(true);
            scenarioCanvas.SetActive(false);
            character.GetComponent<CharaController>().ShowCharacter();
            // When the Herl sprite is active, child 4 of both tutorial panels is shown in place of
            // child 3.
            if (character.GetComponent<CharaController>().herlSprite.activeSelf)
            {
                tutorilsum_c.transform.GetChild(4).gameObject.SetActive(true);
                tutorilsum_e.transform.GetChild(4).gameObject.SetActive(true);
                tutorilsum_c.transform.GetChild(3).gameObject.SetActive(false);
                tutorilsum_e.transform.GetChild(3).gameObject.SetActive(false);
            }
            StartCoroutine(ShowTutorilDark());
            break;
        case 3:
            StartCoroutine("LookAtCandlestick");
            break;
        case 4:
            Destroy(tempstick);
            uiCanvas.SetActive(true);
            scenarioCanvas.SetActive(false);
            break;
        case 5:
            uiCanvas.SetActive(true);
            scenarioCanvas.SetActive(false);
            break;
        case 6:
            character.GetComponent<CharaController>().ShowEmotion(1);
            dummyCharacter.GetComponent<DummyController>().ShowEmotion(1);
            break;
        case 7:
            StartCoroutine("ShowNecro");
            break;
        case 8:
            if (dummyCharacter.GetComponent<DummyController>().dummyLufa.activeSelf)
            {
                dummyCharacter.GetComponent<DummyController>().ShowEmotion(2);
            }
            else
            {
                character.GetComponent<CharaController>().ShowEmotion(2);
            }
            break;
        case 9:
            StartCoroutine("SummonPillar");
            break;
        case 10:
            scenarioCanvas.SetActive(false);
            StartCoroutine("GainMight");
            break;
        case 11:
            dialogTyper.talkNec.SetActive(false);
            necro.GetComponent<NecroController>().MoveTo(new Vector3(-4, 0, 0), 1, true);
            dummyCharacter.GetComponent<DummyController>().Facing(1);
            StartCoroutine("NecroFadeOut");
            break;
        case 12:
            scenarioCanvas.SetActive(false);
            CompleteMap();
            break;
        }
    }

	IEnumerator ShowFirstEnemy()
	{
		// Over 0.5 s tempdark fades out while dark and both sides fade in to 200/255, about 78%
		// opacity. The next button stays hidden until the dummies and emotion icons have appeared,
		// so the dialogue cannot advance during the animation.
		dark.gameObject.SetActive(true);
		dark.color = Color.clear;
		side1.color = Color.clear;
		side2.color = Color.clear;
		dialogTyper.nextBtn.SetActive(false);
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f)
		{
			tempdark.color = Color.Lerp(tempdark.color, Color.clear, (Time.time - startTime)/0.5f);
            dark.color = Color.Lerp(dark.color, new Color(0, 0, 0, 200f/255f), (Time.time - startTime)/0.5f);
            side1.color = Color.Lerp(side1.color, new Color(0, 0, 0, 200f/255f), (Time.time - startTime)/0.5f);
            side2.color = Color.Lerp(side2.color, new Color(0, 0, 0, 200f/255f), (Time.time - startTime)/0.5f);
            yield return null;
		}
		temp1 = (GameObject)Instantiate(dummyEnemy, new Vector3(2.2f, 0, 1.2f), Quaternion.Euler(0, 45, 0));
		temp2 = (GameObject)Instantiate(dummyEnemy, new Vector3(1.2f, 0, 2.2f), Quaternion.Euler(0, 45, 0));
		StartCoroutine(DummyFadeIn(temp1.GetComponent<SpriteRenderer>()));
		StartCoroutine(DummyFadeIn(temp2.GetComponent<SpriteRenderer>()));
		yield return new WaitForSeconds(0.5f);
		character.GetComponent<CharaController>().ShowEmotion(0);
		dummyCharacter.GetComponent<DummyController>().ShowEmotion(0);
		yield return new WaitForSeconds(1f);
		dialogTyper.nextBtn.SetActive (true);
	}

	/// <summary>
	/// Lerps from clear to the sprite's own color over 0.3 s. The final assignment sets the exact
	/// original color, because the last frame's t is usually below 1.
	/// </summary>
	IEnumerator DummyFadeIn(SpriteRenderer sprite)
	{
		Color tempcolor = sprite.color;
		sprite.color = Color.clear;
		float startTime = Time.time;
		while (Time.time < startTime + 0.3f)
		{
			sprite.color = Color.Lerp(Color.clear, tempcolor, (Time.time - startTime)/0.3f);
			yield return null;
		}
		sprite.color = tempcolor;
	}

	/// <summary>
	/// Each pillar's GetMight is triggered, and after 3 s both characters play their level-up
	/// effect before the dialogue resumes.
	/// </summary>
	IEnumerator GainMight()
	{
		foreach (FirstMapPillar obj in FindObjectsOfType<FirstMapPillar>())
		{
			obj.GetMight();
		}
		yield return new WaitForSeconds (3f);
        SoundManager.instance.PlaySingleSFX(character.GetComponent<CharaController>().levelSound);
		character.GetComponent <CharaController>().levelupEffect.Play();
		dummyCharacter.GetComponent <DummyController>().levelupEffect.Play();
		yield return new WaitForSeconds (0.5f);
		scenarioCanvas.SetActive(true);
		dialogTyper.Talking ();
	}

	/// <summary>
	/// Holds the next button back for 2 s while Necro moves off.
	/// </summary>
	IEnumerator NecroFadeOut()
	{
		dialogTyper.nextBtn.SetActive(false);
		yield return new WaitForSeconds(2);
		dialogTyper.nextBtn.SetActive(true);
	}

	//開始第一個地圖劇情
	void DoScenarioFirstRoom()
	{
		atkArrow.SetActive(false);
		// isFirstMap changes what DestoryTomb and Enlight do for the rest of this room.
		isFirstMap = true;
		barrierSum.SetActive(true);
		dummyCharacter.SetActive(true);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		scenarioCanvas.SetActive(false);
		character.transform.position = new Vector3(3.6f,0f,3f);
        dummyCharacter.transform.position = new Vector3(3f, 0, 3.6f);
		character.GetComponent<CharaController>().FirstRoomSituation();
		dummyCharacter.GetComponent<DummyController>().FirstRoomSituation();
		//讀取對話
		switch(setting.selectedLanguage)
		{
		
		// Only languages 1 and 2 load a dialogue for the first room.
		case 1:
			dialogTyper.LoadDialog("FirstRoomDialog_chinese");
			break;
		case 2:
			dialogTyper.LoadDialog("FirstRoomDialog_english");
			break;
		}
		StartCoroutine("StartingScenario");
	}
	
	/// <summary>
	/// Both characters play their starting animation 1 s in, and the dialogue starts 2 s after
	/// that.
	/// </summary>
	IEnumerator StartingScenario()
	{
		yield return new WaitForSeconds(1);
		character.GetComponent<CharaController> ().StartingAnim ();
		dummyCharacter.GetComponent<DummyController> ().StartingAnim ();
		yield return new WaitForSeconds(1.5f);
		scenarioCanvas.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking();
	}

	//顯示燭台準備
	public void FirstRoomShowCandleStick()
	{
		// Called from outside to resume the dialogue; the UI is hidden and attacks stop first.
		StartCoroutine ("ReadyShowCandlestick");
	}

	IEnumerator ReadyShowCandlestick()
	{
		yield return new WaitForSeconds(1);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		scenarioCanvas.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking ();
	}

	//生假燭台
	IEnumerator LookAtCandlestick()
	{
		// The next button is hidden during the pan. The dummy candlestick is placed at (2, 0, 2),
		// MapCreator adds the room's real candlestick, and the camera returns to the character.
		dialogTyper.nextBtn.SetActive (false);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(2f, 0f, 2f), 0.5f));
		yield return new WaitForSeconds(0.5f);
		tempstick = (GameObject)Instantiate (dummyCandlestick,new Vector3(2f, 0, 2f), Quaternion.Euler(0,45,0));
		yield return new WaitForSeconds(0.5f);
		GetComponent<MapCreator>().CreateFirtRoomCandlestick();
		StartCoroutine(LookingAt(character.transform.position, 0.5f));
		yield return new WaitForSeconds(0.5f);
		dialogTyper.nextBtn.SetActive (true);
	}
    
	//鏡頭移動
	IEnumerator LookingAt(Vector3 target, float overTime)
	{
		// SmoothCamera.isFixed is set to false during the pan and set back to true at the end. The
		// camera keeps its height and sits 13.5 units back in x and z; target (2, 0, 2) gives
		// (-11.5, y, -11.5).
		mainCamera.GetComponent<SmoothCamera>().isFixed = false;
		Vector3 realTarget = new Vector3(target.x-13.5f, mainCamera.transform.position.y, target.z-13.5f);
		float startTime = Time.time;
		while (Time.time < startTime + overTime)
		{
			// Callers wait at least overTime before starting another pan, because two pans running
			// together would both write the camera position.
			mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, realTarget, (Time.time - startTime)/overTime);
			yield return null;
		}
		// Snaps to the exact target, since the lerp ratio rarely reaches 1 in the last frame.
		mainCamera.transform.position = realTarget;
		mainCamera.GetComponent<SmoothCamera>().isFixed = true;
	}
	
	//召喚所有支柱
	IEnumerator SummonPillar()
	{
		scenarioCanvas.SetActive(false);
		// Necro walks to the middle for 5 s, the pillars rise during its particle effect, and the
		// dialogue resumes after it turns back.
		necro.GetComponent <NecroController> ().MoveTo (new Vector3 (0.5f, 0f, 0.5f),3,false);
		yield return new WaitForSeconds (5);
		dummyCharacter.GetComponent<DummyController>().Facing(3);
		necro.GetComponent<NecroController> ().Facing (1);
		yield return new WaitForSeconds(0.5f);
		necro.transform.GetChild(2).GetComponent<ParticleSystem>().Play();
		SummonAllPillar ();
		yield return new WaitForSeconds (2);
		character.GetComponent<CharaController>().ShowEmotion(0);
		dummyCharacter.GetComponent<DummyController>().ShowEmotion(0);
		yield return new WaitForSeconds(3);
		necro.transform.GetChild(2).GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f);
		necro.GetComponent<NecroController> ().Facing (3);
		yield return new WaitForSeconds(0.5f);
		scenarioCanvas.SetActive(true);
		dialogTyper.Talking ();
	}
	
	//召喚所有支柱
	void SummonAllPillar()
	{
		// Affects only active FirstMapPillar objects.
		foreach (FirstMapPillar obj in FindObjectsOfType<FirstMapPillar>())
		{
			obj.SummonPillar();
		}
	}
	
	//墓碑刪除 + 判斷完成與否
	public void DestoryTomb()
	{
        // Challenge mode ignores tomb destruction. Otherwise the count and label drop by one, for
        // example from "x2" to "x1".
        if(!isChallenge){
        tombCount--;
		tombText.text = "x" + tombCount.ToString();
        // An ordinary room only completes at zero tombs once it is lit. If the last tomb falls
        // before lighting, Enlight completes the room later. The first room ends at zero
        // regardless of lighting and starts the Necro scene instead.
        if (tombCount == 0 && enlighted && !isFirstMap)
        {
			CompleteMap();
		} else if (tombCount == 0 && isFirstMap) {
			mapCompleted = true;
			DestroyAllEnemy();
			StartCoroutine("ReadyShowNecromacer");
		}
        }
	}

	//殺墓碑前劇情
	IEnumerator ShowNecro()
	{
		// The camera pans to Necro's entry point, Necro appears there, and the camera returns to
		// the centre as Necro walks in.
		StartCoroutine(LookingAt(new Vector3(-3f, 0f, -1f),0.5f));
		yield return new WaitForSeconds(0.5f);
		dummyCharacter.GetComponent<DummyController>().Facing(1);
		necro.SetActive (true);
		necro.transform.position = new Vector3 (-3, 0, -1);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(0, 0, 0), 0.5f));
		necro.GetComponent<NecroController> ().MoveTo (new Vector3 (-2, 0, -0.5f), 3, false);
	}

	//殺墓碑後劇情
	IEnumerator ReadyShowNecromacer()
	{
		// Runs after the last first-room tomb falls. The screen is covered, the music stops,
		// control is removed, the actors are placed, and the dialogue resumes.
		yield return new WaitForSeconds(0.5f);
		darkPanel.SetActive(true);
		yield return new WaitForSeconds(1f);
		SoundManager.instance.musicSource.Stop();
		atkArrow.SetActive(false);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		scenarioCanvas.SetActive(true);
		character.transform.position = new Vector3(2, 0, 1);
		character.GetComponent<CharaController>().ChangeDirection(1);
		subCharacter.SetActive(false);
		dummyCharacter.SetActive(true);
		dummyCharacter.transform.position = new Vector3(1, 0, 2);
		dummyCharacter.GetComponent<DummyController>().Facing(3);
		yield return new WaitForSeconds(0.5f);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking ();
	}

	//淡出遮罩
	IEnumerator FadeDark()
	{
		// Fades the full dark cover out over 2 s, then disables it so it no longer blocks
		// anything.
		float startTime = Time.time;
		while (Time.time < startTime + 2)
		{
			dark.color = Color.Lerp(dark.color, Color.clear, (Time.time - startTime)/2);
            side1.color = Color.Lerp(dark.color, Color.clear, (Time.time - startTime) / 2);
            side2.color = Color.Lerp(dark.color, Color.clear, (Time.time - startTime) / 2);
			yield return null;
		}
		dark.gameObject.SetActive (false);
	}

	//聖物按鈕按下後
	public void Enlight()
	{
		// Lights the candlestick, fades the darkness, hides the button and enrages all enemies. If
		// an ordinary room has no tombs left it completes at once. Otherwise the light music
		// starts after 3 s, and the first room first pans over its tombstones.
		SoundManager.instance.MusicFadeOut ();
		charaEyesightObj.SetActive(false);
		mapcreator.GetCandleStick().GetComponent<CandlestickController>().EnlightCandlestick();
		StartCoroutine("FadeDark");
		enlighted = true;
		enlightBtn.SetActive(false);
		EnrageAllEnemy();
		if (!isFirstMap && tombCount == 0) {
			CompleteMap ();
		} else if (isFirstMap) {
			StartCoroutine ("LookAtTStones");
			Invoke ("StartLightBgm", 3);
		} else {
			Invoke ("StartLightBgm", 3);
		}
	}
    
	//開始light放音樂
	void StartLightBgm()
	{
		SoundManager.instance.PlaySingleMusic (lightBgm, true, true);
	}

	//激怒所有敵人
	void EnrageAllEnemy()
	{
		// Every active enemy becomes enraged at the moment the room is lit.
		foreach (EnemyData obj in FindObjectsOfType<EnemyData>())
		{
			obj.Enrage();
		}
	}

	//鏡頭巡視墓碑
	IEnumerator LookAtTStones()
	{
		// Removes the first-room barriers, then pans 0.5 s to each of four points 10 units out
		// before returning to the character. Each wait matches the pan time.
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		barrierSum.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(10f, 0f, 0f), 0.5f));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(0f, 0f, -10f), 0.5f));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(-10f, 0f, 0f), 0.5f));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(new Vector3(0f, 0f, 10f), 0.5f));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(LookingAt(character.transform.position, 0.5f));
		yield return new WaitForSeconds(0.5f);
		scenarioCanvas.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		dialogTyper.Talking();
		yield return new WaitForSeconds(0.5f);
	}

	//完成Boss地圖
	public void DoCompleteBossMap()
	{
		// Started by name, so it runs as the CompleteBossMap coroutine.
		StartCoroutine ("CompleteBossMap");
	}

	IEnumerator CompleteBossMap()
	{
		// Clears enemies and plays the boss death sound. Behind the cover the character is
		// centred, and the seal child matching REnemys.Type is shown. The boss kill is recorded
		// only after the 5-second reveal.
		DestroyAllEnemy ();
		SoundManager.instance.musicSource.Stop ();
		SoundManager.instance.PlaySingleUISFX (bossdieSound);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		yield return new WaitForSeconds(1f);
		darkPanel.SetActive(true);
		yield return new WaitForSeconds(1f);
		character.transform.position = new Vector3(0f,0f,0f);
		character.GetComponent<CharaController>().charaAnim.SetFloat("Dir", 1);
		darkPanel.GetComponent<Animator>().SetBool("ready",true);
		SoundManager.instance.PlaySingleUISFX (startgetmightSound);
		yield return new WaitForSeconds (1);
		getsealEffect.transform.Find ("SealSum").GetChild (mapData.GetComponent<MapList> ().GetCurrentRoom ().REnemys.Type).gameObject.SetActive (true);
		getsealEffect.SetActive (true);
		yield return new WaitForSeconds(3f);
		SoundManager.instance.PlaySingleUISFX (getmightSound);
		yield return new WaitForSeconds (1);
		mapData.KillBoss (mapData.GetComponent<MapList> ().GetCurrentRoom ().REnemys.Type);
		CompleteMap ();
	}

	//完成地圖
	void CompleteMap()
	{
		// Ends a room: stops the music, enables the map button, records completion, clears enemies
		// and refreshes the room loader. Boss rooms also drop their barriers.
		SoundManager.instance.musicSource.Stop ();
		mapBtn.interactable = true;
		mapCompleted = true;
		data.MapComplete ();
		// The immortality from the mission is ended, and any enemies left are removed.
		character.GetComponent<CharaController> ().EndMissionImmortal ();
		DestroyAllEnemy();
		maproomloader.RefreshAllInfo ();
		if(mapData.GetCurrentRoom().MapID == 1){
			bossmapBarrierSum.SetActive(false);
		}
		// When completedMap equals stepNumber the mission is over, and a surviving character gets
		// the score page. Otherwise the gates open and the room-complete logo shows.
		if (data.completedMap == data.stepNumber) {
			if(!character.GetComponent<CharaController>().isDead)
			{
				StartCoroutine("ShowScorePage");
			}
		} else {
			SoundManager.instance.PlaySingleUISFX (clearroomSound);
			OpenAllGate();
			uiCanvas.SetActive(true);
			roomcompleteLogo.SetActive(true);
		}
	}
	
	IEnumerator ShowScorePage()
	{
		// Waits 1 s, hides the UI and stops attacks, then shows the score page 2 s later and
		// reports MissionComplete.
		yield return new WaitForSeconds(1f);
		uiCanvas.SetActive(false);
		character.GetComponent<CharaController>().StopAttack();
		yield return new WaitForSeconds(2f);
		scorePage.SetActive(true);
		data.MissionComplete ();
	}
    
	public void EndMission()
	{
		// The scenario parameters are reset before scene 2 loads.
		scorePage.SetActive(false);
		data.ResetParameter();
		SplashSceen.instance.LoadScene (2);
	}
	
	//殺掉所有敵人
	public void KillAll()
	{
		foreach (EnemyData obj in FindObjectsOfType<EnemyData>())
		{
			// Damage of maxHealth + 1 exceeds the health of any enemy whose health is at most its
			// maximum. Example: with maxHealth 50 the hit is 51.
			obj.gotDamage(obj.maxHealth+1);
		}
	}
	
	//鏡頭晃動
	public void ShakeCamera()
	{
		StartCoroutine(Shake(.1f));
	}
	/// <summary>
	/// Damper stays at 1 for the first 75% of the time, then falls linearly to 0. At 90%, 4 × 0.9 −
	/// 3 = 0.6, so damper is 0.4 and offsets are at most ±0.02. The camera's local position is then
	/// set back to the fixed point (13.5, 11, −13.5).
	/// </summary>
	IEnumerator Shake(float duration)
	{
		float elapsed = 0.0f;
		Vector3 originpos = new Vector3(13.5f, 11f, -13.5f);
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;          
			float percent = elapsed / duration;         
			float damper = 1.0f - Mathf.Clamp(4.0f * percent - 3.0f, 0.0f, 1.0f);
			float x = Random.Range(-0.05f, 0.05f);
			float y = Random.Range(-0.05f, 0.05f);
			float z = Random.Range(-0.05f, 0.05f);
			x *= damper;
			y *= damper;
			z *= damper;
			mainCamera.transform.localPosition = new Vector3(originpos.x+x, originpos.y+y, originpos.z+z);
			yield return null;
		}
		mainCamera.transform.localPosition = originpos;
	}
	
	//加入事件觸發
	void AddEventTrigger(GameObject obj, UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
	{
		// The obj must already carry an EventTrigger. The listener discards the event data and
		// just calls action, and each call adds another entry instead of replacing one.
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		trigger.AddListener((eventData) => action());
		EventTrigger.Entry entry = new EventTrigger.Entry { callback = trigger,eventID = triggerType};
		obj.GetComponent<EventTrigger>().triggers.Add(entry);
	}
}
