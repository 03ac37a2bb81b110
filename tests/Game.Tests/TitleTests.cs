// The title screen (scene 0), built by the example's scene builder: the player's actions first, then
// the rules under them.
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	static GameObject Holder { get { return GameObject.Find("DataHolder"); } }
	static UIManager Title { get { return GameObject.Find("UImanager").GetComponent<UIManager>(); } }
	static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// Each press targets UImanager and is followed by one step.
	/// </summary>
	static void Press(string method, params string[] args) { World.Press("UImanager", method, args); Host.Step(); }

	// The next start of the game on the same save folder.
	static void Restart(string folder)
	{
		Host.Reset();
		World.Register();
		// The save folder is set before Start, so startup reads the files the previous run wrote
		// there.
		Host.SaveFolder = folder;
		Host.Start(0);
		Host.Step();
	}

	// A slot written as New Game writes it, without going to scene 2.
	static void Slot(int n, int faith = 0)
	{
		// Writes both the map and the character data for slot n, which Saved and Filled require.
		Holder.GetComponent<MapList>().CreatMapList(n);
		CharacterData data = Holder.GetComponent<CharacterData>();
		data.CreateCharacter(n);
		data.currentFaith = faith;
		data.SaveCharacterInfo();
	}

	// Behind the genuine check: the save panel as UIManager.SavePanel leaves it, in its Continue mode.
	static void ContinueMode()
	{
		// Sets the private saveload field to true, Continue mode, and then fills the slots with
		// LoadData. If the field is renamed, GetField returns null and SetValue throws.
		typeof(UIManager).GetField("saveload", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Title, true);
		World.Press("UImanager", "LoadData");
	}

	static bool Filled(int n)
	{
		// A slot counts as filled when its SaveData child is active.
		return Title.savepanel.transform.Find("Slot" + n + "/SaveData").gameObject.activeSelf;
	}

	static bool Saved(string folder, int n)
	{
		// A slot is saved only when both mapinfoN.dat and charainfoN.dat exist.
		return File.Exists(Path.Combine(folder, "mapinfo" + n + ".dat")) && File.Exists(Path.Combine(folder, "charainfo" + n + ".dat"));
	}

	[Fact]
	public void StartUpReadsSettingsAndSlotsThenShowsLogoAndIntroMusic()
	{
		string folder = Play.Start(0);
		// Before any setting is saved the label is in the default language; after the restart,
		// language 2 shows "NEW GAME".
		Assert.Equal("新遊戲", Label("startText"));
		GameSetting setting = Holder.GetComponent<GameSetting>();
		setting.selectedLanguage = 2;
		setting.musicVolume = 0.8f;
		setting.SaveSetting();
		Slot(2);

		Restart(folder);
		Assert.Equal("NEW GAME", Label("startText"));
		Assert.Equal(0.8f, SoundManager.instance.musicSource.volume);
		Assert.True(Holder.GetComponent<CharacterData>().GetSlot2());
		// The logo is absent at first and appears only after about 7 s, together with the intro
		// music.
		Assert.Null(GameObject.Find("logo"));
		Host.Run(7.1f);
		Assert.NotNull(GameObject.Find("logo"));
		Assert.True(SoundManager.instance.musicSource.isPlaying);
		Assert.Same(Title.bgm_intro, SoundManager.instance.musicSource.clip);
	}

	[Fact]
	public void NewGameWritesTheSlotAndGoesToThePrepareScene()
	{
		string folder = Play.Start(0);
		Play.NewGame(1);
		Assert.True(Saved(folder, 1));
		Assert.Equal(2, Host.LoadedScene);
	}

	[Fact]
	public void ContinueMakesTheSlotCurrentAndGoesToThePrepareScene()
	{
		string folder = Play.Start(0);
		Slot(3, 42);
		Restart(folder);
		// After the restart faith is 0 until Continue loads slot 3's 42.
		Assert.Equal(0, Holder.GetComponent<CharacterData>().currentFaith);
		ContinueMode();
		Assert.True(Filled(3));
		Press("SelectSaveSlot3");
		Press("Confirm");
		Host.Run(3f);
		Assert.Equal(2, Host.LoadedScene);
		Assert.Equal(42, Holder.GetComponent<CharacterData>().currentFaith);
	}

	[Fact]
	public void DeleteRemovesBothFilesAndShowsNoData()
	{
		string folder = Play.Start(0);
		Slot(1);
		ContinueMode();
		Press("DeleteCheck1");
		Press("Confirm");
		Assert.False(File.Exists(Path.Combine(folder, "mapinfo1.dat")));
		Assert.False(File.Exists(Path.Combine(folder, "charainfo1.dat")));
		Assert.False(Filled(1));
		Assert.True(Title.slot1.transform.Find("NoData").gameObject.activeSelf);
	}

	[Fact]
	public void OptionsAreSavedAndReadAtTheNextStart()
	{
		string folder = Play.Start(0);
		Press("SystemPanel");
		Assert.Equal("系統", Label("optionTitle"));
		// The sliders are changed through their value setter, and the panel reads them when
		// refreshed or confirmed.
		World.Press("MusicSlider", "set_value", "0.9");
		World.Press("SystemPanel", "RefreshMusicVolume");
		Assert.Equal(0.9f, SoundManager.instance.musicSource.volume);
		World.Press("SeSlider", "set_value", "0.1");
		World.Press("SystemPanel", "ChangeHealthBar");
		// ChangeHealthBar switches the health bar from its default on to Off.
		Assert.Equal("Off", Label("showHealth"));
		World.Press("SystemPanel", "Confirm");
		Assert.Null(GameObject.Find("SystemPanel"));

		Restart(folder);
		GameSetting setting = Holder.GetComponent<GameSetting>();
		Assert.Equal(0.9f, setting.musicVolume);
		Assert.Equal(0.1f, setting.seVolume);
		Assert.False(setting.showHealthBar);
		// Damage numbers were not touched, so they keep their default true.
		Assert.True(setting.showDamageNumber);
	}

	[Fact]
	public void LanguageSwitchesTheLabelsAndIsSaved()
	{
		string folder = Play.Start(0);
		Press("SetLanguage", "2");
		Assert.Equal("CONTINUE", Label("continueText"));
		Restart(folder);
		Assert.Equal("CONTINUE", Label("continueText"));
		Press("SetLanguage", "1");
		Assert.Equal("繼   續", Label("continueText"));
	}

	[Fact]
	public void LockedChallengeShowsTheNotice()
	{
		Play.Start(0);
		Press("ChallengeMode");
		Assert.Equal("你必須先完成普通模式", Label("chall_noticetext"));
		Press("CloseNotice");
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("clear_game_once"));
		Assert.Null(GameObject.Find("ChallengePanel"));
	}

	// Challenge unlocked with one Herl record (powers 3 and 5: epiphany 1, seal 2), as a clear leaves it.
	static void Unlock(string folder)
	{
		GameSetting setting = Holder.GetComponent<GameSetting>();
		CharacterDetail herl = new CharacterDetail(2);
		herl.SetPower1(3);
		herl.SetPower2(5);
		setting.isactivechallenge = true;
		setting.selectedLanguage = 2;
		setting.AddCharacterToList(herl, 2, new int[] { 0, 1, 0, 0, 0 });
		Restart(folder);
		Press("ChallengeMode");
		Host.Run(0.5f);
	}

	[Fact]
	public void UnlockedChallengeListsShowsAndDeletesARecord()
	{
		string folder = Play.Start(0);
		Unlock(folder);
		// The challenge text turns the colour (1, 200/255, 0) once the mode is unlocked.
		Assert.Equal(new Color(1f, 200f / 255f, 0f, 1f), Title.challengeText.color);
		// One record is filled out of 30 places.
		Assert.Equal("1/30", Label("slotnumber"));
		World.Press("Record1", "ShowDetail");
		Assert.Equal("00:00", Label("timeText"));
		World.Press("ChallengePanel", "HerlSkill1");
		Assert.Equal("Herl skill 1", Label("skilltitleText"));
		World.Press("ChallengePanel", "ShowMight", "1");
		// ShowMight with index 1 shows the second might.
		Assert.Equal("Might 2", Label("skilltitleText"));
		World.Press("ChallengePanel", "Seal");
		Assert.Equal("Seal J", Label("skilltitleText"));
		World.Press("ChallengePanel", "Epiphany");
		Assert.Equal("Herl epiphany 1", Label("skilltitleText"));
		World.Press("ChallengePanel", "ShowDoubleCheck");
		World.Press("ChallengePanel", "DeleteRecord");
		Host.Step();
		Assert.Null(GameObject.Find("Record1"));
		Restart(folder);
		Assert.Empty(Holder.GetComponent<GameSetting>().recordlist);
	}

	[Fact]
	public void ChallengeRunStartsInTheDungeon()
	{
		string folder = Play.Start(0);
		Unlock(folder);
		World.Press("Record1", "ShowDetail");
		World.Press("ChallengePanel", "SetCharacter");
		Host.Run(3f);
		Assert.Equal(3, Host.LoadedScene);
		Assert.True(Holder.GetComponent<ScenarioData>().isChallenge);
		Assert.Equal(2, Holder.GetComponent<CharacterData>().GetActiveCharacter());
	}

	[Fact]
	public void QuitEndsTheRun()
	{
		Play.Start(0);
		Press("QuitGame");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LoadingSceneShowsProgressThenFadesOut()
	{
		Play.Start(0);
		Press("SelectSaveSlot1");
		Press("Confirm");
		// Confirm first loads scene 1, the loading scene, which then moves on to scene 2.
		Assert.Equal(1, Host.LoadedScene);
		Host.Run(1f);
		Assert.Equal("100%", SplashSceen.instance.loadingnumber.text);
		Assert.Equal(2, Host.LoadedScene);
		Assert.True(SplashSceen.instance.background.gameObject.activeSelf);
		Host.Run(1f);
		Assert.False(SplashSceen.instance.background.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// The scene already active loads again without the loading scene.
		SplashSceen.instance.LoadScene(2);
		Host.Step();
		Assert.Equal(2, Host.LoadedScene);
		Assert.False(SplashSceen.instance.progressbar.gameObject.activeSelf);
		Host.Run(2.5f);
		Assert.False(SplashSceen.instance.background.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	// A corrupt settings file leaves the defaults and a corrupt slot reads as empty; the start goes on.
	[Fact]
	public void CorruptSettingsAndSlotFilesReadAsDefaultsAndAnEmptySlot()
	{
		string folder = Play.Start(0);
		Slot(1);
		Slot(2);
		// Corrupting only charainfo1.dat leaves mapinfo1.dat intact, so the slot test below checks
		// the character file alone.
		File.WriteAllText(Path.Combine(folder, "gamesetting.dat"), "broken");
		File.WriteAllText(Path.Combine(folder, "charainfo1.dat"), "broken");
		Restart(folder);
		Assert.Equal("新遊戲", Label("startText"));
		// Slot 1 reads as empty while slot 2 stays filled, and startup still shows the default
		// label.
		Assert.False(Holder.GetComponent<CharacterData>().GetSlot1());
		Assert.True(Holder.GetComponent<CharacterData>().GetSlot2());
	}

	// Music played while a fade-out runs goes on at the set volume, which its fade-in reaches.
	[Fact]
	public void MusicPlayedDuringAFadeOutKeepsPlayingAtTheSetVolume()
	{
		Play.Start(0);
		Host.Run(7.1f);
		SoundManager.instance.MusicFadeOut();
		Host.Run(1f);
		SoundManager.instance.PlaySingleMusic(Title.bgm_intro, true, true);
		Host.Run(3f);
		Assert.True(SoundManager.instance.musicSource.isPlaying);
		Assert.Equal(0.3f, SoundManager.instance.musicSource.volume);
	}

	[Fact]
	public void SlotIsCreatedOnlyWhenNeitherFileExists()
	{
		string folder = Play.Start(0);
		// An empty mapinfo1.dat on its own prevents creation: no charainfo1.dat is written and the
		// map file stays at 0 bytes.
		File.WriteAllText(Path.Combine(folder, "mapinfo1.dat"), "");
		Press("SelectSaveSlot1");
		Press("Confirm");
		Assert.False(File.Exists(Path.Combine(folder, "charainfo1.dat")));
		Assert.Equal(0, new FileInfo(Path.Combine(folder, "mapinfo1.dat")).Length);
	}

	[Fact]
	public void SlotShowsFilledOnlyWhenBothReportIt()
	{
		string folder = Play.Start(0);
		// Only the character data is created for slot 1, with no map file, so slot 1 does not show
		// as filled.
		Holder.GetComponent<CharacterData>().CreateCharacter(1);
		Slot(2);
		ContinueMode();
		Assert.False(Filled(1));
		Assert.True(Filled(2));
	}

	[Fact]
	public void PendingDeleteWinsOverTheMode()
	{
		string folder = Play.Start(0);
		Slot(2);
		Press("DeleteCheck2");
		Press("Confirm");
		Assert.False(File.Exists(Path.Combine(folder, "mapinfo2.dat")));
		Assert.False(File.Exists(Path.Combine(folder, "charainfo2.dat")));
		// Without Continue mode, Confirm after DeleteCheck2 deletes both files and stays on scene
		// 0.
		Assert.Equal(0, Host.LoadedScene);
	}
}
