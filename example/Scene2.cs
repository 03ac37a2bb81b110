// The host's part of scene 2, the prepare screen: builds the objects the scene holds (scenes are not
// written). DataHolder and SoundManager come from scene 0 and are kept across loads.
// The prepare screen's buttons call PrepareSceneUIManager's handlers: a player types "PrepareUI <Method>";
// the panels' buttons are "SkillPanel SetSkill 1", "SealPanel SelectSeal 2", "Creed1 IncreseLevel",
// "Ads ShowingAds", "Room12_13 ClickRoom", "MapSum Move", "SystemPanel ChangeHealthBar" ...
using UnityEngine;
using UnityEngine.UI;

public static class Scene2
{
	static readonly string[] powers = { "v", "j", "f", "w", "h" };
	static readonly string[] seals = { "SealV", "SealJ", "SealF", "SealW", "SealH" };

	public static void Build()
	{
		GameObject root = new GameObject("PrepareUI");
		PrepareSceneUIManager ui = root.AddComponent<PrepareSceneUIManager>();
		ui.dec_particle = Scene1.Child(root, "dec_particle");

		GameObject lufa = Scene1.Child(root, "Lufa");
		ui.lufaAnim = lufa.AddComponent<Animator>();
		ui.lufatext = Scene1.Label(lufa, "lufatext", "路法");
		ui.lufaSkill = Scene1.Child(lufa, "LufaSkill").AddComponent<Button>();
		ui.skilltext1 = Scene1.Label(ui.lufaSkill.gameObject, "skilltext1", "技能");
		GameObject herl = Scene1.Child(root, "Herl");
		ui.herlAnim = herl.AddComponent<Animator>();
		ui.herltext = Scene1.Label(herl, "herltext", "赫兒");
		ui.herlSkill = Scene1.Child(herl, "HerlSkill").AddComponent<Button>();
		ui.skilltext2 = Scene1.Label(ui.herlSkill.gameObject, "skilltext2", "技能");

		ui.creedPage = Scene1.Child(Scene1.Child(root, "CreedSum"), "CreedBtn").AddComponent<Button>();
		ui.creedtext = Scene1.Label(ui.creedPage.gameObject, "creedtext", "信條");
		ui.mapBtn = Scene1.Child(root, "MapBtn").AddComponent<Button>();
		ui.sysBtn = Scene1.Child(root, "SystemBtn").AddComponent<Button>();
		ui.sealBtn = Scene1.Child(root, "SealBtn");
		ui.initLog = Scene1.Hidden(root, "initLog");
		ui.firstroomtext = Scene1.Label(ui.initLog, "firstroomtext", "＊選擇角色＊\n(準備階段可更換)");
		ui.skipBtn = Scene1.Hidden(root, "skipBtn");
		ui.skiptutorialtext = Scene1.Label(ui.skipBtn, "skiptutorialtext", "跳過教學");

		// Rooms to advance: one key a room, the clones beside the original under "mapKeys".
		GameObject rooms = Scene1.Child(root, "Rooms");
		ui.setroomtext = Scene1.Label(rooms, "setroomtext", "前進房間");
		ui.increseMapBtn = Scene1.Child(rooms, "increseMapBtn");
		ui.decreseMapBtn = Scene1.Child(rooms, "decreseMapBtn");
		ui.mapKey = Scene1.Child(Scene1.Child(rooms, "mapKeys"), "mapKey");

		ui.goSum = Scene1.Child(root, "goSum");
		ui.goSum.AddComponent<Animator>();
		ui.goBtn = Scene1.Child(ui.goSum, "goBtn");
		ui.cancelbtntext = Scene1.Label(ui.goSum, "cancelbtntext", "取消");
		ui.allMask = Scene1.Hidden(root, "allMask");
		ui.darkMask = Scene1.Hidden(root, "darkMask").AddComponent<Image>();
		ui.doubleCheck = Scene1.Hidden(root, "DoubleCheck");
		ui.doublecheckText = Scene1.Label(ui.doubleCheck, "Check", "");
		ui.debugtext = Scene1.Label(root, "debugtext", "");

		SkillPanel(ui, root);
		SealPanel(ui, root);
		CreedPanel(ui, root);
		MapPanel(ui, root);
		ui.systemPanel = SystemPanel(root);
	}

	// Skills: Lufa's and Herl's parts with the slots "Skill1".."Skill3" (drop targets) and the
	// epiphany; the power icons "v".."h" (drag sources), the might gauges and the power bars.
	static void SkillPanel(PrepareSceneUIManager ui, GameObject root)
	{
		GameObject panel = Panel(root, "SkillPanel");
		ui.skillPanel = panel;
		SkillPanelController sp = panel.AddComponent<SkillPanelController>();
		sp.lufaPart = Scene1.Child(panel, "LufaPart");
		sp.herlPart = Scene1.Hidden(panel, "HerlPart");
		sp.titleText = ui.instrumenttitle = Scene1.Label(panel, "titleText", "說明");
		sp.skillText = ui.instrumenttext = Scene1.Label(panel, "skillText", "(選擇技能或力量以閱讀說明)");
		ui.charaskilltext = Scene1.Label(panel, "charaskilltext", "技能");
		ui.charamighttext = Scene1.Label(panel, "charamighttext", "力量");
		ui.skilllogtext = Scene1.Label(panel, "skilllogtext", "說明");
		sp.mightPanel = Scene1.Hidden(panel, "mightPanel");
		sp.mightText = Scene1.Label(sp.mightPanel, "mightText", "");
		sp.mightIconSum = Scene1.Child(sp.mightPanel, "mightIconSum");
		sp.mightSelectSum = Scene1.Child(sp.mightPanel, "mightSelectSum");
		for (int i = 0; i < 5; i++)
		{
			Scene1.Hidden(sp.mightIconSum, "Icon" + i);
			Scene1.Child(sp.mightSelectSum, "Select" + i);
		}
		ui.selectmighttext1 = Scene1.Label(sp.mightSelectSum, "selectmighttext1", "選擇");
		ui.selectmighttext2 = Scene1.Label(sp.mightPanel, "selectmighttext2", "選擇");
		sp.resetBtn = Scene1.Child(sp.mightPanel, "resetBtn");
		ui.resetmighttext = Scene1.Label(sp.resetBtn, "resetmighttext", "重置");

		sp.mightexpSum = Scene1.Child(panel, "mightexpSum");
		sp.mightlvlSum = Scene1.Child(panel, "mightlvlSum");
		sp.mightpercentSum = Scene1.Child(panel, "mightpercentSum");
		GameObject icons = Scene1.Child(panel, "Mights");
		GameObject gauges = Scene1.Child(panel, "Gauges");
		for (int i = 0; i < 5; i++)
		{
			string p = powers[i].ToUpper();
			Scene1.Child(Scene1.Child(sp.mightexpSum, "Exp" + p), "Fill").AddComponent<Image>();
			Scene1.Label(sp.mightlvlSum, "Level" + p, "");
			Scene1.Label(sp.mightpercentSum, "Percent" + p, "");

			GameObject dragged = Scene1.Child(icons, powers[i]);
			DragTarget icon = dragged.AddComponent<DragTarget>();
			icon.lufaSum = sp.lufaPart;
			icon.herlSum = sp.herlPart;
			icon.index = i + 1;
			icon.expBar = Scene1.Child(dragged, "Bar" + p).AddComponent<Image>();
			icon.level = Scene1.Label(dragged, "Lv" + p, "");

			GameObject gauge = Scene1.Child(gauges, "Gauge" + p);
			gauge.AddComponent<Image>();
			Scene1.Child(gauge, "Frame");
			Scene1.Label(gauge, "GaugeLv" + p, "");
			MightContainter might = gauge.AddComponent<MightContainter>();
			might.lufaSum = sp.lufaPart;
			might.herlSum = sp.herlPart;
			might.index = i + 1;
		}

		GameObject[] lufa = Skills(sp.lufaPart);
		GameObject[] herl = Skills(sp.herlPart);
		sp.lufaSkill1 = lufa[0]; sp.lufaSkill2 = lufa[1]; sp.lufaSkill3 = lufa[2]; sp.lufaSkill4 = lufa[3];
		sp.herlSkill1 = herl[0]; sp.herlSkill2 = herl[1]; sp.herlSkill3 = herl[2]; sp.herlSkill4 = herl[3];
		for (int k = 0; k < 3; k++)
		{
			LufaSkillSlot l = lufa[k].AddComponent<LufaSkillSlot>();
			l.empowered = lufa[k].transform.GetChild(0).GetComponent<Image>();
			l.eff = lufa[k].transform.GetChild(1).gameObject;
			l.skillPanel = sp;
			HerlSkillSlot h = herl[k].AddComponent<HerlSkillSlot>();
			h.empowered = herl[k].transform.GetChild(0).GetComponent<Image>();
			h.eff = herl[k].transform.GetChild(1).gameObject;
		}
	}

	// "Skill1".."Skill3": child 0 the power-coloured icon, child 1 the "emp effect"; "Epiphany":
	// children 0 and 1 mirror the powers of skills 1 and 2.
	static GameObject[] Skills(GameObject part)
	{
		GameObject[] skill = new GameObject[4];
		for (int k = 0; k < 3; k++)
		{
			skill[k] = Scene1.Child(part, "Skill" + (k + 1));
			Scene1.Child(skill[k], "Icon").AddComponent<Image>();
			GameObject eff = Scene1.Child(skill[k], "Eff");
			eff.AddComponent<Animator>();
			eff.AddComponent<Image>();
		}
		skill[3] = Scene1.Child(part, "Epiphany");
		Scene1.Child(skill[3], "Power1").AddComponent<Image>();
		Scene1.Child(skill[3], "Power2").AddComponent<Image>();
		return skill;
	}

	// Seals: the icons "SealV".."SealH" (shown when unlocked, dragged onto a seal slot), the marks
	// of the active seal, the set/remove buttons and the two seal slots.
	static void SealPanel(PrepareSceneUIManager ui, GameObject root)
	{
		GameObject panel = Panel(root, "SealPanel");
		ui.sealPanel = panel;
		SealPanelManager sm = panel.AddComponent<SealPanelManager>();
		ui.sealtitletext = Scene1.Label(panel, "sealtitletext", "聖印");
		sm.sealtitleText = Scene1.Label(panel, "sealtitleText", "");
		sm.sealinstuctionText = Scene1.Label(panel, "sealinstuctionText", "");
		sm.sealsum = Scene1.Child(panel, "sealsum");
		sm.sealbutton = Scene1.Child(panel, "sealbutton");
		GameObject[] icon = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			icon[i] = Scene1.Hidden(sm.sealsum, seals[i]);
			icon[i].AddComponent<Image>();
			icon[i].AddComponent<CanvasGroup>();
			icon[i].AddComponent<DragTargetSeal>();
			Scene1.Hidden(sm.sealbutton, "Actived" + seals[i]);
		}
		sm.activeBtn = Scene1.Child(panel, "activeBtn");
		ui.setsealbtntext = Scene1.Label(sm.activeBtn, "setsealbtntext", "設定");
		sm.removeBtn = Scene1.Hidden(panel, "removeBtn");
		ui.releasebtntext = Scene1.Label(sm.removeBtn, "releasebtntext", "解除");
		sm.activedEffect = Scene1.Hidden(panel, "activedEffect");
		sm.selectedEffect = Scene1.Child(panel, "selectedEffect");

		// A slot holds its frame as child 0 and the placed seal as child 1.
		GameObject l = Scene1.Child(panel, "LufaSealSlot");
		Scene1.Child(l, "Frame");
		LufaSealSlot ls = l.AddComponent<LufaSealSlot>();
		ls.v = icon[0]; ls.j = icon[1]; ls.f = icon[2]; ls.w = icon[3]; ls.h = icon[4];
		GameObject h = Scene1.Child(panel, "HerlSealSlot");
		Scene1.Child(h, "Frame");
		HerlSealSlot hs = h.AddComponent<HerlSealSlot>();
		hs.v = icon[0]; hs.j = icon[1]; hs.f = icon[2]; hs.w = icon[3]; hs.h = icon[4];
	}

	// Creeds: "Creed1".."Creed6" (ExpController, thisCount 0..5) sharing the faith count, and "Ads",
	// the rewarded ad for creed 6.
	static void CreedPanel(PrepareSceneUIManager ui, GameObject root)
	{
		GameObject panel = Panel(root, "CreedPanel");
		ui.creedPanel = panel;
		ui.creedtitletext = Scene1.Label(panel, "creedtitletext", "信條");
		ui.faithtext = Scene1.Label(panel, "faithtext", "信仰");
		Text faith = Scene1.Label(panel, "Faith", "");
		ExpController creed = null;
		for (int i = 0; i < 6; i++)
		{
			string n = (i + 1).ToString();
			GameObject c = Scene1.Child(panel, "Creed" + n);
			creed = c.AddComponent<ExpController>();
			creed.thisCount = i;
			creed.creedExp = Scene1.Child(c, "Exp" + n).AddComponent<Slider>();
			creed.creedExp.maxValue = 100;
			creed.creedLevel = Scene1.Label(c, "Level" + n, "0");
			creed.expNum = Scene1.Label(c, "ExpNum" + n, "");
			creed.allFaith = faith;
			creed.titleText = Scene1.Label(c, "Title" + n, "");
			creed.mainText = Scene1.Label(c, "Text" + n, "");
			creed.btnSum = Scene1.Hidden(c, "btnSum" + n);
		}
		ShowAds ads = Scene1.Child(panel, "Ads").AddComponent<ShowAds>();
		ads.creed6 = creed;
		ads.debugtext = ui.debugtext;
	}

	// The map: "MapSum" (MapRoomLoader) makes a cell from the "room" template for every room and a
	// boss mark from the "bossMark" template for every boss room; the marks the cells place.
	static void MapPanel(PrepareSceneUIManager ui, GameObject root)
	{
		GameObject panel = Panel(root, "MapPanel");
		ui.mapPanel = panel;
		ui.mapinfotext = Scene1.Label(panel, "mapinfotext", "＊點擊房間以閱讀資訊＊");
		GameObject sum = Scene1.Child(panel, "MapSum");
		MapRoomLoader loader = sum.AddComponent<MapRoomLoader>();
		GameObject teleport = Scene1.Hidden(panel, "teleportMark");
		ui.movetext = Scene1.Label(teleport, "movetext", "移動");
		GameObject info = Scene1.Hidden(panel, "roomInfoMark");
		ui.mapsizetext = Scene1.Label(info, "mapsizetext", "大小");
		GameObject player = Scene1.Child(panel, "playerMark");

		GameObject room = Scene1.Hidden(panel, "room");
		room.AddComponent<Image>();
		room.AddComponent<Button>();
		Scene1.Hidden(room, "home");
		MapRoomInfo cell = room.AddComponent<MapRoomInfo>();
		cell.mapSum = sum;
		cell.teleportMark = teleport;
		cell.roomInfoMark = info;
		cell.playerMark = player;
		cell.mapinfoSize = Scene1.Label(info, "mapinfoSize", "");
		cell.e1 = Scene1.Child(info, "e1").GetComponent<RectTransform>();
		cell.e2 = Scene1.Child(info, "e2").GetComponent<RectTransform>();
		cell.er = Scene1.Child(info, "er").GetComponent<RectTransform>();
		room.AddComponent<RoomName>();
		loader.room = room;

		GameObject mark = Scene1.Hidden(panel, "bossMark");
		mark.AddComponent<BossMapMark>().mapSum = sum;
		loader.bossMark = mark;
	}

	// A cell's button: names a clone after its grid cell, "Room12_13", so that a player can type
	// "Room12_13 ClickRoom" (MapRoomLoader places cell (x, y) at ((x-12)*roomSize, (y-12)*roomSize)).
	public class RoomName : MonoBehaviour
	{
		void Awake()
		{
			float size = GetComponentInParent<MapRoomLoader>().roomSize;
			Vector3 p = transform.localPosition;
			gameObject.name = "Room" + (12 + (int)System.Math.Round(p.x / size)) + "_" + (12 + (int)System.Math.Round(p.y / size));
		}
	}

	// The options panel of the prepare screen and of the dungeon's pause: volumes, toggles, language;
	// the Abort and Exit labels' objects hold their Buttons.
	public static GameObject SystemPanel(GameObject root)
	{
		GameObject panel = Scene1.Child(root, "SystemPanel");
		SystemPanelManager2 sys = panel.AddComponent<SystemPanelManager2>();
		sys.se = Scene1.Child(panel, "SeSlider").AddComponent<Slider>();
		sys.music = Scene1.Child(panel, "MusicSlider").AddComponent<Slider>();
		sys.showHealth = Scene1.Label(panel, "showHealth", "");
		sys.showDamage = Scene1.Label(panel, "showDamage", "");
		sys.optionTitle = Scene1.Label(panel, "optionTitle", "");
		sys.musicTitle = Scene1.Label(panel, "musicTitle", "");
		sys.seTitle = Scene1.Label(panel, "seTitle", "");
		sys.healthTitle = Scene1.Label(panel, "healthTitle", "");
		sys.damageTitle = Scene1.Label(panel, "damageTitle", "");
		sys.abort = Scene1.Label(panel, "abort", "");
		sys.abort.gameObject.AddComponent<Button>();
		sys.exit = Scene1.Label(panel, "exit", "");
		sys.exit.gameObject.AddComponent<Button>();
		return panel;
	}

	// A panel with the Animator that plays "Hide" and the SelfDestroy whose CloseSelf that clip ends on.
	public static GameObject Panel(GameObject root, string name)
	{
		GameObject panel = Scene1.Hidden(root, name);
		Host.Clip(panel.AddComponent<Animator>(), "Hide", null, 0.3f).At(0.3f, "CloseSelf");
		panel.AddComponent<SelfDestroy>();
		return panel;
	}
}
