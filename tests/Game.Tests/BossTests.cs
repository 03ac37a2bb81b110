// Scene 3's bosses, mission end, death, pause, final trial, ending and challenge run, built by the
// example's scene builders: the player's actions first, then the rules under them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
	static GameObject Holder { get { return GameObject.Find("DataHolder"); } }
	static MapList Map { get { return Holder.GetComponent<MapList>(); } }
	static CharacterData Chara { get { return Holder.GetComponent<CharacterData>(); } }
	static ScenarioData Data { get { return Holder.GetComponent<ScenarioData>(); } }
	static CharaController Hero { get { return GameObject.Find("Character").GetComponent<CharaController>(); } }
	static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	static EnemyData[] Enemies { get { return Object.FindObjectsOfType<EnemyData>(); } }
	/// <summary>
	/// Single throws unless exactly one living enemy has a type of 7 or more, so read this only
	/// while one boss is out; the final trial's bosses have types 7 to 12.
	/// </summary>
	static EnemyData Boss { get { return Enemies.Single(e => e.enemyType >= 7); } }

	// New Game in slot 1 with the first room done and the given bosses beaten, as Lufa, then Go
	// with the current room the given boss room (-1: the first room).
	static string Mission(int bossRoom, int killed = 0)
	{
		// The save folder is handed back so that a test can start again from the same save with
		// Reload.
		string folder = Play.Start();
		Play.NewGame(1);
		Map.SkipFirstRoom();
		// Bosses 0 to killed-1 count as beaten; the scaling test reads each one as 10% more boss
		// health and damage.
		for (int t = 0; t < killed; t++) Map.KillBoss(t);
		// Rooms with MapID 1 are the boss rooms: Mission(0) teleports to Valor's room (BossV),
		// Mission(1) to J's. For -1 no room matches and no teleport is made.
		foreach (Map room in Map.GetCurrentMapList())
			if (room.MapID == 1 && room.REnemys.Type == bossRoom) Map.TeleportRoom(room.posX, room.posY);
		World.Press("PrepareUI", "SelectLufa");
		Play.Go();
		Play.CompanionStill();
		Host.Run(1f);
		return folder;
	}

	static void Kill()
	{
		for (int k = 0; k < 3; k++) { World.Press("ScenarioDirector", "KillAll"); Host.Step(); }
	}

	// Presses the dialogue's next button every 3 s while it shows, until done says so.
	static void Talk(System.Func<bool> done)
	{
		// At most 40 rounds, so at most 120 s of game time; if done is already true nothing runs,
		// and without a Typer object a round only waits.
		for (int i = 0; i < 40 && !done(); i++)
		{
			if (GameObject.Find("Typer")) World.Press("Typer", "Talking");
			Host.Run(3f);
		}
	}

	static CharacterData Reload(string folder)
	{
		// Reset and Register give a fresh world; setting SaveFolder before Start(0) makes the
		// title scene read the earlier run's save, and one frame runs before slot 1 is chosen.
		Host.Reset();
		World.Register();
		Host.SaveFolder = folder;
		Host.Start(0);
		Host.Step();
		Chara.SetSlot(1);
		return Chara;
	}

	[Fact]
	public void BossRoomSummonsTheBossWhoseDeathWinsTheSeal()
	{
		Mission(0);
		Host.Run(8f);
		Assert.Equal("BossV(Clone)", Boss.name);
		Assert.Equal("40000/40000", Label("LifeText"));
		// A quarter of V's 40000 health: after one frame the life slider holds the 30000 left.
		Boss.gotDamage(10000);
		Host.Step();
		Assert.Equal(30000, GameObject.Find("LifeSlider").GetComponent<Slider>().value);
		Kill();
		// Eight seconds after the kill the first seal is won and the room completed; three seconds
		// more bring up the score page.
		Host.Run(8f);
		Assert.Equal(1, Map.GetSeal()[0]);
		Assert.True(Map.GetCurrentRoom().Completed);
		Assert.True(GameObject.Find("SealV").activeSelf);
		Host.Run(3f);
		Assert.NotNull(GameObject.Find("ScorePage"));
	}

	// J's chain blasts throw the hero as she walks to and fro; the walls keep her in the room, on its floor,
	// so J is summoned once.
	[Fact]
	public void JsBlastsThrowTheHeroAgainstTheWallsNotOutOfTheRoom()
	{
		Mission(1);
		Host.Run(8f);
		Hero.maxHealth = Hero.currentHealth = 1e6f;
		float farthest = 0;
		// 80 rounds of 0.25 s: the pad points one way for four rounds (one second), then the
		// other, for 20 s, while the larger of the hero's |x| and |z| is tracked.
		for (int i = 0; i < 80; i++)
		{
			World.Press("LeftPad", "OnPointerDown", i % 8 < 4 ? "0" : "200", i % 8 < 4 ? "200" : "0");
			Host.Run(0.25f);
			farthest = System.Math.Max(farthest, System.Math.Max(System.Math.Abs(Hero.transform.position.x), System.Math.Abs(Hero.transform.position.z)));
		}
		// At least 16 shows the blasts threw her out to the walls, at most 17.5 that they held
		// her; Boss still finding one boss, J, shows no second summon.
		Assert.InRange(farthest, 16f, 17.5f);
		Assert.Equal("BossJ(Clone)", Boss.name);
	}

	[Fact]
	public void ScorePageGivesPowersAndFaithThenNextGoesToPrepare()
	{
		string folder = Mission(1);
		Host.Run(8f);
		Kill();
		Host.Run(8f);
		// 480 faith plus the mission's gain ends at 500, which the label shows as 500/500.
		Chara.currentFaith = 480;
		for (int i = 0; i < 3; i++) Data.GainEssential(1);
		Host.Run(5f);
		Assert.Equal(500, Chara.currentFaith);
		Assert.Equal(2, Chara.currentLufa.powerExp[0]);
		Assert.Equal(3, Chara.currentLufa.powerExp[1]);
		Host.Run(8f);
		Assert.Equal("1", Label("Kills"));
		Assert.Equal("500/500", Label("Faith"));
		Assert.NotNull(GameObject.Find("NextBtn"));
		// Ending the mission loads scene 2 and sets the completed-room and kill counters back to
		// 0; Reload shows the 500 faith was written to the save.
		World.Press("ScenarioDirector", "EndMission");
		Host.Run(3f);
		Assert.Equal(2, Host.LoadedScene);
		Assert.Equal(0, Data.completedMap);
		Assert.Equal(0, Data.enemyDefeted);
		Assert.Equal(500, Reload(folder).currentFaith);
	}

	static void Die()
	{
		Hero.gotDamage(1e6f);
		Host.Run(1.5f);
	}

	[Fact]
	public void DeathOffersAChargeThenAnAdThenGivingUpResetsTheMission()
	{
		Play.Start();
		Play.NewGame(1);
		// creed[10] is the charge count shown under Chance; the revive sets it and creed[11] back
		// to 0.
		Chara.currentCreed[10] = 1;
		Chara.currentCreed[11] = 50;
		World.Press("PrepareUI", "SelectLufa");
		Play.Go();
		Host.Run(1f);
		Die();
		Assert.Equal("1", Label("Chance"));
		Assert.True(GameObject.Find("Revive").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("AdRevive").GetComponent<Button>().interactable);
		// Two seconds into the death screen its countdown reads 8.
		Host.Run(2f);
		Assert.Equal("8", Label("CountText"));
		World.Press("EmergencyEffect", "DoAlive");
		Host.Run(1.5f);
		Assert.False(Hero.isDead);
		Assert.Equal(Hero.maxHealth, Hero.currentHealth);
		Assert.Equal(0, Chara.currentCreed[10]);
		Assert.Equal(0, Chara.currentCreed[11]);

		// With no charge left, Revive is disabled and the ad, disabled while a charge remained,
		// revives her.
		Die();
		Assert.Equal("0", Label("Chance"));
		Assert.False(GameObject.Find("Revive").GetComponent<Button>().interactable);
		World.Press("EmergencyEffect", "ShowAd");
		Host.Run(1.5f);
		Assert.False(Hero.isDead);
		Assert.Equal(0, Chara.currentCreed[10]);

		// Pressing nothing after the third death, 13 s later the mission is given up: scene 2
		// loaded, the kill count back from 3 to 0, and the current room an uncompleted MapID 2
		// room.
		Data.enemyDefeted = 3;
		Die();
		Host.Run(13f);
		Assert.Equal(2, Host.LoadedScene);
		Assert.Equal(0, Data.enemyDefeted);
		Assert.Equal(2, Map.GetCurrentRoom().MapID);
		Assert.False(Map.GetCurrentRoom().Completed);
	}

	[Fact]
	public void PauseStopsTimeAbortGoesToPrepareExitToTitle()
	{
		Mission(2);
		// The system panel sets timeScale to 0; Confirm after a second of stopped time restores 1
		// and the panel is no longer found.
		World.Press("UI", "ActiveSystemPanel");
		Assert.Equal(0f, Time.timeScale);
		Host.Run(1f);
		World.Press("SystemPanel", "Confirm");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("SystemPanel"));
		World.Press("UI", "ActiveSystemPanel");
		World.Press("UI", "Abort");
		Assert.Equal("放棄探索？", Label("DoubleCheckText"));
		// Confirming the abort prompt loads scene 2 with stepNumber back to 0.
		World.Press("UI", "ConfirmDoubleCheck");
		Host.Run(3f);
		Assert.Equal(2, Host.LoadedScene);
		Assert.Equal(0, Data.stepNumber);
		Assert.Equal(2, Map.GetCurrentRoom().MapID);

		Play.Go();
		Host.Run(1f);
		World.Press("UI", "ActiveSystemPanel");
		World.Press("UI", "BackToMain");
		World.Press("UI", "ConfirmDoubleCheck");
		Host.Run(3f);
		Assert.Equal(0, Host.LoadedScene);
		// BackToMain leaves the panel's timeScale of 0 behind: scene 0 runs at 1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FiveBossesOpenTheLastGateIntoTheFinalTrial()
	{
		Mission(-1, 5);
		Host.Run(5f);
		Talk(() => Map.IsLastGateOpened());
		Assert.True(Map.IsLastGateOpened());
		// Standing at the origin for two frames brings up the final-trial prompt.
		Hero.transform.position = Vector3.zero;
		Host.Step(2);
		Assert.Equal("開始最終試煉？", Label("StartTrialText"));
		World.Press("ScenarioDirector", "DoEnterLastRoom");
		Host.Run(8f);
		Talk(() => Map.IsLastRoomEntered());
		Host.Run(6f);
		// Wave 1 holds the four minions listed first in waves.
		Assert.Equal("WAVE 1 / 12", Label("WaveText"));
		Assert.Equal(4, Enemies.Length);
	}

	// Minion waves by enemy type on odd waves, bosses V, J, F, W, H and the bishop on even ones.
	static readonly string[] waves = {
		"1,1,2,2", "7", "3,3,3,4", "8", "1,1,2,2,4,4", "9",
		"2,2,3,3,4,4", "10", "1,1,2,2,4,4,5,5", "11", "2,3,3,3,3,4,5,5", "12" };

	[Fact]
	public void TwelveWavesThenTheClearUnlocksChallengeAndEndsAtTheTitle()
	{
		string folder = Mission(-1, 5);
		// Setting both flags directly skips the gate and entry dialogues, so DoEnterLastRoom
		// starts the waves at once.
		Map.LastGateOpened();
		Map.LastRoomEntered();
		World.Press("ScenarioDirector", "DoEnterLastRoom");
		Host.Run(4f);
		Hero.EndMissionImmortal();  // the bosses of the even waves swing at her
		for (int w = 0; w < 12; w++)
		{
			// Each wave is read 9 s after the last was killed: its label, and its enemy types
			// sorted and joined, must match waves.
			Host.Run(9f);
			Assert.Equal("WAVE " + (w + 1) + " / 12", Label("WaveText"));
			Assert.Equal(waves[w], string.Join(",", Enemies.Select(e => e.enemyType).OrderBy(t => t)));
			Kill();
		}
		// The clear unlocks challenge mode, adds one record and marks the map cleared.
		Host.Run(6f);
		GameSetting setting = Holder.GetComponent<GameSetting>();
		Assert.True(setting.isactivechallenge);
		Assert.Single(setting.recordlist);
		Assert.True(Map.IsCleared());
		Talk(() => GameObject.Find("Ending(Clone)") != null);
		Host.Run(16f);
		for (int i = 0; i < 4; i++) World.Press("Ending(Clone)", "ScrollDown");
		Assert.NotNull(GameObject.Find("EndBtn"));
		World.Press("Ending(Clone)", "BackToMainMenu");
		Host.Run(3f);
		Assert.Equal(0, Host.LoadedScene);
		// A fresh start from the same folder shows the unlock and the single record were saved.
		Host.Reset();
		World.Register();
		Host.SaveFolder = folder;
		Host.Start(0);
		Host.Step();
		Assert.True(Holder.GetComponent<GameSetting>().isactivechallenge);
		Assert.Single(Holder.GetComponent<GameSetting>().recordlist);
	}

	static GameSetting Challenge()
	{
		Play.Start();
		GameSetting setting = Holder.GetComponent<GameSetting>();
		// Challenge mode is unlocked and one record added by hand; the presses open Record1 and
		// start a run with its character.
		setting.isactivechallenge = true;
		setting.AddCharacterToList(new CharacterDetail(1), 0, new int[5]);
		World.Press("UImanager", "ChallengeMode");
		Host.Run(0.5f);
		World.Press("Record1", "ShowDetail");
		World.Press("ChallengePanel", "SetCharacter");
		Host.Run(3f);
		Play.CompanionStill();
		return setting;
	}

	[Fact]
	public void ChallengeRunCountsKillsAndTimeRespawnsTombsAndSavesTheRecord()
	{
		GameSetting setting = Challenge();
		Hero.maxHealth = Hero.currentHealth = 1e5f; // the foes' blows aside, to the death below
		Host.Run(1.5f);
		Assert.Equal("3", Label("CountText"));
		Host.Run(5f);
		string clock = Label("TimeText");
		Host.Run(1f);
		Assert.NotEqual(clock, Label("TimeText"));
		// Four type-6 enemies stand; one killed shows 1 on the kill counter, and 32 s later there
		// are four again.
		Assert.Equal(4, Enemies.Count(e => e.enemyType == 6));
		Enemies.First(e => e.enemyType == 6).gotDamage(1e6f);
		Host.Step();
		Assert.Equal("1", Label("KillText"));
		Host.Run(32f);
		Assert.Equal(4, Enemies.Count(e => e.enemyType == 6));
		// On death the run's kills and its clock, read as minutes:seconds (02:05 gives 125), go
		// into the record; 3 s later scene 0 is back with isChallenge cleared.
		Die();
		Host.Run(2.5f);
		Assert.Equal("1", Label("KillText"));
		string[] time = Label("TimeText").Split(':');
		Assert.Equal(1, setting.recordlist[0].kill);
		Assert.Equal(int.Parse(time[0]) * 60 + int.Parse(time[1]), setting.recordlist[0].time);
		Host.Run(3f);
		Assert.Equal(0, Host.LoadedScene);
		Assert.False(Data.isChallenge);
	}

	[Fact]
	public void BossesGrowTenPercentForEachBossBeaten()
	{
		// Each beaten boss adds 10%: two give 40000 × 1.2 = 48000 health and 60 × 1.2 = 72 damage,
		// five give 40000 × 1.5 = 60000.
		Mission(3, 2);
		Host.Run(8f);
		Assert.Equal(40000 * 1.2f, Boss.maxHealth);
		Assert.Equal(60 * 1.2f, Boss.maxDmg, 3);
		Mission(0, 5);
		Host.Run(8f);
		Assert.Equal(40000 * 1.5f, Boss.maxHealth);
	}

	[Fact]
	public void ValorRagesWithItsWoundsUntilHalfItsHealthStartsPhaseTwo()
	{
		Mission(0);
		Host.Run(8f);
		// Attack grows by the share of health lost: 10000 of 40000 is 25%, giving 90 × 1.25; 12000
		// more makes 55%, giving 1.55. That hit crosses half and starts phase two, so 4000 more
		// (65% lost) leaves it at 1.55.
		Boss.gotDamage(10000);
		Assert.Equal(90 * 1.25f, Boss.atkDmg, 3);
		Boss.gotDamage(12000);
		Assert.Equal(90 * 1.55f, Boss.atkDmg, 3);
		Boss.gotDamage(4000);
		Assert.Equal(90 * 1.55f, Boss.atkDmg, 3);
	}

	[Fact]
	public void HopeCallsSacrificesAtEachFifteenPercentAndTakesLessWhileTheyLive()
	{
		Mission(4);
		Host.Run(8f);
		EnemyData boss = Boss;
		// 6000 is 15% of 40000, the first threshold: within 3.5 s four sacrifices are summoned and
		// counted.
		boss.gotDamage(6000);
		Host.Run(3.5f);
		Assert.Equal(4, Enemies.Count(e => e.isSummoned));
		Assert.Equal(4, boss.GetComponent<Boss5Controller>().summonCounter);
		Assert.Equal(34000, boss.currentHealth, 1);
		// While they live Hope takes 60% of a hit: 1000 lowers health by 600, to 33400.
		boss.gotDamage(1000);
		Assert.Equal(40000 - 6000 - 600, boss.currentHealth, 1);
		foreach (EnemyData e in Enemies.Where(e => e.isSummoned)) e.gotDamage(1e6f);
		Assert.Equal(0, boss.GetComponent<Boss5Controller>().summonCounter);
	}

	// A sacrifice walks on to Hope when the hero leaves and comes near again, rather than turning on her.
	[Fact]
	public void ASacrificeKeepsWalkingToHopeWhenTheHeroComesNear()
	{
		Mission(4);
		Host.Run(8f);
		EnemyData boss = Boss;
		boss.gotDamage(6000);
		Host.Run(3.5f);
		// A summoned type-1 sacrifice that has lost 60% of its health.
		EnemyData walker = Enemies.First(e => e.isSummoned && e.enemyType == 1);
		walker.gotDamage(walker.maxHealth * 0.6f);
		Vector3 way = (boss.transform.position - walker.transform.position).normalized;
		// The hero stands 30 units behind it, away from Hope, then 3 units behind; every 0.2 s for
		// a second it must be nearer Hope than before.
		Hero.transform.position = walker.transform.position - way * 30f;
		Host.Run(0.5f);
		Hero.transform.position = walker.transform.position - way * 3f;
		float left = (boss.transform.position - walker.transform.position).magnitude;
		for (int i = 0; i < 5; i++)
		{
			Host.Run(0.2f);
			Assert.True((boss.transform.position - walker.transform.position).magnitude < left);
			left = (boss.transform.position - walker.transform.position).magnitude;
		}
	}

	// A boss killed in the midst of its special move stops it: Valor's whirlwind, Fortitude's strikes.
	[Fact]
	public void ABossKilledInItsSpecialMoveStopsIt()
	{
		Mission(0);
		Host.Run(8f);
		Hero.maxHealth = Hero.currentHealth = 1e6f;
		EnemyData boss = Boss;
		// Waits up to 20 s (100 × 0.2 s) for the whirlwind and 3 s into it, then kills Valor;
		// after a frame, half a second must not move the body.
		for (int i = 0; i < 100 && !boss.GetComponent<Boss1Controller>().whirlwindEffect.activeSelf; i++) Host.Run(0.2f);
		Host.Run(3f);
		boss.gotDamage(1e7f);
		Host.Step();
		Vector3 at = boss.transform.position;
		Host.Run(0.5f);
		Assert.Equal(at, boss.transform.position);

		Mission(2);
		Host.Run(8f);
		Hero.maxHealth = Hero.currentHealth = 1e6f;
		boss = Boss;
		// Waits up to 30 s for Fortitude's shield to drop, 3 s more, then kills it; over the next
		// 0.9 s no TargetMark object may appear or vanish.
		for (int i = 0; i < 150 && boss.GetComponent<Boss3Controller>().shielded; i++) Host.Run(0.2f);
		Host.Run(3f);
		boss.gotDamage(1e7f);
		Host.Step();
		int marks = Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("TargetMark"));
		Host.Run(0.9f);
		Assert.Equal(marks, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("TargetMark")));
	}

	[Fact]
	public void ARecordKeepsTheLongestTimeAndAtTenMinutesTheMostKills()
	{
		Play.Start();
		GameSetting setting = Holder.GetComponent<GameSetting>();
		// 31 records leave 30: the list stops at 30.
		for (int i = 0; i < 31; i++) setting.AddCharacterToList(new CharacterDetail(1), 0, new int[5]);
		Assert.Equal(30, setting.recordlist.Count);
		setting.SetCurrentRecord(setting.recordlist[0]);
		// SaveRecord takes kills then seconds: 90 s is shorter than 100 s, so 10 kills at 100 s
		// stay. At 600 s, ten minutes, 40 kills beat 30 at the same time, and 99 kills at 300 s do
		// not replace them.
		setting.SaveRecord(10, 100);
		setting.SaveRecord(50, 90);
		Assert.Equal(10, setting.recordlist[0].kill);
		Assert.Equal(100, setting.recordlist[0].time);
		setting.SaveRecord(40, 600);
		setting.SaveRecord(30, 600);
		setting.SaveRecord(99, 300);
		Assert.Equal(40, setting.recordlist[0].kill);
		Assert.Equal(600, setting.recordlist[0].time);
	}
}
