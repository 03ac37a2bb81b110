// The prepare screen (scene 2), built by the example's scene builder: the player's actions first, then
// the rules under them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrepareTests
{
	/// <summary>
	/// Each accessor finds the object again by name on every call, so after a scene load or a host
	/// restart it reaches the DataHolder and PrepareUI that exist now, not ones kept from an
	/// earlier session.
	/// </summary>
	static GameObject Holder { get { return GameObject.Find("DataHolder"); } }
	static CharacterData Data { get { return Holder.GetComponent<CharacterData>(); } }
	static MapList Maps { get { return Holder.GetComponent<MapList>(); } }
	static PrepareSceneUIManager UI { get { return GameObject.Find("PrepareUI").GetComponent<PrepareSceneUIManager>(); } }
	static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// Every press is followed by one host step, so the handler's effects are visible to the next
	/// assertion.
	/// </summary>
	static void Press(string name, string method, params string[] args) { World.Press(name, method, args); Host.Step(); }

	// New Game in slot 1; past the tutorial room unless asked (the skip, shown once the challenge
	// is unlocked).
	static void NewGame(bool tutorial = false)
	{
		Play.Start(0);
		// The flag must be set before the New Game press: with tutorial asked it is false and the
		// skip button stays hidden, otherwise it is true and the skip can be pressed below.
		Holder.GetComponent<GameSetting>().isactivechallenge = !tutorial;
		Play.NewGame(1);
		if (tutorial) return;
		Press("PrepareUI", "SkipFirstRoom");
		// Game time is run after the skip so the test starts once the skip has played out, as
		// TheTutorialRoomCanBeSkippedOnceTheChallengeIsUnlocked checks with a shorter run.
		Host.Run(2.5f);
	}

	// Continue slot 1, written with the first room done, the given faith and seals unlocked.
	static SavedCharacterInfo Continue(int faith = 0, params int[] seals)
	{
		// A first session writes slot 1 into a fresh save folder; the Reset, Register and Start
		// below then begin a second session on that same folder, so only what was saved carries
		// over.
		string folder = Play.Start(0);
		Maps.CreatMapList(1);
		// KillBoss with a type unlocks that seal index, as MapListTests shows with KillBoss(3)
		// giving seal 3.
		foreach (int s in seals) Maps.KillBoss(s);
		Maps.SkipFirstRoom();
		Data.CreateCharacter(1);
		Data.currentFaith = faith;
		Data.SaveCharacterInfo();
		// Clears the first session while keeping its folder, so the title scene below loads the
		// slot written above.
		Host.Reset();
		World.Register();
		Host.SaveFolder = folder;
		Host.Start(0);
		Host.Step();
		// Behind the genuine check: the save panel as UIManager.SavePanel leaves it, in its Continue mode.
		typeof(UIManager).GetField("saveload", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("UImanager").GetComponent<UIManager>(), true);
		Press("UImanager", "LoadData");
		Press("UImanager", "SelectSaveSlot1");
		Press("UImanager", "Confirm");
		Host.Run(3f);
		// The slot is read back from the save so callers can assert on what Continue left written.
		return Data.LoadCharacterInfo(1);
	}

	[Fact]
	public void SetUpShowsTheTutorialInTheUnfinishedFirstRoom()
	{
		NewGame(tutorial: true);
		Assert.Equal(2, Host.LoadedScene);
		Assert.True(UI.initLog.activeSelf);
		// In the tutorial the seal, room-advance, Lufa skill and skip controls are all hidden, and
		// the map button below cannot be used.
		Assert.False(UI.sealBtn.activeSelf || UI.increseMapBtn.activeSelf || UI.lufaSkill.gameObject.activeSelf || UI.skipBtn.activeSelf);
		Assert.False(UI.mapBtn.interactable);
		Assert.False(UI.systemPanel.activeSelf);
		Assert.False(UI.systemPanel.GetComponent<SystemPanelManager2>().abort.GetComponent<Button>().interactable);
		Assert.Same(UI.bgm, SoundManager.instance.musicSource.clip);

		// Continue restarts the host, so the same test then checks a second session whose first
		// room is already done.
		Continue();
		Assert.False(UI.initLog.activeSelf);
		Assert.True(UI.increseMapBtn.activeSelf && UI.lufaSkill.gameObject.activeSelf && UI.mapBtn.interactable);
	}

	[Fact]
	public void ChoosingAHeroSetsTheActiveCharacterAndPlacesGo()
	{
		NewGame(tutorial: true);
		Press("PrepareUI", "SelectHerl");
		Host.Run(1f);
		Assert.Equal(2, Data.GetActiveCharacter());
		Assert.Equal(0.4f, UI.goSum.GetComponent<RectTransform>().anchorMin.x);
		Assert.Equal("gosum_show", UI.goSum.GetComponent<Animator>().lastStatePlayed);
		Press("PrepareUI", "Cancel");
		Press("PrepareUI", "SelectLufa");
		Assert.Equal(1, Data.GetActiveCharacter());
	}

	[Fact]
	public void RoomsToAdvanceStayBetweenOneAndThree()
	{
		NewGame();
		Transform keys = UI.mapKey.transform.parent;
		// Three increases from the starting one room stop at three key icons, and three decreases
		// stop at one, so both ends of the range are clamped.
		for (int i = 0; i < 3; i++) Press("PrepareUI", "IncreseMap");
		Assert.Equal(3, keys.childCount);
		for (int i = 0; i < 3; i++) Press("PrepareUI", "DecreseMap");
		Assert.Equal(1, keys.childCount);
	}

	[Fact]
	public void GoSetsTheStepsAndLoadsTheDungeon()
	{
		NewGame();
		// Go(3) presses the increase twice before Go, so the dungeon is entered with three steps.
		Play.Go(3);
		Assert.Equal(3, Host.LoadedScene);
		Assert.Equal(3, Holder.GetComponent<ScenarioData>().stepNumber);
	}

	[Fact]
	public void SkillsTakeAPowerByButtonOrByDropAndAreSaved()
	{
		NewGame();
		Press("PrepareUI", "ShowSkillPanel");
		Press("SkillPanel", "ChangeToLufa");
		Press("SkillPanel", "ShowLufaSkill1");
		Press("SkillPanel", "SetSkill", "1");
		Assert.Equal("路法技能1", Label("titleText"));
		// Dragging power j onto the Skill2 slot takes the same path as the button: begin drag,
		// drop, end drag.
		Press("j", "OnBeginDrag");
		Press("Skill2", "OnDrop");
		Press("j", "OnEndDrag");
		Assert.Equal("路法技能2", Label("titleText"));
		CharacterDetail lufa = Data.LoadCharacterInfo(1).lufa;
		Assert.Equal(1, lufa.activePower1);
		Assert.Equal(2, lufa.activePower2);
		// Powers 1 and 2 give epiphany 1, matching the first row of the theory below.
		Assert.Equal(1, lufa.activeEpiphany);

		Press("SkillPanel", "ChangeToHerl");
		Press("h", "OnBeginDrag");
		Press("Skill3", "OnDrop");
		Assert.Equal(5, Data.LoadCharacterInfo(1).herl.activePower3);
		Press("SkillPanel", "ShowMight", "4");
		Assert.Equal(Resources.Load<TextAsset>("Might_chinese").text.Split('\n')[4].Split(';')[0], Label("titleText"));
	}

	[Fact]
	public void TheActiveSealIsSetByButtonOrByDrop()
	{
		// Faith 0, with seals 0 and 2 unlocked through KillBoss.
		Continue(0, 0, 2);
		Press("PrepareUI", "ShowSealPanel");
		Press("SealPanel", "SelectSeal", "3");
		Press("SealPanel", "SetSeal");
		Assert.Equal(3, Data.LoadCharacterInfo(1).activedSeal);
		Press("SealV", "OnBeginDrag");
		Press("LufaSealSlot", "OnDrop");
		Press("SealV", "OnEndDrag");
		Assert.Equal(1, Data.LoadCharacterInfo(1).activedSeal);
		Assert.Equal("SealV(Clone)", GameObject.Find("LufaSealSlot").transform.GetChild(1).name);
	}

	[Fact]
	public void CreedsAreRaisedLoweredConfirmedOrCancelledWithFaith()
	{
		Continue(500);
		Press("PrepareUI", "ShowCreedPanel");
		Press("Creed1", "IncreseLevel");
		Host.Run(1.1f);
		Press("Creed1", "IncreseLevel");
		Host.Run(1.1f);
		Assert.Equal("2", Label("Level1"));
		// Two raises cost 100 and 120, so 500 falls to 280; the lowering below refunds the 120,
		// giving 400.
		Assert.Equal("280", Label("Faith"));
		Press("Creed1", "DecreseLevel");
		Assert.Equal("400", Label("Faith"));
		Press("Creed1", "DataRecover");
		// DataRecover drops the pending raises and restores the faith to its starting 500.
		Assert.Equal("500", Label("Faith"));
		Press("Creed1", "IncreseLevel");
		Host.Run(1.1f);
		Press("Creed1", "ConfirmData");
		SavedCharacterInfo saved = Data.LoadCharacterInfo(1);
		Assert.Equal(1, saved.creed[0]);
		// After one confirmed raise the save holds creed level 1 and 500 − 100 = 400 faith.
		Assert.Equal(400, saved.faith);
	}

	[Fact]
	public void ARewardedAdRaisesCreedSixForNoFaith()
	{
		NewGame();
		Press("PrepareUI", "ShowCreedPanel");
		Press("Ads", "ShowingAds");
		Host.Run(1.1f);
		Assert.Equal("1", Label("Level6"));
		SavedCharacterInfo saved = Data.LoadCharacterInfo(1);
		Assert.Equal(1, saved.creed[10]);
		Assert.Equal(50, saved.creed[11]);
		// The ad raise costs no faith, so a new game's zero faith is unchanged.
		Assert.Equal(0, saved.faith);
	}

	[Fact]
	public void TheMapShowsTheRoomsAndMovesToACompletedOne()
	{
		NewGame();
		Map[,] grid = Maps.GetCurrentMapList();
		Map done = null, locked = null;
		foreach (Map m in grid)
			if (m.MapID == 0 && done == null) done = m;
			else if (m.MapID == 0) locked = m;
		done.Completed = true;
		Press("PrepareUI", "ShowMapPanel");
		Host.Step();
		// Room12_12 is the first room, which MapListTests reads back as map[12, 12].
		Assert.Equal(Color.white, GameObject.Find("Room12_12").GetComponent<Image>().color);
		Press("Room" + locked.posX + "_" + locked.posY, "ClickRoom");
		// The size label is one letter picked by MType.Size: 0 gives S, 1 gives M, 2 gives L.
		Assert.Equal("SML"[locked.MType.Size].ToString(), Label("mapinfoSize"));
		Press("Room" + done.posX + "_" + done.posY, "ClickRoom");
		Assert.NotNull(GameObject.Find("teleportMark"));
		Press("MapSum", "Move");
		Host.Run(1.5f);
		Assert.Same(done, Maps.GetCurrentRoom());
		// Moving to a completed room changes the current room but leaves the prepare scene loaded.
		Assert.Equal(2, Host.LoadedScene);
	}

	[Fact]
	public void OptionsAreAppliedAndSaved()
	{
		NewGame();
		Host.Run(2f);
		Press("PrepareUI", "SystemPanel");
		// The slider's value setter is called through Press with the value as a string.
		Press("MusicSlider", "set_value", "0.8");
		Press("SystemPanel", "RefreshMusicVolume");
		Assert.Equal(0.8f, SoundManager.instance.musicSource.volume);
		Press("SystemPanel", "ChangeHealthBar");
		Press("SystemPanel", "ChangeLanguage", "1");
		Assert.Equal("SYSTEM", Label("optionTitle"));
		Press("SystemPanel", "ChangeLanguage", "1");
		Assert.Equal("系統", Label("optionTitle"));
		Assert.Equal("Off", Label("showHealth"));
		Press("SystemPanel", "Confirm");
		GameSetting setting = Holder.GetComponent<GameSetting>();
		Assert.False(setting.showHealthBar);
		Assert.Equal(1, setting.selectedLanguage);
		Assert.Equal(0.8f, setting.musicVolume);
		// Confirm leaves no active SystemPanel for Find to return.
		Assert.Null(GameObject.Find("SystemPanel"));
	}

	[Fact]
	public void BackToTitleAsksFirst()
	{
		NewGame();
		Press("PrepareUI", "BackToMain");
		Assert.Equal("回主選單？", Label("Check"));
		Press("PrepareUI", "CloseDoubleCheck");
		Press("PrepareUI", "BackToMain");
		Press("PrepareUI", "ConfirmDoubleCheck");
		Host.Run(3f);
		Assert.Equal(0, Host.LoadedScene);
	}

	[Fact]
	public void TheTutorialRoomCanBeSkippedOnceTheChallengeIsUnlocked()
	{
		Play.Start(0);
		Holder.GetComponent<GameSetting>().isactivechallenge = true;
		Play.NewGame(1);
		Assert.True(UI.skipBtn.activeSelf);
		Press("PrepareUI", "SkipFirstRoom");
		Host.Run(1.5f);
		Assert.True(Maps.GetCurrentRoom().Completed);
		Assert.False(UI.initLog.activeSelf);
		Assert.True(UI.increseMapBtn.activeSelf);
	}

	// Rules.

	[Fact]
	public void ACreedLevelCostsTwentyMoreEachUpToLevelFive()
	{
		Continue(1000);
		Press("PrepareUI", "ShowCreedPanel");
		for (int i = 0; i < 6; i++)
		{
			Press("Creed2", "IncreseLevel");
			Host.Run(1.1f);
		}
		Assert.Equal("5", Label("Level2"));
		Assert.Equal("MAX", Label("ExpNum2"));
		// Six raises stop at level 5, so only five levels are paid: 1000 − 100 − 120 − 140 − 160 −
		// 180 leaves 300 faith.
		Assert.Equal((1000 - 100 - 120 - 140 - 160 - 180).ToString(), Label("Faith"));
	}

	[Fact]
	public void CreedSixStopsAtThreeAdsAndAPendingAdLevelSurvivesCancel()
	{
		Continue(1000);
		Press("PrepareUI", "ShowCreedPanel");
		Press("Creed6", "IncreseLevel");
		Host.Run(1.1f);
		Press("Ads", "ShowingAds");
		Host.Run(1.1f);
		// DataRecover here does not take back the level the ad gave; the save still counts one ad.
		Press("Creed6", "DataRecover");
		Assert.Equal(1, Data.LoadCharacterInfo(1).creed[10]);
		for (int i = 0; i < 3; i++)
		{
			Press("Ads", "ShowingAds");
			Host.Run(1.1f);
		}
		Assert.Equal("MAX", Label("debugtext"));
		Assert.Equal(3, Data.LoadCharacterInfo(1).creed[10]);
		// Three more ads leave the count at 3 with MAX shown, and faith stays 1000, since no paid
		// raise was confirmed.
		Assert.Equal(1000, Data.LoadCharacterInfo(1).faith);
	}

	[Theory]
	[InlineData(1, 1, 2, 1)]
	[InlineData(1, 2, 1, 1)]
	[InlineData(1, 0, 3, 0)]
	[InlineData(2, 3, 5, 1)]
	public void ThePowersOfSkillsOneAndTwoGiveTheEpiphany(int hero, int power1, int power2, int epiphany)
	{
		CharacterDetail detail = new CharacterDetail(hero);
		// Power 3 is set first; each row then sets powers 1 and 2, and the epiphany follows from
		// hero and those two powers, with 1 and 2 giving the same result in either order.
		detail.SetPower3(4);
		detail.SetPower1(power1);
		detail.SetPower2(power2);
		Assert.Equal(epiphany, detail.activeEpiphany);
	}

	[Fact]
	public void LockedSealsAreNeitherShownNorSet()
	{
		// Only seal 1 is unlocked; the assertions pin which panel entries that shows and which can
		// be set.
		Continue(0, 1);
		Press("PrepareUI", "ShowSealPanel");
		Assert.Null(GameObject.Find("SealV"));
		Assert.NotNull(GameObject.Find("SealJ"));
		Press("SealPanel", "SelectSeal", "1");
		Assert.Null(GameObject.Find("activeBtn"));
		Press("SealPanel", "SelectSeal", "2");
		Assert.NotNull(GameObject.Find("activeBtn"));
	}

	[Fact]
	public void PowerExpLevelsUpAtAHundredPlusTwentyFivePerLevelAndFillsTheGauges()
	{
		NewGame();
		CharacterDetail all = Data.currentLufa;
		all.SetPower1(1); all.SetPower2(1); all.SetPower3(1);
		all.PowerGainExp(100);
		Assert.Equal(2, all.powerLevel[1]);
		// 100 exp into a hero whose three skills all take power 1 gives power 1 level 2 and
		// powerExp 75, which the panel shows as 50%.
		Assert.Equal(75, all.powerExp[1]);
		Press("PrepareUI", "ShowSkillPanel");
		Press("SkillPanel", "ChangeToLufa");
		Assert.Equal("50%", Label("PercentV"));
		Assert.Equal(0.5f, GameObject.Find("GaugeV").GetComponent<Image>().fillAmount);
		Assert.Equal(92.5f, GameObject.Find("BarV").GetComponent<Image>().rectTransform.sizeDelta.x);

		CharacterDetail two = new CharacterDetail(1);
		two.SetPower1(2); two.SetPower2(2); two.SetPower3(3);
		two.PowerGainExp(100);
		Assert.Equal(new[] { 25, 100 }, new[] { two.powerExp[2], two.powerExp[3] });

		// A large gain stops power 1 at level 10, with powerExp left at 350.
		all.PowerGainExp(5000);
		Assert.Equal(10, all.powerLevel[1]);
		Assert.Equal(350, all.powerExp[1]);
	}
}
