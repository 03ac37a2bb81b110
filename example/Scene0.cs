// The host's part of scene 0, the title screen: builds the objects the scene holds (scenes are not written).
// The title's buttons call UIManager's handlers: a player types "UImanager <Method>".
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
	/// <summary>
	/// Builds every object, field and component that the title screen's scripts reach; Challenge
	/// fills UIManager fields too, so it runs after the manager exists.
	/// </summary>
	public static void Build()
	{
		// One object carries all four data components, so any of them can find the others on the
		// same GameObject.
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
		// The opening's clip: its sound, then it closes as the title's logo comes (6.5 s).
		Scene1.OnShow(manager.opCanvas, "Opening", 6.5f).At(0.5f, "PlaySound").At(6.5f, "CloseSelf");
		manager.logo = Scene1.Hidden(ui, "logo");
		manager.startText = Scene1.Label(ui, "startText", "");
		manager.continueText = Scene1.Label(ui, "continueText", "");
		manager.systemText = Scene1.Label(ui, "systemText", "");
		manager.challengeText = Scene1.Label(ui, "challengeText", "");
		manager.quitBtn = Scene1.Hidden(ui, "quitBtn");
		manager.quitText = Scene1.Label(manager.quitBtn, "quitText", "");
		// The dark panel starts inactive and fully transparent (Color.clear).
		manager.DarkPanel = Scene1.Hidden(ui, "DarkPanel").AddComponent<Image>();
		manager.DarkPanel.color = Color.clear;
		manager.allMask = Scene1.Hidden(ui, "allMask");
		manager.clear_game_once = Scene1.Hidden(ui, "clear_game_once");
		// The notice text sits under clear_game_once, so it stays hidden until that parent is
		// switched on.
		manager.chall_noticetext = Scene1.Label(manager.clear_game_once, "chall_noticetext", "");

		// The save panel: three slots (empty until UIManager.LoadData fills them) and the dialog.
		GameObject save = Scene1.Hidden(ui, "SavePanel");
		manager.savepanel = save;
		manager.pageTitle = Scene1.Label(save, "pageTitle", "");
		// Each slot starts with SaveData hidden and NoData shown; see Slot below.
		manager.slot1 = Slot(save, "Slot1");
		manager.slot2 = Slot(save, "Slot2");
		manager.slot3 = Slot(save, "Slot3");
		manager.DoubleCheck = Scene1.Hidden(save, "DoubleCheck");
		// No field keeps this label; scripts can reach it only by its name under DoubleCheck.
		Scene1.Label(manager.DoubleCheck, "Check", "");

		GameObject system = Scene1.Hidden(ui, "SystemPanel");
		manager.systempanel = system;
		// The options component sits on the inactive SystemPanel, so its Awake waits until the
		// panel is shown.
		SystemPanelManager1 options = system.AddComponent<SystemPanelManager1>();
		options.se = Scene1.Child(system, "SeSlider").AddComponent<Slider>();
		options.music = Scene1.Child(system, "MusicSlider").AddComponent<Slider>();
		options.showHealth = Scene1.Label(system, "showHealth", "");
		options.showDamage = Scene1.Label(system, "showDamage", "");
		options.optionTitle = Scene1.Label(system, "optionTitle", "");
		options.musicTitle = Scene1.Label(system, "musicTitle", "");
		options.seTitle = Scene1.Label(system, "seTitle", "");
		options.healthTitle = Scene1.Label(system, "healthTitle", "");
		options.damageTitle = Scene1.Label(system, "damageTitle", "");

		manager.challengepanel = Challenge(ui, manager);

		// The returned SplashSceen is not kept; it is a root object rather than a child of
		// UImanager.
		Scene1.Splash();

		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.musicSource = Scene1.Child(sound, "Music").AddComponent<AudioSource>();
		soundManager.loopsfxSource = Scene1.Child(sound, "LoopSfx").AddComponent<AudioSource>();
		// The typing sources form a one-element array.
		soundManager.typingSources = new[] { Scene1.Child(sound, "Typing").AddComponent<AudioSource>() };
	}

	// The challenge panel: the record list (an inactive slot template that ChallengePanelLoader clones
	// per record), the detail page and its delete check.
	static GameObject Challenge(GameObject ui, UIManager manager)
	{
		GameObject panel = Scene1.Hidden(ui, "ChallengePanel");
		ChallengePanelLoader loader = panel.AddComponent<ChallengePanelLoader>();
		manager.chall_titletext = Scene1.Label(panel, "chall_titletext", "");
		loader.slotnumber = Scene1.Label(panel, "slotnumber", "");
		loader.allMask = Scene1.Hidden(panel, "allMask");
		loader.darkMask = Scene1.Hidden(panel, "darkMask").AddComponent<Image>();

		// The template is the list's first child, so clones added after it count from 1 in
		// RecordButton's naming.
		GameObject slot = Scene1.Hidden(Scene1.Child(panel, "List"), "dataslot");
		loader.dataslot = slot;
		// A slot starts with Lufa shown and Herl and Clear hidden.
		Scene1.Child(slot, "Lufa");
		Scene1.Hidden(slot, "Herl");
		Scene1.Hidden(slot, "Clear");
		// This gives three might groups, each with five hidden power marks, so 15 marks in all.
		for (int m = 1; m <= 3; m++)
		{
			GameObject might = Scene1.Child(slot, "Might" + m);
			for (int i = 1; i <= 5; i++) Scene1.Hidden(might, "Power" + i);
		}
		slot.AddComponent<ChallengeSlotData>();
		// ChallengeSlotData sits on the same object, so ShowDetail's GetComponent finds it; clones
		// copy both components and the loader link.
		slot.AddComponent<RecordButton>().loader = loader;

		// CloseDetailPage plays the page's "Hide".
		GameObject page = Scene2.Panel(panel, "detailpage");
		loader.detailpage = page;
		loader.lufadetail = Scene1.Child(page, "lufadetail");
		loader.herldetail = Scene1.Child(page, "herldetail");
		loader.sealsum = Scene1.Child(page, "sealsum");
		for (int i = 1; i <= 5; i++) Scene1.Hidden(loader.sealsum, "Seal" + i);
		loader.clearMark = Scene1.Hidden(page, "clearMark");
		loader.mightlevelSum = Scene1.Child(page, "mightlevelSum");
		// These five level labels are not stored in fields and are found by name under
		// mightlevelSum.
		for (int i = 1; i <= 5; i++) Scene1.Label(loader.mightlevelSum, "Might" + i + "Level", "");
		loader.might1 = Scene1.Child(page, "might1").AddComponent<Image>();
		loader.might2 = Scene1.Child(page, "might2").AddComponent<Image>();
		loader.might3 = Scene1.Child(page, "might3").AddComponent<Image>();
		loader.epi_might1 = Scene1.Child(page, "epi_might1").AddComponent<Image>();
		loader.epi_might2 = Scene1.Child(page, "epi_might2").AddComponent<Image>();
		loader.killText = Scene1.Label(page, "killText", "");
		loader.timeText = Scene1.Label(page, "timeText", "");
		loader.skilltitleText = Scene1.Label(page, "skilltitleText", "");
		loader.instructionText = Scene1.Label(page, "instructionText", "");
		// UIManager's challenge texts live on the detail page, so they are visible only while the
		// page is.
		manager.chall_deletetext = Scene1.Label(page, "chall_deletetext", "");
		manager.chall_starttext = Scene1.Label(page, "chall_starttext", "");
		manager.chall_canceltext = Scene1.Label(page, "chall_canceltext", "");
		// The delete check starts hidden inside the page.
		loader.doublecheckpage = Scene1.Hidden(page, "doublecheckpage");
		manager.chall_deletechecktext = Scene1.Label(loader.doublecheckpage, "chall_deletechecktext", "");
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
			// With the template as child 0, the first clone appended makes childCount 2 and gets
			// "Record1"; a second makes 3 and gets "Record2". The inactive template's Awake does
			// not run, so it keeps "dataslot".
			gameObject.name = "Record" + (transform.parent.childCount - 1);
		}

		public void ShowDetail()
		{
			// The loader does the work; this only hands over the slot's data component.
			loader.ShowDetail(GetComponent<ChallengeSlotData>());
		}
	}

	/// <summary>
	/// A save slot has a CanvasGroup, a hidden SaveData child and a shown NoData child, and it is
	/// returned so the caller can store it.
	/// </summary>
	static GameObject Slot(GameObject parent, string name)
	{
		GameObject slot = Scene1.Child(parent, name);
		slot.AddComponent<CanvasGroup>();
		Scene1.Hidden(slot, "SaveData");
		Scene1.Child(slot, "NoData");
		return slot;
	}
}
