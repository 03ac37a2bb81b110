// The host's part of scene 0, the title screen: builds the objects the scene holds (scenes are not written).
// The title's buttons call UIManager's handlers: a player types "UImanager <Method>".
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
	public static void Build()
	{
		GameObject holder = new GameObject("DataHolder");
		holder.AddComponent<CharacterData>();
		holder.AddComponent<GameSetting>();
		holder.AddComponent<MapList>();
		holder.AddComponent<ScenarioData>();

		GameObject ui = new GameObject("UImanager");
		UIManager manager = ui.AddComponent<UIManager>();
		Scene1.Child(ui, "Background").AddComponent<MainMenuAccelerateEffect>();
		manager.opCanvas = Scene1.Child(ui, "opCanvas");
		manager.opCanvas.AddComponent<LogoSoundEffect>();
		manager.logo = Inactive(Scene1.Child(ui, "logo"));
		manager.startText = Label(ui, "startText");
		manager.continueText = Label(ui, "continueText");
		manager.systemText = Label(ui, "systemText");
		manager.challengeText = Label(ui, "challengeText");
		manager.quitBtn = Inactive(Scene1.Child(ui, "quitBtn"));
		manager.quitText = Label(manager.quitBtn, "quitText");
		manager.DarkPanel = Scene1.Child(ui, "DarkPanel").AddComponent<Image>();
		manager.DarkPanel.color = Color.clear;
		Inactive(manager.DarkPanel.gameObject);
		manager.allMask = Inactive(Scene1.Child(ui, "allMask"));
		manager.clear_game_once = Inactive(Scene1.Child(ui, "clear_game_once"));
		manager.chall_noticetext = Label(manager.clear_game_once, "chall_noticetext");

		// The save panel: three slots (empty until UIManager.LoadData fills them) and the dialog.
		GameObject save = Inactive(Scene1.Child(ui, "SavePanel"));
		manager.savepanel = save;
		manager.pageTitle = Label(save, "pageTitle");
		manager.slot1 = Slot(save, "Slot1");
		manager.slot2 = Slot(save, "Slot2");
		manager.slot3 = Slot(save, "Slot3");
		manager.DoubleCheck = Inactive(Scene1.Child(save, "DoubleCheck"));
		Label(manager.DoubleCheck, "Check");

		GameObject system = Inactive(Scene1.Child(ui, "SystemPanel"));
		manager.systempanel = system;
		SystemPanelManager1 options = system.AddComponent<SystemPanelManager1>();
		options.se = Scene1.Child(system, "SeSlider").AddComponent<Slider>();
		options.music = Scene1.Child(system, "MusicSlider").AddComponent<Slider>();
		options.showHealth = Label(system, "showHealth");
		options.showDamage = Label(system, "showDamage");
		options.optionTitle = Label(system, "optionTitle");
		options.musicTitle = Label(system, "musicTitle");
		options.seTitle = Label(system, "seTitle");
		options.healthTitle = Label(system, "healthTitle");
		options.damageTitle = Label(system, "damageTitle");

		manager.challengepanel = Challenge(ui, manager);

		Scene1.Splash();

		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.musicSource = Scene1.Child(sound, "Music").AddComponent<AudioSource>();
		soundManager.loopsfxSource = Scene1.Child(sound, "LoopSfx").AddComponent<AudioSource>();
		soundManager.typingSources = new[] { Scene1.Child(sound, "Typing").AddComponent<AudioSource>() };
	}

	// The challenge panel: the record list (an inactive slot template that ChallengePanelLoader clones
	// per record), the detail page and its delete check.
	static GameObject Challenge(GameObject ui, UIManager manager)
	{
		GameObject panel = Inactive(Scene1.Child(ui, "ChallengePanel"));
		ChallengePanelLoader loader = panel.AddComponent<ChallengePanelLoader>();
		manager.chall_titletext = Label(panel, "chall_titletext");
		loader.slotnumber = Label(panel, "slotnumber");
		loader.allMask = Inactive(Scene1.Child(panel, "allMask"));
		loader.darkMask = Scene1.Child(panel, "darkMask").AddComponent<Image>();
		Inactive(loader.darkMask.gameObject);

		GameObject slot = Inactive(Scene1.Child(Scene1.Child(panel, "List"), "dataslot"));
		loader.dataslot = slot;
		Scene1.Child(slot, "Lufa");
		Inactive(Scene1.Child(slot, "Herl"));
		Inactive(Scene1.Child(slot, "Clear"));
		for (int m = 1; m <= 3; m++)
		{
			GameObject might = Scene1.Child(slot, "Might" + m);
			for (int i = 1; i <= 5; i++) Inactive(Scene1.Child(might, "Power" + i));
		}
		slot.AddComponent<ChallengeSlotData>();
		slot.AddComponent<RecordButton>().loader = loader;

		GameObject page = Inactive(Scene1.Child(panel, "detailpage"));
		loader.detailpage = page;
		page.AddComponent<Animator>();
		// The "Hide" clip would end on this animation event: "detailpage CloseSelf".
		page.AddComponent<SelfDestroy>();
		loader.lufadetail = Scene1.Child(page, "lufadetail");
		loader.herldetail = Scene1.Child(page, "herldetail");
		loader.sealsum = Scene1.Child(page, "sealsum");
		for (int i = 1; i <= 5; i++) Inactive(Scene1.Child(loader.sealsum, "Seal" + i));
		loader.clearMark = Inactive(Scene1.Child(page, "clearMark"));
		loader.mightlevelSum = Scene1.Child(page, "mightlevelSum");
		for (int i = 1; i <= 5; i++) Label(loader.mightlevelSum, "Might" + i + "Level");
		loader.might1 = Scene1.Child(page, "might1").AddComponent<Image>();
		loader.might2 = Scene1.Child(page, "might2").AddComponent<Image>();
		loader.might3 = Scene1.Child(page, "might3").AddComponent<Image>();
		loader.epi_might1 = Scene1.Child(page, "epi_might1").AddComponent<Image>();
		loader.epi_might2 = Scene1.Child(page, "epi_might2").AddComponent<Image>();
		loader.killText = Label(page, "killText");
		loader.timeText = Label(page, "timeText");
		loader.skilltitleText = Label(page, "skilltitleText");
		loader.instructionText = Label(page, "instructionText");
		manager.chall_deletetext = Label(page, "chall_deletetext");
		manager.chall_starttext = Label(page, "chall_starttext");
		manager.chall_canceltext = Label(page, "chall_canceltext");
		loader.doublecheckpage = Inactive(Scene1.Child(page, "doublecheckpage"));
		manager.chall_deletechecktext = Label(loader.doublecheckpage, "chall_deletechecktext");
		return panel;
	}

	// The slot's button: passes the slot's ChallengeSlotData to ShowDetail, as its onClick does.
	// A clone, woken as the list's last child, names itself "Record1", "Record2", ... by its place
	// after the template, so that a player can type "Record1 ShowDetail".
	public class RecordButton : MonoBehaviour
	{
		public ChallengePanelLoader loader;

		void Awake()
		{
			gameObject.name = "Record" + (transform.parent.childCount - 1);
		}

		public void ShowDetail()
		{
			loader.ShowDetail(GetComponent<ChallengeSlotData>());
		}
	}

	static GameObject Slot(GameObject parent, string name)
	{
		GameObject slot = Scene1.Child(parent, name);
		slot.AddComponent<CanvasGroup>();
		Inactive(Scene1.Child(slot, "SaveData"));
		Scene1.Child(slot, "NoData");
		return slot;
	}

	static Text Label(GameObject parent, string name)
	{
		return Scene1.Child(parent, name).AddComponent<Text>();
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}
}
