// The host's part of scene 3 for the bosses, the mission's end, death, the pause, the last gate and
// the final trial, the ending and the challenge run: the objects the director and the UI show for
// them, and the prefabs they load, with the clips whose animation events drive them. Players type
// "ScenarioDirector EndMission", "EmergencyEffect DoAlive", "UI ActiveSystemPanel", "Typer Talking",
// ... (the handlers the scene's buttons call).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene3
{
	static partial void BuildBosses() { Bosses.Build(); }
	static partial void RegisterBossPrefabs() { Bosses.Register(); }

	// Nested, so that its helpers' names stay apart from the other parts of the builder.
	static class Bosses
	{
		public static void Build()
		{
			GameObject ui = UI.gameObject;

			// The boss's life bar (found as "BossLife" by the bosses); BossSum marks bosses J, F, W, H, 6.
			GameObject life = Rect(MainUI, "BossLife", 400, 20);
			Director.bosslifeBar = life;
			Marks(life, "BossSum", "BossJ", "BossF", "BossW", "BossH", "Boss6");
			Scene1.Child(life, "LifeSlider").AddComponent<Slider>();
			Scene1.Child(life, "LifeText").AddComponent<Text>();
			Director.getsealEffect = Scene1.Hidden(EffectCanvas, "GetSealEffect");
			Marks(Director.getsealEffect, "SealSum", "SealV", "SealJ", "SealF", "SealW", "SealH");

			// The boss room's portal: the whole floor, so the boss is summoned once, as the hero comes in;
			// under the barriers, which stand only while the room is uncleared.
			GameObject portal = Scene1.Child(Director.bossmapBarrierSum, "BossRoomPortal");
			BoxCollider floor = portal.AddComponent<BoxCollider>();
			floor.isTrigger = true;
			floor.size = new Vector3(40, 4, 40);
			portal.AddComponent<BossRoomPortal>();

			Director.scorePage = ScorePage(ui);
			Emergency(ui);
			Pause(ui);

			// The last gate in the first room, its confirm ("ScenarioDirector DoEnterLastRoom"), the final
			// room's light and pillar, the waves' summoning effect and counter, the clear logo.
			Director.lastgate = Scene1.Hidden(Creator.firstRoom, "LastGate");
			SphereCollider gate = Director.lastgate.AddComponent<SphereCollider>();
			gate.isTrigger = true;
			gate.radius = 1f;
			GameObject confirm = Scene1.Hidden(MainUI, "LastGateConfirm");
			Director.lastgate.AddComponent<LastGate>().confirmbtns = confirm;
			UI.starttrialtext = Label(confirm, "StartTrialText", "開始最終試煉？");
			Director.finalLight = Scene1.Hidden(Creator.finalMap, "FinalLight");
			Director.finalPillar = Scene1.Child(Creator.finalMap, "FinalPillar");
			Director.finalPillar.transform.position = new Vector3(0, -3, 0);
			Director.summonEffect = Host.Prefab("SummonEffect");
			Director.summonEffect.AddComponent<ParticleSystem>();
			Director.summonEffect.SetActive(false);
			Director.waveNote = Label(Scene1.Hidden(MainUI, "WaveNote"), "WaveText", "");
			Director.gameclearLogo = Logo("GameClearLogo", "GAME CLEAR");

			// The challenge run's clock, kill count, countdown and the tombstones' respawn counter.
			Director.timecounter = Scene1.Hidden(MainUI, "TimeCounter");
			Director.timecounterText = Label(Director.timecounter, "TimeText", "00:00");
			Director.killcounter = Scene1.Hidden(MainUI, "KillCounter");
			Director.killcounterText = Label(Director.killcounter, "KillText", "0");
			Director.countdown = Scene1.Hidden(EffectCanvas, "CountDown");
			ChallengeCountDown count = Director.countdown.AddComponent<ChallengeCountDown>();
			Scene1.OnShow(Director.countdown, "CountDown", 3.5f).At(3f, "PopLight");
			count.maintext = Label(Director.countdown, "CountText", "");
			count.lightimage = Scene1.Child(Director.countdown, "Light").AddComponent<Image>();
			Director.tombcounter = Host.Prefab("RespawnCounter");
			Director.tombcounter.AddComponent<RespawnCounter>().counter = Label(Director.tombcounter, "Count", "");
		}

		static void Marks(GameObject parent, string name, params string[] marks)
		{
			GameObject sum = Scene1.Child(parent, name);
			foreach (string mark in marks) Scene1.Hidden(sum, mark);
		}

		static Text Label(GameObject parent, string name, string text)
		{
			Text label = Rect(parent, name, 100, 30).AddComponent<Text>();
			label.text = text;
			return label;
		}

		// The score page: its clip fires ShowPanel, which counts the numbers up; Next is
		// "ScenarioDirector EndMission". A key per room cleared, a gauge ("fill", "level") per power.
		static GameObject ScorePage(GameObject ui)
		{
			GameObject page = Scene1.Child(ui, "ScorePage");
			ScorePanel score = page.AddComponent<ScorePanel>();
			score.keySum = Scene1.Child(page, "KeySum");
			for (int i = 0; i < 3; i++) Scene1.Hidden(score.keySum, "Key" + i);
			score.timetext = Label(page, "TimeLabel", "時間");
			score.fevertext = Label(page, "FeverLabel", "狂熱");
			score.killnumtext = Label(page, "KillLabel", "擊殺");
			score.mighttext = Label(page, "MightLabel", "力量");
			score.faithtext = Label(page, "FaithLabel", "信仰");
			score.timeText = Label(page, "Time", "");
			score.fervorText = Label(page, "Fervor", "");
			score.enemyText = Label(page, "Kills", "");
			score.mightSum = Scene1.Child(page, "MightSum");
			Text[] levels = new Text[5];
			Image[] fills = new Image[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject might = Scene1.Child(score.mightSum, "Might" + (i + 1));
				fills[i] = Scene1.Child(might, "fill").AddComponent<Image>();
				levels[i] = Label(might, "level", "0");
			}
			score.might1Level = levels[0]; score.might2Level = levels[1]; score.might3Level = levels[2];
			score.might4Level = levels[3]; score.might5Level = levels[4];
			score.might1Exp = fills[0]; score.might2Exp = fills[1]; score.might3Exp = fills[2];
			score.might4Exp = fills[3]; score.might5Exp = fills[4];
			score.faithBar = Rect(page, "FaithBar", 0, 20).AddComponent<Image>();
			score.faithText = Label(page, "Faith", "");
			score.lufaImage = Scene1.Child(page, "LufaImage");
			score.herlImage = Scene1.Child(page, "HerlImage");
			score.nextBtn = Scene1.Child(page, "NextBtn");
			score.nextBtn.AddComponent<Button>();
			score.nextBtn.SetActive(false);
			Scene1.OnShow(page, "Show", 1f).At(0.2f, "PlayMusic").At(1f, "ShowPanel");
			page.SetActive(false);
			return page;
		}

		// The warning overlay and the revive panel: "EmergencyEffect DoAlive" (a creed-6 charge),
		// "EmergencyEffect ShowAd" (a rewarded ad), "EmergencyEffect GiveUp".
		static void Emergency(GameObject ui)
		{
			GameObject go = Scene1.Child(ui, "EmergencyEffect");
			go.AddComponent<Animator>();
			EmergencyEffect emergency = go.AddComponent<EmergencyEffect>();
			emergency.sce_director = Director;
			emergency.chara = Chara;
			emergency.dietext = Label(go, "DieText", "你倒下了").gameObject;
			emergency.dietext.SetActive(false);
			emergency.reviveSum = Scene1.Hidden(go, "ReviveSum");
			Label(emergency.reviveSum, "Chance", "");
			Scene1.Child(emergency.reviveSum, "Revive").AddComponent<Button>();
			emergency.adReveive = Scene1.Child(emergency.reviveSum, "AdRevive").AddComponent<Button>();
			emergency.adReveive.interactable = false;
			emergency.countText = Label(emergency.reviveSum, "CountText", "");

			GameObject effect = Host.Prefab("ReviveEffect");
			LufaAuraTriggerEffect aura = effect.AddComponent<LufaAuraTriggerEffect>();
			aura.swordImage = Rect(effect, "Sword", 50, 200).AddComponent<Image>();
			aura.expParticle = Scene1.Child(effect, "Burst").AddComponent<ParticleSystem>();
			aura.expCollider = Scene1.Hidden(effect, "Push");
			effect.SetActive(false);
			emergency.reviveEffect = effect;
		}

		// The options panel ("UI ActiveSystemPanel" stops time, "SystemPanel Confirm" resumes) with Abort
		// and Exit ("UI Abort" / "UI BackToMain", then "UI ConfirmDoubleCheck" or "UI CloseDoubleCheck").
		static void Pause(GameObject ui)
		{
			GameObject panel = Scene2.SystemPanel(ui);
			panel.SetActive(false);
			UI.systempanel = panel;
			UI.doubleCheck = Scene1.Child(ui, "DoubleCheck");
			UI.doublecheckText = Label(UI.doubleCheck, "DoubleCheckText", "");
			UI.darkPanel = Director.darkPanel;
		}

		// Layers of the project's collision matrix: a foe's sight (its notice radius) never meets a
		// boss's body, so the foes a boss calls walk up to it to sacrifice themselves.
		const int SightLayer = 8, BossLayer = 9;

		public static void Register()
		{
			Physics.IgnoreLayerCollision(SightLayer, BossLayer);
			for (int n = 1; n <= 5; n++) Enemies[n].GetComponent<EnemyData>().eyesightObj.layer = SightLayer;
			Host.RegisterPrefab("Prefeb/Object/BossV", BossV());
			Host.RegisterPrefab("Prefeb/Object/BossJ", BossJ());
			Host.RegisterPrefab("Prefeb/Object/BossF", BossF());
			Host.RegisterPrefab("Prefeb/Object/BossW", BossW());
			Host.RegisterPrefab("Prefeb/Object/BossH", BossH());
			Host.RegisterPrefab("Prefeb/Object/Boss6", Boss6());
			Host.RegisterPrefab("Prefeb/Object/BossVShow", Show<Boss1ShowSound>("BossVShow", "Fallen", "Sword", "Hand", "Swing"));
			Host.RegisterPrefab("Prefeb/Object/BossJShow", Show<Boss2ShowSound>("BossJShow", "Fallen", "Charge", "Sword"));
			Host.RegisterPrefab("Prefeb/Object/BossFShow", Show<Boss3ShowSound>("BossFShow", "Fallen", "Shield", "TakeShield", "Sword"));
			Host.RegisterPrefab("Prefeb/Object/BossWShow", Show<Boss4ShowSound>("BossWShow", "Fallen", "Sword", "Salute", "Swing"));
			Host.RegisterPrefab("Prefeb/Object/BossHShow", Show<Boss5ShowSound>("BossHShow", "Fallen", "Sword", "Shield"));
			GameObject bishop = Host.Prefab("DummyBishop");
			Sprite(bishop, "Bishop");
			Host.RegisterPrefab("Prefeb/Object/DummyBishop", bishop);

			// The challenge's score page: its clip fires ReadyShowScore, which shows the kills and time
			// after a second of flicker.
			GameObject page = Host.Prefab("ChallengeScorePage");
			Scene1.OnShow(page, "Show", 1f).At(0.2f, "PlayMusic").At(1f, "ReadyShowScore");
			ChallengePage challenge = page.AddComponent<ChallengePage>();
			challenge.killText = Label(page, "KillText", "");
			challenge.timeText = Label(page, "TimeText", "");
			Host.RegisterPrefab("Prefeb/UI/ChallengeScorePage", page);

			// The ending: "Ending(Clone) ScrollDown" pages the text, "Ending(Clone) BackToMainMenu".
			GameObject ending = Host.Prefab("Ending");
			EndingFrame frame = ending.AddComponent<EndingFrame>();
			frame.back_picture = Scene1.Child(ending, "BackPicture").AddComponent<Image>();
			frame.rectScrollBar = Scene1.Child(ending, "ScrollBar").AddComponent<Scrollbar>();
			frame.scroll_upBtn = Scene1.Child(ending, "ScrollUp").AddComponent<Button>();
			frame.scroll_downBtn = Scene1.Child(ending, "ScrollDown").AddComponent<Button>();
			frame.scroll_downBtn.interactable = false;
			frame.mainFrame = Rect(ending, "MainFrame", 600, 400);
			frame.mainframetransform = frame.mainFrame.GetComponent<RectTransform>();
			frame.textRect = Scene1.Child(frame.mainFrame, "TextRect");
			frame.titleText = Label(frame.textRect, "Title", "THE END");
			frame.endingtext = Label(frame.textRect, "EndingText", "恭喜！\n你已完成劇情模式！\n現在可以遊玩挑戰模式！");
			frame.endBtn = Scene1.Child(ending, "EndBtn");
			foreach (GameObject hidden in new[] { frame.mainFrame, frame.textRect, frame.endBtn,
				frame.up_particle = Scene1.Child(ending, "UpParticle"), frame.low_particle = Scene1.Child(ending, "LowParticle"),
				frame.backparticle = Scene1.Child(ending, "BackParticle") })
				hidden.SetActive(false);
			Host.RegisterPrefab("Prefeb/UI/Ending", ending);
		}

		// A boss's entrance, whose clip plays its sounds over the 3 s before the director removes it.
		static GameObject Show<T>(string name, params string[] sounds) where T : Component
		{
			GameObject go = Host.Prefab(name);
			go.AddComponent<T>();
			Host.AnimClip clip = Scene1.OnShow(go, "Show", 3f);
			for (int i = 0; i < sounds.Length; i++) clip.At(0.3f + 0.8f * i, sounds[i]);
			return go;
		}

		// A clip on the Animator of the attack controller's object (the boss's sprite), which gets its events.
		static Host.AnimClip Clip(Component atk, string state, string when, float length, bool loop = false)
		{
			return Host.Clip(atk.GetComponent<Animator>(), state, when, length, loop);
		}

		// The swing of bosses V, J, F and H: the step pauses for the wind-up, the blow lands, AtkEnd frees
		// the boss for the chase; it loops, for a boss that swings again before the clip has ended. The walk
		// resumes the step too, should a swing be cut before its ResumeStep.
		static void Melee(Component atk, string damaging)
		{
			Clip(atk, "Attack", "atk", 0.9f, true).At(0f, "PauseStep").At(0.2f, "AtkStart").At(0.45f, damaging)
				.At(0.6f, "ResumeStep").At(0.8f, "AtkEnd");
			Clip(atk, "Run", "run", 0.5f).At(0f, "ResumeStep");
		}

		// An attack volume that reports to its boss: a template inside the boss, so each copy reports to its own.
		static T Inside<T>(GameObject volume, GameObject boss) where T : Component
		{
			volume.transform.SetParent(boss.transform);
			return volume.GetComponent<T>();
		}

		// An attack volume: a trigger that its script hurts the hero with, moved by its Rigidbody.
		// Volumes the game fills in before switching on are inactive.
		static GameObject Volume<T>(string name, float radius, bool active) where T : Component
		{
			GameObject go = Host.Prefab(name);
			go.AddComponent<Rigidbody>().useGravity = false;
			SphereCollider area = go.AddComponent<SphereCollider>();
			area.isTrigger = true;
			area.radius = radius;
			go.AddComponent<T>();
			go.SetActive(active);
			return go;
		}

		static GameObject Swing(string name)
		{
			GameObject go = Volume<AttackDetectionSwing>(name, 0.6f, false);
			go.AddComponent<Animator>();
			Scene1.Child(go, "Wave");
			return go;
		}

		static GhostEffect Ghost(GameObject boss)
		{
			GhostEffect ghost = Scene1.Child(boss, "Ghost").AddComponent<GhostEffect>();
			ghost.targetSprite = boss.GetComponent<EnemyData>().spriteRenderer;
			ghost.targetBody = boss.GetComponent<Rigidbody>();
			ghost.ghostingSprite = Scene1.Child(ghost.gameObject, "GhostSprite").AddComponent<SpriteRenderer>();
			ghost.ghostingFrequency = 0.1f;
			return ghost;
		}

		// An area on the boss that turns on for its special move.
		static T Area<T>(GameObject boss, string name, float radius) where T : Component
		{
			GameObject go = Scene1.Hidden(boss, name);
			Sensor(go, radius);
			return go.AddComponent<T>();
		}

		// A boss's body on the boss layer; its animator starts ready for the chase.
		static GameObject BossBody(string name, int type)
		{
			GameObject go = Body(name, type, 0.5f);
			go.layer = BossLayer;
			go.GetComponent<EnemyData>().spriteRenderer.GetComponent<Animator>().SetBool("interruptable", true);
			return go;
		}

		// Valor: chases, grips, spins as a whirlwind dropping bombs (a vacuum in phase 2).
		static GameObject BossV()
		{
			GameObject go = BossBody("BossV", 7);
			Boss1Controller boss = go.AddComponent<Boss1Controller>();
			Boss1AtkController atk = go.GetComponent<EnemyData>().spriteRenderer.gameObject.AddComponent<Boss1AtkController>();
			atk.swingEffect = Swing("Boss1Swing");
			Melee(atk, "Damaging");
			boss.attackcontroller = atk;
			boss.ghostEffect = Ghost(go);
			boss.whirlwindEffect = Area<ADWhirlWind>(go, "WhirlWind", 1f).gameObject;
			boss.vacuum = Area<ADVacuum>(go, "Vacuum", 5f);
			GameObject bomb = Volume<ADBoss1ValorBomb>("ValorBomb", 0.4f, true);
			bomb.tag = "SkillEffect";
			ADBoss1ValorBomb valor = bomb.GetComponent<ADBoss1ValorBomb>();
			valor.burningground = Volume<ADBoss1BurningGround>("BurningGround", 0.8f, false);
			valor.explosiveEffecr2 = Volume<ADExplosive>("BombExplosion", 1.5f, true);
			boss.valorbomb = bomb;
			return go;
		}

		// Justice: chases and chops, lays lights that buff whoever stands in them, chains explosions.
		static GameObject BossJ()
		{
			GameObject go = BossBody("BossJ", 8);
			Boss2Controller boss = go.AddComponent<Boss2Controller>();
			boss.bufflightEffect = Volume<Boss2BuffLight>("BuffLight", 1.5f, true);
			Boss2AtkController atk = go.GetComponent<EnemyData>().spriteRenderer.gameObject.AddComponent<Boss2AtkController>();
			atk.explosiveEffect = Volume<ADBoss2Explosive>("Boss2Explosion", 1f, true);
			atk.shockwaveEffect = Volume<ADBoss2Shockwave>("Boss2Shockwave", 0.8f, false);
			atk.chopEffect = Volume<ADBoss2Chop>("Boss2Chop", 0.8f, false);
			Scene1.OnShow(atk.explosiveEffect, "Explode", 1.5f).At(1.5f, "CloseSelf");
			Melee(atk, "Damaging");
			// The special's clip sets off the chain of explosions on the hero.
			Clip(atk, "Special", "special", 9.5f).At(0.5f, "Explosive");
			return go;
		}

		// Fortitude: a shielded aura; drops the shield at the centre to rain strikes that leave glue.
		static GameObject BossF()
		{
			GameObject go = BossBody("BossF", 9);
			Boss3Controller boss = go.AddComponent<Boss3Controller>();
			ADBoss3AuraEffect aura = Area<ADBoss3AuraEffect>(go, "Aura", 1.5f);
			aura.gameObject.SetActive(true);
			aura.boss3Data = go.GetComponent<EnemyData>();
			boss.auraEffect = aura.gameObject;
			boss.rangeAtk = Volume<ADTombAtk>("Boss3Strike", 0.5f, false);
			boss.targetmark = Host.Prefab("TargetMark");
			boss.glueEffect = Volume<ADBoss3Glue>("Glue", 0.8f, true);
			Boss3AtkController atk = go.GetComponent<EnemyData>().spriteRenderer.gameObject.AddComponent<Boss3AtkController>();
			atk.swingEffect = Swing("Boss3Swing");
			atk.explosiveEffect = Area<ADBoss3Explosive>(go, "Explosion", 2f).gameObject;
			atk.explosiveEffect.GetComponent<ADBoss3Explosive>().boss3 = boss;
			atk.healEffect = Scene1.Hidden(go, "Heal");
			Melee(atk, "Damaging1");
			// The special: the shield thrown down, the heal until the controller's HealEnd (9 s), the shield
			// taken back.
			Clip(atk, "Special", "special", 11.5f).At(0.2f, "ThrowShield").At(0.6f, "SpecialEnd").At(1f, "HealStart")
				.At(10.5f, "TakeShield").At(11f, "ShieldSlam");
			return go;
		}

		// Wisdom: a mana meter raises its damage; slices, then slides away and throws chasers.
		static GameObject BossW()
		{
			GameObject go = BossBody("BossW", 10);
			Boss4Controller boss = go.AddComponent<Boss4Controller>();
			boss.manaBar = Rect(go.GetComponent<EnemyData>().hudCanvas, "ManaBar", 0, 6).AddComponent<Image>();
			Boss4AtkController atk = go.GetComponent<EnemyData>().spriteRenderer.gameObject.AddComponent<Boss4AtkController>();
			atk.sliceEffect = Swing("Boss4Slice");
			atk.stabEffect = Volume<ADStab>("Boss4Stab", 0.4f, false);
			Inside<ADStab>(atk.stabEffect, go).boss4 = boss;
			atk.ghostEffect = Ghost(go);
			GameObject chaser = Volume<ADBoss4Chaser>("Boss4Chaser", 0.4f, false);
			GameObject zone = Volume<ADBoss4ChaserAoe>("Boss4VoidZone", 1f, false);
			GameObject bolt = Scene1.Hidden(zone, "WisdomBolt");
			bolt.AddComponent<Rigidbody>().useGravity = false;
			bolt.AddComponent<SphereCollider>().isTrigger = true;
			bolt.AddComponent<ADBoss4WisdomAtk>();
			zone.GetComponent<ADBoss4ChaserAoe>().wisdombolt = bolt;
			chaser.GetComponent<ADBoss4Chaser>().aoeEffect = zone;
			atk.chaserEffect = chaser;
			// A slice, then (AtkEnd sets "atkdagger") a stab, or the chaser thrown after the slide.
			Clip(atk, "Slice", "atk !atkdagger", 0.6f).At(0.1f, "Targeting").At(0.35f, "Slice").At(0.6f, "AtkEnd");
			Clip(atk, "Stab", "atk atkdagger", 0.7f).At(0.1f, "Targeting").At(0.2f, "ChargingEffect").At(0.45f, "Stab")
				.At(0.7f, "DaggerEnd");
			Clip(atk, "Special", "special", 2f).At(0.3f, "ShowLight").At(1.2f, "ShowVoidZone");
			return go;
		}

		// Hope: speeds up to berserk; each 15% of its health lost calls shielders and spearmen that
		// sacrifice themselves to it.
		static GameObject BossH()
		{
			GameObject go = BossBody("BossH", 11);
			Boss5Controller boss = go.AddComponent<Boss5Controller>();
			boss.ghostEffect = Ghost(go);
			boss.summonEffect = Scene1.Hidden(go, "Summoning");
			boss.enemy1 = Enemies[1];
			boss.enemy2 = Enemies[2];
			Boss5AtkController atk = go.GetComponent<EnemyData>().spriteRenderer.gameObject.AddComponent<Boss5AtkController>();
			atk.swingEffect = Swing("Boss5Swing");
			atk.boss5 = boss;
			Melee(atk, "Damaging");
			Clip(atk, "Special", "special", 1.5f).At(0.1f, "SpecialStart");
			return go;
		}

		// The bishop: gains the five powers one by one (a fifth of its health each) from the lights.
		static GameObject Boss6()
		{
			GameObject go = BossBody("Boss6", 12);
			EnemyData data = go.GetComponent<EnemyData>();
			Boss6Controller boss = go.AddComponent<Boss6Controller>();
			boss.shadow = data.shadow.gameObject;
			boss.ghostEffect = Ghost(go);
			boss.gainpowerEffect = Scene1.Hidden(go, "GainPower");
			Marks(boss.gainpowerEffect, "SealSum", "SealV", "SealJ", "SealF", "SealW", "SealH");
			boss.buffEffect = Scene1.Hidden(go, "Buff");
			boss.justiceBuffEffect = Scene1.Hidden(go, "JusticeBuff");
			boss.power_lights = new List<GameObject>();
			for (int i = 0; i < 5; i++) boss.power_lights.Add(Host.Prefab("PowerLight" + i));
			boss.power_lights_generated = new List<GameObject>();
			boss.boss6Atkcontroller = Bishop(data, "Boss6");
			Inside<ADBoss6Atk>(boss.boss6Atkcontroller.basic_atkEffect, go).boss6 = boss;

			GameObject orb = Body("JusticeOrb", 13, 0.5f);
			orb.GetComponent<SphereCollider>().isTrigger = true;
			orb.AddComponent<ADBoss6JusticeOrb>().explosiveEffect = Scene1.Hidden(orb, "Explosion");
			boss.justice_orb = orb;
			GameObject fortitude = Volume<ADBoss6FortitudeOrb>("FortitudeOrb", 0.5f, true);
			ADBoss6FortitudeOrb falling = fortitude.GetComponent<ADBoss6FortitudeOrb>();
			falling.count_downText = Label(fortitude, "CountDown", "");
			falling.count_downText.gameObject.AddComponent<Animator>();
			falling.areaEffect = Volume<ADBoss6FortitudeDamage>("FortitudeArea", 1.5f, true);
			boss.fortitude_orb = fortitude;
			boss.wisdomAtk = Volume<ADBoss6WisdomAtk>("WisdomWave", 1f, false);
			boss.save_zone = Host.Prefab("SaveZone");
			for (int i = 0; i < 4; i++) Scene1.Hidden(boss.save_zone, "Zone" + i);
			GameObject frame = Rect(data.hudCanvas, "ManaFrame", 80, 6);
			boss.manaBar = Rect(frame, "ManaBar", 0, 6).AddComponent<Image>();
			frame.SetActive(false);

			// The phantom bishops of the hope power: four at the corners, each with its own attack.
			GameObject phantoms = Host.Prefab("PhantomBishops");
			for (int i = 0; i < 4; i++)
			{
				GameObject phantom = Body("Phantom" + i, 14, 0.4f);
				phantom.transform.SetParent(phantoms.transform);
				phantom.transform.position = new Vector3(i < 2 ? 4 : -4, 0, i % 2 == 0 ? 4 : -4);
				phantom.AddComponent<PhantomBishopController>().boss6Atk = Bishop(phantom.GetComponent<EnemyData>(), "Phantom");
				Scene1.Child(phantom, "LevelUpEffect").AddComponent<ParticleSystem>();
			}
			phantoms.SetActive(false);
			boss.phantomBishops = phantoms;
			return go;
		}

		static Boss6AtkController Bishop(EnemyData data, string name)
		{
			Boss6AtkController atk = data.spriteRenderer.gameObject.AddComponent<Boss6AtkController>();
			atk.basic_atkEffect = Volume<ADBoss6Atk>(name + "Bolt", 0.4f, false);
			atk.phantom_atkEffect = Volume<ADBoss6PhantomAtk>(name + "PhantomBolt", 0.4f, false);
			atk.valor_atkEffect = Volume<ADBoss6ValorAtk>(name + "ValorBeam", 0.5f, false);
			// AtkBreak sets "ready" at once, or once a valor beam's aim is taken; then the bolt or beam.
			Clip(atk, "Attack", "atk !ready", 0.4f).At(0.1f, "AtkStart").At(0.3f, "AtkBreak");
			Clip(atk, "Cast", "atk ready", 0.5f).At(0.2f, "Damaging").At(0.5f, "AtkEnd");
			return atk;
		}
	}
}
