// The dungeon room (scene 3), built by the example's scene builder: the player's actions first, then
// the rules under them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RoomTests
{
	/// <summary>
	/// Each lookup runs again on every access, so after a scene load it finds the new objects.
	/// GameObject.Find returns null for a missing or inactive object, and the chained GetComponent
	/// call then throws.
	/// </summary>
	static GameObject Holder { get { return GameObject.Find("DataHolder"); } }
	static MapList Maps { get { return Holder.GetComponent<MapList>(); } }
	static ScenarioDirector Director { get { return GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>(); } }
	static Transform Hero { get { return GameObject.Find("Character").transform; } }
	static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// FindObjectsOfType returns only active objects, so every count made through All leaves out
	/// anything disabled.
	/// </summary>
	static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

	// A new game in slot 1, on the prepare screen; firstRoomDone skips the tutorial room.
	static void NewGame(bool firstRoomDone = true, int language = 2)
	{
		Play.Start(0);
		// Language 2 is the default because these tests compare English strings such as "Enlight"
		// and "Where are we?".
		Holder.GetComponent<GameSetting>().selectedLanguage = language;
		Play.NewGame(1);
		// Without the skip, the current room is the first room, whose story and tutorial run on
		// entry, as the first case of BuildsTheRoomFromTheCurrentMap and
		// TheFirstRoomsStoryAndTutorialCompleteTheRoom rely on.
		if (firstRoomDone) Maps.SkipFirstRoom();
	}

	// Go on the prepare screen; the room is built and its opening runs.
	static void Enter(int rooms = 1)
	{
		Play.Go(rooms);
		Host.Run(2f);
	}

	/// <summary>
	/// Returns the first map in list order with this id and completion state. First throws if none
	/// matches, which fails the test. Cast&lt;Map&gt; lets LINQ walk the grid, which is indexed by
	/// two coordinates.
	/// </summary>
	static Map First(int id, bool completed = false)
	{
		return Maps.GetCurrentMapList().Cast<Map>().First(m => m.MapID == id && m.Completed == completed);
	}

	// A regular room of this size and content made current (entered from nowhere, beside the candlestick).
	static Map Regular(int size, int stick, int[] stones, int[] traps, int[] info, int elite = 0)
	{
		// Takes an existing uncompleted id-0 room and overwrites its content, so its grid position
		// and neighbours stay as generated.
		Map room = First(0);
		room.MType = new MapType(size);
		// The info entries are appended to what MapType(size) already holds; the theory below
		// passes 1, 4 or 3 entries for sizes 0, 1 and 2.
		room.MType.Info.AddRange(info);
		room.CStick = new CandleStick(stick);
		room.TStones = stones.Select(p => new TombStone(p, 0, 0)).ToList();
		// Trap kinds cycle by index: traps {5, 6, 7, 8} become kinds 0, 1, 2, 0.
		room.Traps = traps.Select((p, i) => new Trap(p, i % 3)).ToList();
		room.REnemys = new RoomEnemy(elite);
		// Teleporting last makes this room current with no entry side, so the hero starts beside
		// the candlestick: stick (8,0,11), hero (9,0,11) in the first test.
		Maps.TeleportRoom(room.posX, room.posY);
		return room;
	}

	/// <summary>
	/// Only one step follows the press; callers that need more time add Host.Run.
	/// </summary>
	static void Press(string name, string method, params string[] args) { World.Press(name, method, args); Host.Step(); }

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		// Checks the total distance, not each axis, so a tolerance of 0.6 bounds the whole 3D
		// offset.
		Assert.True((expected - actual).magnitude <= within, "expected " + expected + " but was " + actual);
	}

	static void KillTombs()
	{
		// The 100000 damage is meant to break each tomb in one hit, and the 1.5 s run lets what
		// follows the breaking finish before the asserts.
		foreach (TombstoneController tomb in All<TombstoneController>())
			tomb.GetComponent<EnemyData>().gotTrapDamage(100000);
		Host.Run(1.5f);
	}

	[Fact]
	public void BuildsTheRoomFromTheCurrentMap()
	{
		NewGame(false);
		Enter();
		// A magnitude of 10 with x·z equal to 0 means a point on an axis: (±10,0,0) or (0,0,±10),
		// one tomb per side.
		Assert.Equal(4, All<TombstoneController>().Count(t => t.transform.position.magnitude == 10f && t.transform.position.x * t.transform.position.z == 0f));
		Assert.Equal("x4", Director.tombText.text);
		// In the first room the candlestick appears only later in the story, so there is none on
		// entry.
		Assert.Null(Director.GetComponent<MapCreator>().GetCandleStick());

		NewGame();
		// Size 0, stick 0, tombs at 0 and 1, one trap, elite 1. With elite 1 the enemies are
		// Enemy2Controller; the theory's elite 3 yields Enemy4Controller.
		Map room = Regular(0, 0, new[] { 0, 1 }, new[] { 0 }, new[] { 0 }, 1);
		Enter();
		Near(new Vector3(8, 0, 11), Director.GetComponent<MapCreator>().GetCandleStick().transform.position);
		Near(new Vector3(9, 0, 11), Hero.position);
		Assert.Equal(2, All<TombstoneController>().Length);
		Assert.Single(All<ArrowTrap>());
		// Size 0 gives 10 enemies with trait 6; the theory below expects 10, 15 and 20 for sizes
		// 0, 1 and 2.
		Assert.Equal(10, All<Enemy2Controller>().Count(e => e.data.specialTrait == 6));
		Assert.True(GameObject.Find("SmallMap").activeSelf);

		NewGame();
		Map boss = First(1);
		Maps.TeleportRoom(boss.posX, boss.posY);
		Enter();
		Assert.True(GameObject.Find("BossMap").activeSelf && GameObject.Find("BossRoomBarriers").activeSelf);
		Assert.False(Director.tombCounter.activeSelf);
		Assert.Empty(All<TombstoneController>());

		NewGame();
		// A completed room is entered with no enemies, no tomb counter and a gate already open.
		room = First(0);
		room.Completed = true;
		Maps.TeleportRoom(room.posX, room.posY);
		Enter();
		Assert.Empty(All<EnemyData>());
		Assert.False(Director.tombCounter.activeSelf);
		Assert.Contains(All<OpenGate>(), g => g.passage.activeSelf);
	}

	[Fact]
	public void LeftPadMovesTheHeroAndTheCameraFollows()
	{
		NewGame();
		Enter();
		Vector3 start = Hero.position;
		Transform camera = GameObject.Find("Main Camera").transform;
		// Holding at (200,100) walks the hero toward +x and -z; the drag to (100,200) then turns
		// her toward +z.
		Press("LeftPad", "OnPointerDown", "200", "100");
		Host.Run(1f);
		Vector3 moved = Hero.position - start;
		Assert.True(moved.x > 1.5f && moved.z < -1.5f, "moved " + moved);
		Press("LeftPad", "OnDrag", "100", "200");
		Host.Run(1f);
		// Her z gain after the drag, net of the first leg's drift, must exceed 1.
		Assert.True(Hero.position.z - start.z - moved.z > 1f, "turned " + Hero.position);
		Press("LeftPad", "OnPointerUp", "100", "200");
		Host.Run(0.5f);
		Vector3 stop = Hero.position;
		Host.Run(2f);
		Near(stop, Hero.position);
		// Once she stops, the camera holds an offset of (-13.5, 11, -13.5) from her, within 0.6.
		Near(new Vector3(stop.x - 13.5f, 11, stop.z - 13.5f), camera.position, 0.6f);
	}

	[Fact]
	public void TheCandlestickLightsTheRoom()
	{
		NewGame();
		// Size 1 takes four info entries; no traps.
		Regular(1, 0, new[] { 0, 1 }, new int[0], new[] { 0, 0, 0, 0 });
		Enter();
		Assert.True(Director.enlightBtn.activeSelf);
		Assert.Equal("Enlight", Label("EnlightBtn"));
		Press("ScenarioDirector", "Enlight");
		// enlighted is read on the class, not on the Director instance.
		Assert.True(ScenarioDirector.enlighted);
		Assert.False(Director.enlightBtn.activeSelf);
		// Lighting enrages every enemy present.
		Assert.All(All<EnemyData>(), e => Assert.True(e.isEnraged));
		Host.Run(2.5f);
		// After 2.5 s the dark overlay is off, yet the map button stays disabled because the room
		// is not complete.
		Assert.False(Director.dark.gameObject.activeSelf);
		Assert.False(Director.mapBtn.interactable);
	}

	[Fact]
	public void DestroyingTheTombsOfALitRoomCompletesIt()
	{
		NewGame();
		// Size 2 takes three info entries.
		Map room = Regular(2, 3, new[] { 4, 5, 6 }, new[] { 1 }, new[] { 0, 1, 2 });
		Enter(2);
		Press("ScenarioDirector", "Enlight");
		KillTombs();
		Assert.True(room.Completed);
		// The completed-map count goes from 0 to 1.
		Assert.Equal(1, Holder.GetComponent<ScenarioData>().completedMap);
		Assert.True(Director.roomcompleteLogo.activeSelf && Director.mapBtn.interactable);
		// Two cells are marked completed: this room and the starting room that SkipFirstRoom
		// completed.
		Assert.Equal(2, Director.maproomloader.GetComponentsInChildren<MapRoomInfo>(true).Count(c => c.completed));
		Assert.Contains(All<OpenGate>(), g => g.passage.activeSelf);
		Assert.Empty(All<EnemyData>());
		Assert.False(Director.scorePage.activeSelf);
	}

	[Fact]
	public void WalkingIntoAnOpenGateEntersTheNextRoom()
	{
		NewGame();
		Map first = Maps.GetCurrentRoom();
		Enter();
		OpenGate gate = All<OpenGate>().First(g => g.passage.activeSelf);
		Vector3 to = gate.transform.position - Hero.position;
		// Twice currentSpd serves as the walking rate in the time estimate below.
		float speed = 2 * Hero.GetComponent<CharaController>().currentSpd;
		// The pad's right-up drag walks along world +x, left-down along -x, right-down along -z,
		// left-up along +z: first across to the gate's line, then on through it.
		bool alongX = System.Math.Abs(to.x) > System.Math.Abs(to.z);
		// The hold starts at (200,0), right-down toward -z, when the gate is toward -z, and at
		// (0,200), left-up toward +z, otherwise.
		Press("LeftPad", "OnPointerDown", to.z < 0 ? "200" : "0", to.z < 0 ? "0" : "200");
		// For to = (6,0,-2) with speed 4, alongX is true and the first leg lasts 0.2 + 2/4 = 0.7
		// s.
		Host.Run(0.2f + (alongX ? System.Math.Abs(to.z) : System.Math.Abs(to.x)) / speed);
		// Dragging to (200,200), right-up, walks +x; dragging to (0,0), left-down, walks -x.
		Press("LeftPad", "OnDrag", to.x > 0 ? "200" : "0", to.x > 0 ? "200" : "0");
		// When the gate lies mostly along z, a second drag restores the z direction from the first
		// hold.
		if (!alongX) Press("LeftPad", "OnDrag", to.z < 0 ? "200" : "0", to.z < 0 ? "0" : "200");
		Host.Run(8f);
		// The new current room is the old one offset by the gate's dirx and diry.
		Assert.Equal(first.posX + gate.dirx, Maps.GetCurrentRoom().posX);
		Assert.Equal(first.posY + gate.diry, Maps.GetCurrentRoom().posY);
		Assert.Equal(3, Host.LoadedScene);
		// She now starts on the entry side, more than 10 from the origin, not beside a
		// candlestick.
		Assert.True(Hero.position.magnitude > 10f);
	}

	// The arrow leaves the wall that the trap's rays find and crosses the trap, so it hits her; it ends at
	// the far wall.
	[Fact]
	public void TheArrowTrapShootsFromTheWallAcrossTheHeroStandingOnIt()
	{
		NewGame();
		Regular(0, 0, new int[0], new[] { 2 }, new[] { 0 });
		Enter();
		// With the enemies disabled only the arrow can hurt her, and All no longer finds them.
		foreach (EnemyData foe in All<EnemyData>()) foe.gameObject.SetActive(false);
		CharaController hero = Hero.GetComponent<CharaController>();
		Hero.position = All<ArrowTrap>().Single().transform.position;
		float health = hero.currentHealth;
		// Steps until her health first drops, at most 1000 steps.
		for (int i = 0; i < 1000 && hero.currentHealth == health; i++) Host.Step();
		// One arrow hit costs 29 to 30.
		Assert.InRange(health - hero.currentHealth, 29, 30);
		Host.Run(5f);
		// After 5 s the arrow has reached the far wall and no arrow remains.
		Assert.Empty(All<Arrow>());
	}

	[Fact]
	public void TheMapShowsTheRooms()
	{
		NewGame();
		Enter();
		Assert.True(Director.mapBtn.interactable);
		Press("UI", "ShowMap");
		Assert.True(GameObject.Find("MapPanel").activeSelf);
		Assert.Equal("SIZE", Label("SizeText"));
		MapRoomInfo[] cells = All<MapRoomInfo>();
		// Each map with an id of 0 or more has one cell; maps with negative ids have none.
		Assert.Equal(Maps.GetCurrentMapList().Cast<Map>().Count(m => m.MapID >= 0), cells.Length);
		// Only the skipped first room is completed, and its cell is white.
		Assert.Equal(Color.white, cells.Single(c => c.completed).GetComponent<Image>().color);
		Assert.Equal(5, All<BossMapMark>().Length);
		Press("UI", "HideMap");
		// HideMap plays the panel animator's Hide state.
		Assert.Equal("Hide", GameObject.Find("MapPanel").GetComponent<Animator>().lastStatePlayed);
	}

	[Fact]
	public void TheFirstRoomsStoryAndTutorialCompleteTheRoom()
	{
		NewGame(false);
		Enter();
		Host.Run(2f);
		Assert.Equal("Lufa", Label("Speaker"));
		Assert.Equal("Where are we?", Label("Typer"));
		EventTrigger skip = All<Typer>().Single().transform.parent.Find("SkipScenario/Btn").GetComponent<EventTrigger>();
		// The skip button carries exactly one click trigger.
		Assert.Single(skip.triggers, t => t.eventID == EventTriggerType.PointerClick);
		Next(3);
		Assert.Equal(2, All<SpriteRenderer>().Count(s => s.name == "DummyEnemy(Clone)"));
		Next(2);
		Assert.True(Director.tutorilsum_e.activeSelf);
		// The tutorial summary halts time with timeScale 0 until ResumeFromTutoril.
		Assert.Equal(0f, Time.timeScale);
		Press("ScenarioDirector", "ResumeFromTutoril");
		Press("ScenarioDirector", "FirstRoomShowCandleStick");
		Host.Run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Look, a candlestick over there.", Label("Typer"));
		Next(3);
		// Once the story reaches this point the candlestick exists, unlike on entry.
		Assert.NotNull(Director.GetComponent<MapCreator>().GetCandleStick());
		Assert.True(Director.enlightBtn.activeSelf);
		Press("ScenarioDirector", "Enlight");
		Host.Run(6f);
		Next(2);
		KillTombs();
		Host.Run(3f);
		Assert.Equal("The tombstones are broken.", Label("Typer"));
		Next(8);
		Host.Run(11f);
		Assert.Equal("Take their might with you.", Label("Typer"));
		Next(1);
		Host.Run(3f);
		Assert.Equal("The gates are open now. Go on.", Label("Typer"));
		Next(4);
		Assert.True(Maps.GetCurrentRoom().Completed);
		Host.Run(2f);
		Assert.True(Director.scorePage.activeSelf);
	}

	static void Next(int times)
	{
		for (int i = 0; i < times; i++)
		{
			// Each press on the typer moves the dialogue on, and the 2 s wait lets the next line
			// type out, so Next(3) takes 6 s plus three steps.
			Press("Typer", "Talking");
			Host.Run(2f);
		}
	}

	[Fact]
	public void TheHudShowsHealthEnergyFervorAndDamageNumbers()
	{
		NewGame();
		// With damage numbers off, only hits on the hero still show a number.
		Holder.GetComponent<GameSetting>().showDamageNumber = false;
		Enter();
		CharaController hero = Hero.GetComponent<CharaController>();
		Assert.Equal(hero.maxHealth + "/" + hero.maxHealth, Label("HealthText"));
		Assert.Equal("0", Label("FervorLevel"));
		EnergyManager energy = hero.GetComponent<EnergyManager>();
		// At the start three energy bars are full and the fourth is empty.
		Assert.Equal(new[] { 1f, 1f, 1f, 0f }, new[] { energy.E1.fillAmount, energy.E2.fillAmount, energy.E3.fillAmount, energy.E4.fillAmount });
		hero.gotDamage(50);
		Host.Step();
		Assert.True(hero.currentHealth < hero.maxHealth);
		Assert.Equal(hero.currentHealth + "/" + hero.maxHealth, Label("HealthText"));
		// The number shown on the hero is the health lost, marked as a player hit.
		Assert.Contains(All<FloatingNumber>(), n => n.GetComponent<Text>().text == (hero.maxHealth - hero.currentHealth).ToString() && n.isHitPlayer);
		EnemyData foe = ((GameObject)Object.Instantiate(Resources.Load("Prefeb/Object/Enemy1"))).GetComponent<EnemyData>();
		Host.Step();
		foe.gotTrapDamage(77);
		Host.Step();
		// The foe's 77 shows no number because the setting is off.
		Assert.DoesNotContain(All<FloatingNumber>(), n => n.GetComponent<Text>().text == "77");
	}

	// The rules.

	[Theory]
	[InlineData(0, 1, 11, 8, 7, -6, -11, 1, 3, 10, 3)]
	[InlineData(1, 8, -3, -3, 12, -3, -1, 11, -9, 10, 7)]
	[InlineData(2, 11, -19, 3, 5, 19, 0, 16, 9, 4, -1)]
	public void MapCreatorPlacesCandlestickTombTrapAndBarrierBySize(int size, int stick, float sx, float sz, int stone, float tx, float tz, int trap, float px, float bx, float bz)
	{
		NewGame();
		// Sizes 0, 1 and 2 take 1, 4 and 3 info entries; with elite 3 the enemies are
		// Enemy4Controller. In the first row, stick 1 is at (11,0,8), stone 7 at (-6,0,-11), the
		// trap at x 3 and a barrier at (10,·,3).
		Regular(size, stick, new[] { stone }, new[] { trap }, new[] { 0, 0, 0, 0 }.Take(size == 0 ? 1 : size == 1 ? 4 : 3).ToArray(), 3);
		Enter();
		Near(new Vector3(sx, 0, sz), Director.GetComponent<MapCreator>().GetCandleStick().transform.position);
		Near(new Vector3(tx, 0, tz), All<TombstoneController>().Single().transform.position);
		Assert.Equal(px, All<ArrowTrap>().Single().transform.position.x);
		Assert.Contains(All<BoxCollider>(), b => b.name == "Barrier(Clone)" && b.transform.position.x == bx && b.transform.position.z == bz);
		// The enemy count by size is 10, 15 and 20.
		Assert.Equal(new[] { 10, 15, 20 }[size], All<Enemy4Controller>().Count(e => e.data.specialTrait == 6));
	}

	[Theory]
	[InlineData(0, 0, 1, -12, 0)]
	[InlineData(1, 1, 0, 0, 16)]
	[InlineData(2, 0, 1, -14, 12)]
	[InlineData(2, 0, -1, 14, -12)]
	[InlineData(2, 1, 0, 12, 14)]
	[InlineData(2, -1, 0, -12, -14)]
	public void TheHeroStartsOnTheSideEnteredFrom(int size, int dx, int dy, float x, float z)
	{
		NewGame();
		Map room = Regular(size, 0, new[] { 0 }, new int[0], new[] { 9, 9, 9, 9 });
		// Completed, so no enemies are in the room.
		room.Completed = true;
		// Making the neighbour at (-dx,-dy) current first and then this room means it is entered
		// from that side. For example, size 2 with dx 0 and dy 1 puts the hero at (-14,0,12).
		Maps.TeleportRoom(room.posX - dx, room.posY - dy);
		Maps.SetCurrentRoom(room.posX, room.posY);
		Enter();
		Near(new Vector3(x, 0, z), Hero.position);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheRoomCompletesWhicheverComesLastLightOrTombs(bool lightFirst)
	{
		NewGame();
		Map room = Regular(0, 2, new[] { 3, 4 }, new int[0], new[] { 9 });
		Enter();
		if (lightFirst) Press("ScenarioDirector", "Enlight");
		KillTombs();
		// Breaking the tombs completes the room only if it is already lit; otherwise lighting
		// completes it afterwards.
		Assert.Equal(lightFirst, room.Completed);
		if (!lightFirst) Press("ScenarioDirector", "Enlight");
		Assert.True(room.Completed);
		Host.Run(3.5f);
		Assert.True(Director.scorePage.activeSelf);
		// After 3.5 s the score page shows, and no gate passage is open.
		Assert.DoesNotContain(All<OpenGate>(), g => g.passage.activeSelf);
	}

	[Fact]
	public void EachGateSitsOnTheWallTowardsItsRoomAndOpensOnlyOntoARoom()
	{
		NewGame();
		Map first = Maps.GetCurrentRoom();
		Enter();
		foreach (OpenGate gate in All<OpenGate>())
		{
			Vector3 wall = gate.transform.position.normalized;
			// A gate with direction (dirx, diry) sits on the wall at (diry, 0, -dirx). For
			// example, dirx 1 with diry 0 puts it on the -z wall.
			Assert.Equal(new Vector3(gate.diry, 0, -gate.dirx), new Vector3((float)System.Math.Round(wall.x), 0, (float)System.Math.Round(wall.z)));
			int id = Maps.GetCurrentMapList()[first.posX + gate.dirx, first.posY + gate.diry].MapID;
			// The passage is open exactly when the neighbour's id is 0, 1 or 2.
			Assert.Equal(id >= 0 && id <= 2, gate.passage.activeSelf);
		}
	}
}
