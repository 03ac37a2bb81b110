// The host's part of scene 3, the dungeon room: builds the objects the scene holds and registers the
// prefabs it loads (scenes and prefabs are not written).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene3
{
	// What the fight and boss parts hang their objects on (set by Build and RegisterPrefabs).
	public static ScenarioDirector Director;
	public static MapCreator Creator;
	public static CharaController Chara;
	public static UIManager2 UI;
	public static GameObject MainUI, EffectCanvas;
	public static GameObject Candlestick, Tombstone, Barrier, ArrowTrapPrefab, FireTrapPrefab, IceTrapPrefab;

	public static void Build()
	{
		BuildCharacter();
		BuildCamera();
		BuildUI();
		BuildDirector();
		BuildFight();
		BuildBosses();
		// The hero is turned as the scene holds it, so that Aim's way (AttackDetection) meets the walk's
		// (CharaController.ReceiveDir); its parts, made unturned, turn with it.
		Chara.transform.rotation = Quaternion.Euler(0, 90, 0);
	}

	public static void RegisterPrefabs()
	{
		for (int n = 1; n <= 5; n++) Host.RegisterPrefab("Prefeb/Object/Enemy" + n, Enemy(n));
		Host.RegisterPrefab("Prefeb/Object/Necro", Necro());
		Host.RegisterPrefab("Prefeb/UI/ScenarioCanvas", ScenarioCanvas());
		RoomPrefabs();
		RegisterFightPrefabs();
		RegisterBossPrefabs();
	}

	// The fighting parts (Scene3Fight.cs) and the bosses, mission end and final trial (Scene3Bosses.cs).
	static partial void BuildFight();
	static partial void RegisterFightPrefabs();
	static partial void BuildBosses();
	static partial void RegisterBossPrefabs();

	// The hero: CharaController and its managers on "Character", the two heroes' sprites with their
	// attack controllers, the companion, and the stand-in hero of the story scenes.
	static void BuildCharacter()
	{
		GameObject go = new GameObject("Character");
		go.tag = "Player";
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<CapsuleCollider>().radius = 0.3f;
		Chara = go.AddComponent<CharaController>();
		Chara.maxSpd = 1.5f;
		Chara.maxHealth = 400;
		Chara.maxEnergy = 150;
		Chara.damage = 100;
		Chara.aoeDamage = 100;
		Chara.basichealRatio = 0.05f;
		Chara.lufaSprite = Sprite(go, "LufaSprite");
		Chara.herlSprite = Sprite(go, "HerlSprite");
		LufaAttackController lufa = Chara.lufaSprite.AddComponent<LufaAttackController>();
		lufa.chara = Chara;
		HerlAttackController herl = Chara.herlSprite.AddComponent<HerlAttackController>();
		herl.chara = Chara;
		Chara.startAnim = Scene1.Child(go, "StartAnim").AddComponent<Animator>();
		Chara.startLufa = Scene1.Child(Chara.startAnim.gameObject, "StartLufa");
		Chara.startHerl = Scene1.Child(Chara.startAnim.gameObject, "StartHerl");
		Chara.spritedeadSum = Scene1.Child(go, "DeadSum");
		Scene1.Hidden(Chara.spritedeadSum, "DeadLufa");
		Scene1.Hidden(Chara.spritedeadSum, "DeadHerl");
		Chara.spritedeadSum.SetActive(false);
		Chara.emotionFrame = Emotion(go);
		Chara.levelupTextEffect = Scene1.Child(go, "LevelUpText");
		Chara.levelupTextEffect.AddComponent<Text>();
		Chara.levelupTextEffect.SetActive(false);
		Chara.shieldEffect = Scene1.Hidden(go, "ShieldEffect");
		Chara.justiceBuffEffect = Scene1.Hidden(go, "JusticeBuffEffect");
		GameObject eyesight = Scene1.Child(go, "Eyesight");
		Sensor(eyesight, 1f);
		eyesight.AddComponent<EyesightController>().charadata = Chara;
		Chara.buffManager = Scene1.Child(go, "Buffs").AddComponent<BuffManager>();
		Chara.buffManager.buffIcon = Scene1.Child(Chara.buffManager.gameObject, "BuffIcon");
		Chara.buffManager.buffIcon.AddComponent<BuffIcon>().manager = Chara.buffManager;
		Chara.buffManager.buffIcon.SetActive(false);
		herl.herlskill = go.AddComponent<HerlSkillManager>();
		herl.herlskill.buffManager = Chara.buffManager;
		go.AddComponent<LufaSkillManager>().buffManager = Chara.buffManager;
		go.AddComponent<SealManagment>().buffManager = Chara.buffManager;
		go.AddComponent<EnergyManager>();
		go.AddComponent<LufaEpiphany>().buffManager = Chara.buffManager;
		HerlEpiphany herlEpiphany = go.AddComponent<HerlEpiphany>();
		herlEpiphany.buffManager = Chara.buffManager;
		herlEpiphany.herlatk = herl;

		// The companion: a body that walks (CollidingSensor) and its sensor sized by the hero's sight.
		GameObject sub = new GameObject("SubCharacter");
		sub.AddComponent<Rigidbody>().useGravity = false;
		sub.AddComponent<SphereCollider>().radius = 0.3f;
		sub.AddComponent<CollidingSensor>().chara = go;
		GameObject sensor = Scene1.Child(sub, "SubSensor");
		Sensor(sensor, 1f);
		Chara.subcharacter = sensor.AddComponent<SubCharacterController>();
		Chara.subcharacter.chara = Chara;
		Chara.subcharacter.targetObj = null; // the foe it chases, none at first
		Chara.subcharacter.collidersensor = sub.GetComponent<CollidingSensor>();
		Chara.subcharacter.lufaSprite = Sprite(sub, "SubLufa");
		Chara.subcharacter.herlSprite = Sprite(sub, "SubHerl");
	}

	// A trigger sphere (scaled with its object, as the sight sensors are).
	static void Sensor(GameObject go, float radius)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = radius;
	}

	static GameObject Sprite(GameObject parent, string name)
	{
		GameObject go = Scene1.Child(parent, name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		return go;
	}

	// An emotion bubble: Emotion shows child emotionNum (0 surprise, 1 and 2 in the first room's story).
	static GameObject Emotion(GameObject parent)
	{
		GameObject go = Scene1.Child(parent, "Emotion");
		go.AddComponent<Emotion>();
		for (int i = 0; i < 3; i++) Scene1.Hidden(go, "Emotion" + i);
		go.SetActive(false);
		return go;
	}

	static void BuildCamera()
	{
		GameObject go = new GameObject("Main Camera");
		CameraObject = go;
		go.AddComponent<Camera>();
		go.transform.position = new Vector3(-13.5f, 11f, -13.5f);
		go.AddComponent<SmoothCamera>().charaTransform = Chara.transform;
	}

	// "UI" (UIManager2) holds the HUD ("MainUI": pad, bars, buttons, tomb counter) and the map panel;
	// "EffectCanvas" holds the darkness, the logos, the tutorial and the floating numbers.
	static void BuildUI()
	{
		GameObject ui = new GameObject("UI");
		RectTransform uiRect = ui.AddComponent<RectTransform>();
		UI = ui.AddComponent<UIManager2>();
		UI.UI = ui.AddComponent<Canvas>();
		MainUI = Scene1.Child(ui, "MainUI");
		UI.mainCanvas = MainUI;

		GameObject pad = Rect(MainUI, "LeftPad", 0, 0);
		LeftPad leftPad = pad.AddComponent<LeftPad>();
		leftPad.uicanvas = uiRect;
		leftPad.lPad = Rect(pad, "Pad", 200, 200).AddComponent<Image>();
		leftPad.lufabtnSum = Chara.lufaBtnSum = Scene1.Child(MainUI, "LufaBtnSum");
		leftPad.herlbtnSum = Chara.herlBtnSum = Scene1.Child(MainUI, "HerlBtnSum");
		Chara.lufaHead = Scene1.Child(MainUI, "LufaHead");
		Chara.herlHead = Scene1.Child(MainUI, "HerlHead");
		Chara.wireSum = Scene1.Child(Chara.lufaBtnSum, "WireSum");
		leftPad.wire = Chara.wireSum;
		Chara.chargeSum = Scene1.Hidden(Chara.herlBtnSum, "ChargeSum");

		Chara.healthBar = Scene1.Child(MainUI, "HealthBar").AddComponent<Slider>();
		Chara.healthText = Scene1.Child(MainUI, "HealthText").AddComponent<Text>();
		GameObject damageBar = Scene1.Child(MainUI, "DamageBar");
		damageBar.AddComponent<Slider>();
		damageBar.AddComponent<DmgSlider>().originSlider = Chara.healthBar;
		EnergyManager energy = Chara.GetComponent<EnergyManager>();
		GameObject bars = Scene1.Child(MainUI, "EnergyBar");
		energy.E1 = Scene1.Child(bars, "E1").AddComponent<Image>();
		energy.E2 = Scene1.Child(bars, "E2").AddComponent<Image>();
		energy.E3 = Scene1.Child(bars, "E3").AddComponent<Image>();
		energy.E4 = Scene1.Hidden(bars, "E4").AddComponent<Image>();
		energy.e3Frame = Scene1.Child(bars, "E3Frame");
		energy.e4Frame = Scene1.Hidden(bars, "E4Frame");
		GameObject fervor = Scene1.Child(MainUI, "Fervor");
		FervorLevel fervorLevel = fervor.AddComponent<FervorLevel>();
		fervorLevel.fvLevel = Scene1.Child(fervor, "FervorLevel").AddComponent<Text>();
		fervorLevel.fvBar = Scene1.Child(fervor, "FervorBar").AddComponent<Image>();
		Chara.GetComponent<SealManagment>().uicanvas = MainUI;
		Chara.GetComponent<LufaEpiphany>().uicanvas = MainUI;
		Chara.GetComponent<HerlEpiphany>().uicanvas = MainUI;
		Chara.GetComponent<LufaEpiphany>().buttonC = Button(Chara.lufaBtnSum, "LufaButtonC");
		Chara.GetComponent<HerlEpiphany>().buttonC = Button(Chara.herlBtnSum, "HerlButtonC");

		EffectCanvas = new GameObject("EffectCanvas");
		EffectCanvas.AddComponent<Canvas>();
		GameObject numbers = Rect(EffectCanvas, "FloatingNumbers", 0, 0);
		GameObject number = Host.Prefab("FloatNumber");
		number.AddComponent<RectTransform>();
		number.AddComponent<Text>();
		number.AddComponent<FloatingNumber>();
		number.SetActive(false);
		numbers.AddComponent<FloatingNumberManager>().floatNumber = number;
	}

	static GameObject Rect(GameObject parent, string name, float width, float height)
	{
		GameObject go = Scene1.Child(parent, name);
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		return go;
	}

	static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Scene1.Child(parent, name);
		go.AddComponent<Button>();
		go.AddComponent<EventTrigger>();
		return go;
	}

	// "ScenarioDirector" with MapCreator: the room bases (inactive until MapCreator shows one), the
	// darkness, logos, tutorial, map panel and the story's stand-ins.
	static void BuildDirector()
	{
		GameObject go = new GameObject("ScenarioDirector");
		Creator = go.AddComponent<MapCreator>();
		Director = go.AddComponent<ScenarioDirector>();
		Creator.smallMapBase = RoomBase("SmallMap", 0);
		Creator.midiumMapBase = RoomBase("MediumMap", 1);
		Creator.bigMapBase = RoomBase("BigMap", 2);
		Creator.bossMapBase = RoomBase("BossMap", 1);
		Creator.firstRoom = RoomBase("FirstRoom", 0);
		Creator.finalMap = RoomBase("FinalMap", -1);
		Creator.candlestick = Candlestick;
		Creator.tombstone = Tombstone;
		Creator.Barrier = Barrier;
		Creator.arrowTrap = ArrowTrapPrefab;
		Creator.fireTrap = FireTrapPrefab;
		Creator.iceTrap = IceTrapPrefab;
		Director.barrierSum = Scene1.Hidden(Creator.firstRoom, "FirstRoomBarriers");
		Director.bossmapBarrierSum = Scene1.Hidden(Creator.bossMapBase, "BossRoomBarriers");
		for (int i = 0; i < 5; i++)
		{
			GameObject pillar = Scene1.Child(Creator.firstRoom, "Pillar" + i);
			FirstMapPillar might = pillar.AddComponent<FirstMapPillar>();
			might.mightNum = i;
			Scene1.Hidden(pillar, "Might");
			Scene1.Hidden(pillar, "Seal");
			might.mightSprite = Scene1.Child(pillar, "MightSprite").AddComponent<SpriteRenderer>();
			pillar.transform.position = new Vector3(-4f + 2f * i, -3f, 4f);
		}

		Director.mainCamera = CameraObject.GetComponent<Camera>();
		Director.Enemy1 = Enemies[1];
		Director.dummyEnemy = DummyEnemy;
		Director.dummyCandlestick = DummyCandlestick;
		Director.character = Chara.gameObject;
		Director.subCharacter = Chara.subcharacter.collidersensor.gameObject;
		Director.dummyCharacter = DummyCharacter();
		Director.atkArrow = Scene1.Child(Chara.gameObject, "AtkArrow");
		Director.uiCanvas = MainUI;
		Director.effectCanvas = EffectCanvas;

		Director.enlightBtn = Scene1.Hidden(MainUI, "EnlightBtn"); // shown near a candlestick
		Director.enlightBtn.AddComponent<Button>();
		Director.enlightBtn.AddComponent<Text>().text = "Enlight";
		Scene1.Hidden(Director.enlightBtn, "First");
		Director.mapBtn = Scene1.Child(MainUI, "MapBtn").AddComponent<Button>();
		Director.tombCounter = Scene1.Child(MainUI, "TombCounter");
		Director.tombText = Scene1.Child(Director.tombCounter, "TombText").AddComponent<Text>();

		Director.dark = Shade("Dark", true);
		Director.side1 = Shade("Side1", true);
		Director.side2 = Shade("Side2", true);
		Director.tempdark = Shade("TempDark", false);
		Director.darkPanel = Scene1.Hidden(EffectCanvas, "DarkPanel");
		Director.darkPanel.AddComponent<Animator>();
		Director.charaEyesightObj = Scene1.Child(EffectCanvas, "EyesightMask");
		Director.startLogo = Logo("StartLogo", "START");
		Director.roomcompleteLogo = Logo("RoomCompleteLogo", "ROOM COMPLETE");

		Director.tutorilpage = Scene1.Child(EffectCanvas, "TutorialPage");
		Director.tutorildark = Scene1.Child(Director.tutorilpage, "TutorialDark").AddComponent<Image>();
		Director.tutorilsum_c = Tutorial("Tutorial_c", new[] { "移動", "攻擊", "燭台", "路法技能", "赫兒技能" });
		Director.tutorilsum_e = Tutorial("Tutorial_e", new[] { "Move", "Attack", "Candlestick", "Lufa's skills", "Herl's skills" });
		Director.tutorilpage.SetActive(false);

		Director.maproomloader = MapPanel();
	}

	// A room base with a gate on each wall. A gate stands 2.5 beyond the spot where the hero enters
	// from that side (SetStartPosition), so the hero never appears inside the passage; it is turned
	// with its wall; its door fills the wall's opening while it is shut, and a wall ends the passage.
	static GameObject RoomBase(string name, int size)
	{
		GameObject room = new GameObject(name);
		int[] dx = { 0, 1, 0, -1 };
		int[] dy = { 1, 0, -1, 0 };
		for (int d = 0; d < 4 && size >= 0; d++)
		{
			GameObject gate = Scene1.Child(room, "Gate" + "NESW"[d]);
			OpenGate open = gate.AddComponent<OpenGate>();
			open.dirx = dx[d];
			open.diry = dy[d];
			open.door = Solid(Scene1.Child(gate, "Door"), new Vector3(2, 4, 3));
			Solid(Scene1.Child(gate, "End"), new Vector3(1, 4, 3)).transform.localPosition = new Vector3(1.5f, 0, 0);
			open.passage = Scene1.Child(gate, "Passage");
			BoxCollider trigger = open.passage.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3(2, 2, 2);
			open.passage.AddComponent<ChangeMap>();
			open.passage.SetActive(false);
			gate.transform.position = Spawn(size, -dx[d], -dy[d]) + 2.5f * new Vector3(dy[d], 0, -dx[d]);
			gate.transform.rotation = Quaternion.Euler(0, 90 * d, 0);
		}
		Walls(room, size);
		room.SetActive(false);
		return room;
	}

	// The walls ("Building", solid), the same on each side turned 90° about y: 2 thick and 4 high on the
	// gates' line, so the inner face stands 1.5 beyond Spawn() and the opening (3 wide, about the gate)
	// is as deep as the passage. MapCreator's spots lie within 11 of the middle in a small room (the
	// first room's barriers reach 13), 13 in a medium one, and the final trial's within 4 (size -1: no
	// gates, inner face 9.5). The big room's gates are 12 off the middle of its sides (Spawn()); its
	// spots lie within 13 but for the arms in the middle of each side, out to 19 and 3 to either side:
	// the arms are 9 wide and 5 deep.
	static void Walls(GameObject room, int size)
	{
		float line = size < 2 ? 14.5f + 4 * size : 16.5f, gate = size < 2 ? 0 : -12;
		float[] edges = size == 2 ? new[] { -line - 1, gate - 1.5f, gate + 1.5f, -4.5f, 4.5f, line + 1 }
			: size >= 0 ? new[] { -line - 1, -1.5f, 1.5f, line + 1 } : new[] { -line - 1, line + 1 };
		for (int d = 0; d < 4; d++)
		{
			Quaternion turn = Quaternion.Euler(0, 90 * d, 0);
			for (int i = 0; i < edges.Length; i += 2)
				Wall(room, turn, new Vector3(line, 0, (edges[i] + edges[i + 1]) / 2), new Vector3(2, 4, edges[i + 1] - edges[i]));
			if (size < 2) continue;
			Wall(room, turn, new Vector3(line + 5, 0, 0), new Vector3(2, 4, 9));
			Wall(room, turn, new Vector3(line + 3.5f, 0, 5.5f), new Vector3(5, 4, 2));
			Wall(room, turn, new Vector3(line + 3.5f, 0, -5.5f), new Vector3(5, 4, 2));
		}
	}

	static void Wall(GameObject room, Quaternion turn, Vector3 at, Vector3 size)
	{
		GameObject wall = Solid(Scene1.Child(room, "Wall"), size);
		wall.transform.position = turn * at;
		wall.transform.rotation = turn;
	}

	static GameObject Solid(GameObject go, Vector3 size)
	{
		go.tag = "Building";
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	// Where ScenarioDirector.SetStartPosition puts the hero who entered a room of this size going (x, y).
	static Vector3 Spawn(int size, int x, int y)
	{
		if (size < 2) return new Vector3(-(12 + 4 * size) * y, 0, (12 + 4 * size) * x);
		if (x == 0) return y == 1 ? new Vector3(-14, 0, 12) : new Vector3(14, 0, -12);
		return x == 1 ? new Vector3(12, 0, 14) : new Vector3(-12, 0, -14);
	}

	static Image Shade(string name, bool active)
	{
		GameObject go = Scene1.Child(EffectCanvas, name);
		Image image = go.AddComponent<Image>();
		image.color = new Color(0, 0, 0, 200f / 255f);
		go.SetActive(active);
		return image;
	}

	static GameObject Logo(string name, string text)
	{
		GameObject go = Scene1.Child(EffectCanvas, name);
		go.AddComponent<Text>().text = text;
		go.AddComponent<LogoSoundEffect>();
		Scene1.OnShow(go, "Logo", 2.5f).At(0.1f, "PlaySound").At(2.5f, "CloseSelf");
		go.SetActive(false);
		return go;
	}

	static GameObject Tutorial(string name, string[] pages)
	{
		GameObject go = Scene1.Child(Director.tutorilpage, name);
		for (int i = 0; i < pages.Length; i++) Scene1.Child(go, name + "Page" + i).AddComponent<Text>().text = pages[i];
		go.SetActive(false);
		return go;
	}

	// The other hero standing beside the hero in the story scenes.
	static GameObject DummyCharacter()
	{
		GameObject go = new GameObject("DummyCharacter");
		go.AddComponent<Rigidbody>().useGravity = false;
		DummyController dummy = go.AddComponent<DummyController>();
		dummy.dummyLufa = Sprite(go, "DummyLufa");
		dummy.dummyHerl = Sprite(go, "DummyHerl");
		dummy.startAnim = Scene1.Child(go, "StartAnim").AddComponent<Animator>();
		dummy.startLufa = Scene1.Child(dummy.startAnim.gameObject, "StartLufa");
		dummy.startHerl = Scene1.Child(dummy.startAnim.gameObject, "StartHerl");
		dummy.emotionFrame = Emotion(go);
		go.SetActive(false);
		return go;
	}

	// The map panel: its MapRoomLoader makes a cell from the template for each room, named Room<x>_<y>;
	// its "Hide" ends in SelfDestroy's CloseSelf.
	static MapRoomLoader MapPanel()
	{
		GameObject panel = Rect(UI.gameObject, "MapPanel", 900, 600);
		Host.Clip(panel.AddComponent<Animator>(), "Hide", null, 0.3f).At(0.3f, "CloseSelf");
		panel.AddComponent<SelfDestroy>();
		UI.mapPanel = panel;
		UI.mapsizetext = Scene1.Child(panel, "SizeText").AddComponent<Text>();
		GameObject sum = Rect(panel, "MapSum", 0, 0);
		MapRoomLoader loader = sum.AddComponent<MapRoomLoader>();
		GameObject info = Rect(panel, "RoomInfoMark", 0, 0);
		GameObject room = Rect(panel, "Room", 50, 50);
		room.AddComponent<Image>();
		room.AddComponent<Button>();
		Scene1.Hidden(room, "HomeMark");
		MapRoomInfo cell = room.AddComponent<MapRoomInfo>();
		cell.mapSum = sum;
		cell.mapinfoSize = Scene1.Child(info, "RoomSize").AddComponent<Text>();
		cell.e1 = Rect(info, "E1", 20, 20).GetComponent<RectTransform>();
		cell.e2 = Rect(info, "E2", 20, 20).GetComponent<RectTransform>();
		cell.er = Rect(info, "ER", 20, 20).GetComponent<RectTransform>();
		cell.roomInfoMark = info;
		cell.teleportMark = Rect(panel, "TeleportMark", 0, 0);
		UI.movetext = Scene1.Child(cell.teleportMark, "MoveText").AddComponent<Text>(); // MOVE: "MapSum Move"
		cell.playerMark = Rect(panel, "PlayerMark", 0, 0);
		info.SetActive(false);
		cell.teleportMark.SetActive(false);
		room.SetActive(false);
		room.AddComponent<Scene2.RoomName>();
		loader.room = room;
		GameObject mark = Rect(panel, "BossMark", 0, 0);
		mark.AddComponent<BossMapMark>().mapSum = sum;
		mark.SetActive(false);
		loader.bossMark = mark;
		return loader;
	}

	// Prefabs the room is made of (assets: placed by MapCreator and the director).
	static void RoomPrefabs()
	{
		Candlestick = Host.Prefab("Candlestick");
		Sensor(Candlestick, 2f);
		CandlestickController stick = Candlestick.AddComponent<CandlestickController>();
		stick.lightEffect = Scene1.Child(Candlestick, "LightEffect").AddComponent<ParticleSystem>();
		stick.lightEffect2 = Scene1.Hidden(Candlestick, "LightEffect2");
		DummyCandlestick = Host.Prefab("DummyCandlestick");
		DummyCandlestick.AddComponent<SpriteRenderer>();
		DummyEnemy = Host.Prefab("DummyEnemy");
		DummyEnemy.AddComponent<SpriteRenderer>();
		Barrier = Solid(Host.Prefab("Barrier"), new Vector3(1, 2, 6));
		ArrowTrapPrefab = TrapPrefab("ArrowTrap");
		ArrowTrap trap = ArrowTrapPrefab.AddComponent<ArrowTrap>();
		trap.sprite = ArrowTrapPrefab.GetComponentInChildren<SpriteRenderer>();
		FireTrapPrefab = TrapPrefab("FireTrap");
		FireTrapPrefab.AddComponent<FireTrap>().sprite = FireTrapPrefab.GetComponentInChildren<SpriteRenderer>();
		IceTrapPrefab = TrapPrefab("IceTrap");
		IceTrapPrefab.AddComponent<IceTrap>().sprite = IceTrapPrefab.GetComponentInChildren<SpriteRenderer>();

		// A tombstone is an enemy of type 6 that holds a pool of foes; its SummonSensor lets them out
		// while the hero is near.
		Tombstone = Body("Tombstone", 6, 0.6f);
		Tombstone.GetComponent<Rigidbody>().isKinematic = true;
		TombstoneController tomb = Tombstone.AddComponent<TombstoneController>();
		tomb.cristalSpriteRenderer = Scene1.Child(Tombstone, "Crystal").AddComponent<SpriteRenderer>();
		tomb.castingEffect = Scene1.Hidden(Tombstone, "CastingEffect");
		tomb.summonsensor = Scene1.Child(Tombstone, "SummonSensor");
		Sensor(tomb.summonsensor, 4f);
		tomb.summonsensor.AddComponent<SummonSensor>().tombstone = tomb;
	}

	static GameObject TrapPrefab(string name)
	{
		GameObject go = Host.Prefab(name);
		BoxCollider step = go.AddComponent<BoxCollider>();
		step.isTrigger = true;
		step.size = new Vector3(1, 1, 1);
		Scene1.Child(go, "Sprite").AddComponent<SpriteRenderer>();
		return go;
	}

	// An enemy's body: tag Enemy, EnemyData of the type with its sound player, sprite, shadow and
	// health bar, and the notice radius ("Sensor", EnemyData.eyesightObj, scaled by its sight).
	static GameObject Body(string name, int type, float radius)
	{
		GameObject go = Host.Prefab(name);
		go.tag = "Enemy";
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<SphereCollider>().radius = radius;
		EnemyData data = go.AddComponent<EnemyData>();
		data.enemyType = type;
		data.objSound = go.AddComponent<ObjectSound>();
		data.spriteRenderer = Sprite(go, "Sprite").GetComponent<SpriteRenderer>();
		data.spriteRenderer.gameObject.AddComponent<HitEffect>().originsprite = data.spriteRenderer;
		data.shadow = Scene1.Child(go, "Shadow").AddComponent<SpriteRenderer>();
		data.eyesightObj = Scene1.Child(go, "Sensor");
		Sensor(data.eyesightObj, 1f);
		data.hudCanvas = Scene1.Child(go, "HUD");
		data.healthbarBG = Rect(data.hudCanvas, "HealthBG", 50, 6).AddComponent<Image>();
		data.healthbarFill = Rect(data.healthbarBG.gameObject, "HealthFill", 50, 6).AddComponent<Image>();
		data.buffNotice = Scene1.Hidden(data.hudCanvas, "BuffNotice").AddComponent<Text>();
		data.buffNotice.gameObject.AddComponent<Animator>();
		data.buffSum = Scene1.Child(go, "BuffSum");
		data.enrageEffect = Scene1.Hidden(go, "EnrageEffect");
		data.debuffMOJ = Scene1.Child(go, "Debuffs");
		for (int i = 0; i < 3; i++) Scene1.Hidden(data.debuffMOJ, "Debuff" + i);
		return go;
	}

	public static GameObject[] Enemies = new GameObject[6];
	static GameObject DummyEnemy, DummyCandlestick;
	static GameObject CameraObject;

	// Enemy1..5: shielder, spearman, rat, archer, bomber; the EnemyN controller watches the notice radius.
	static GameObject Enemy(int n)
	{
		GameObject go = Body("Enemy" + n, n, 0.3f);
		EnemyData data = go.GetComponent<EnemyData>();
		GameObject sensor = data.eyesightObj;
		switch (n)
		{
			case 1: sensor.AddComponent<Enemy1Controller>().data = data; break;
			case 2: sensor.AddComponent<Enemy2Controller>().data = data; break;
			case 3:
				Enemy3Controller rat = sensor.AddComponent<Enemy3Controller>();
				rat.data = data;
				rat.ghostEffect = Scene1.Child(go, "Ghost").AddComponent<GhostEffect>();
				rat.ghostEffect.targetSprite = data.spriteRenderer;
				rat.ghostEffect.targetBody = go.GetComponent<Rigidbody>();
				rat.ghostEffect.ghostingSprite = Scene1.Hidden(rat.ghostEffect.gameObject, "GhostSprite").AddComponent<SpriteRenderer>();
				rat.ghostEffect.ghostingFrequency = 0.1f;
				break;
			case 4:
				Enemy4Controller archer = sensor.AddComponent<Enemy4Controller>();
				archer.data = data;
				archer.buffSensor = Scene1.Child(go, "BuffSensor");
				Sensor(archer.buffSensor, 2f);
				archer.buffSensor.AddComponent<BuffSensor>().enemy4 = archer;
				break;
			case 5: sensor.AddComponent<Enemy5Controller>().data = data; break;
		}
		data.shieldSum = Scene1.Child(go, "ShieldSum");
		Enemies[n] = go;
		return go;
	}

	// The necromancer of the story: starts hidden; child 2 is its casting effect.
	static GameObject Necro()
	{
		GameObject go = Host.Prefab("Necro");
		go.AddComponent<Rigidbody>().useGravity = false;
		NecroController necro = go.AddComponent<NecroController>();
		GameObject sprite = Sprite(go, "NecroSprite");
		necro.necSprite = sprite.GetComponent<SpriteRenderer>();
		necro.necAnim = sprite.GetComponent<Animator>();
		Scene1.Child(go, "Shadow");
		Scene1.Child(go, "Cast").AddComponent<ParticleSystem>();
		go.SetActive(false);
		return go;
	}

	// The story canvas: the typed dialogue ("Typer": Talking is its next button), the speaker, the
	// portraits, and the skip button (SkipScenario/Btn, pressed with OnPointerClick).
	static GameObject ScenarioCanvas()
	{
		GameObject go = Host.Prefab("ScenarioCanvas");
		go.AddComponent<Canvas>();
		Button(Scene1.Hidden(go, "SkipScenario"), "Btn");
		GameObject talk = Scene1.Child(go, "TalkSum");
		GameObject typerObject = Scene1.Child(go, "Typer");
		typerObject.AddComponent<Text>();
		Typer typer = typerObject.AddComponent<Typer>();
		typer.talkSum = talk;
		typer.talkLufa = Portrait(talk, "TalkLufa");
		typer.talkHerl = Portrait(talk, "TalkHerl");
		typer.talkNec = Portrait(talk, "TalkNec");
		typer.talkBishop = Portrait(talk, "TalkBishop");
		typer.speaker = Scene1.Child(go, "Speaker").AddComponent<Text>();
		typer.textBar = Scene1.Child(go, "TextBar").AddComponent<Scrollbar>();
		typer.nextBtn = Scene1.Child(go, "NextBtn");
		typer.nextBtn.AddComponent<Button>();
		return go;
	}

	static GameObject Portrait(GameObject parent, string name)
	{
		GameObject go = Scene1.Hidden(parent, name);
		go.AddComponent<Image>();
		return go;
	}
}
