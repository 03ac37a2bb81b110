// The host's part of scene 3 for the fighting: the hero's hit volumes, shots and skill effects, the buff
// icons, the energy wire, the phantoms, and the prefabs the fight loads or spawns (the foes' attacks,
// explosions, essences, trap pieces). Scenes and prefabs are not written.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene3
{
	static readonly string[] BuffKinds = { "Damage", "Skill1", "Skill2", "Aura", "Energy", "Heal", "Guard", "Stack" };

	static partial void BuildFight()
	{
		GameObject hero = Chara.gameObject;
		// The hero and the companion are on layer "Ignore Raycast": sight lines end in their bodies.
		hero.layer = 2;
		Chara.subcharacter.collidersensor.gameObject.layer = 2;
		Chara.immortalEffect = Scene1.Hidden(hero, "ImmortalEffect");

		// "Aim" follows the pad (AttackDetection): Lufa's punch box, and where the shots leave from.
		GameObject aim = Scene1.Child(hero, "Aim");
		BoxCollider punchBox = aim.AddComponent<BoxCollider>();
		punchBox.isTrigger = true;
		punchBox.size = new Vector3(1.2f, 1f, 1.2f);
		AttackDetection atk = aim.AddComponent<AttackDetection>();
		atk.chara = Chara;
		atk.punchAoEEffect = Zone(null, "PunchAoE", 1f);
		atk.punchAoEEffect.AddComponent<AttackDetectionPunchAoE>();
		atk.punchAoEEffect.SetActive(false);

		// Lufa: the punch, skill 1's range wave, skill 2's blast, aura and launcher.
		LufaAttackController lufa = Chara.lufaSprite.GetComponent<LufaAttackController>();
		LufaSkillManager lufaSkill = hero.GetComponent<LufaSkillManager>();
		lufa.atk = lufaSkill.lufaAtk = atk;
		lufa.skill1RangeEffect = Shot(aim, "PunchRange", new Vector3(1.2f, 1f, 2f), false);
		lufa.skill1RangeEffect.AddComponent<AttackDetectionPunchRange>();
		lufa.skill2Effect = lufaSkill.skill2Effect = Zone(hero, "LufaBlast", 1.5f);
		lufa.aoe = lufa.skill2Effect.AddComponent<AttackDetectionAOE>();
		lufa.skill2Effect.AddComponent<SelfDestroy>();
		lufaSkill.auraCollider = Zone(hero, "LufaAura", 1.5f);
		lufaSkill.auraCollider.AddComponent<AttackDetectionAura>();
		lufa.skill2MeterEffect = Launcher(hero);
		// Lufa's clips: the combo (a first swing, then a second while a hit is queued), and her steps.
		Animator lufaAnim = Chara.lufaSprite.GetComponent<Animator>();
		Host.Clip(lufaAnim, "Punch", "atkcount>0 !atktwice", 0.4f).At(0f, "AtkStart").At(0.15f, "Damaging").At(0.3f, "StopDamaging").At(0.4f, "AttackCount");
		Host.Clip(lufaAnim, "Punch2", "atkcount>0 atktwice", 0.4f).At(0.15f, "Damaging2").At(0.4f, "StopAttack");
		Steps(Chara.lufaSprite);

		// Lufa's epiphanies: the wire, the sensors and blasts they switch on, the phantom.
		LufaEpiphany lufaEpiphany = hero.GetComponent<LufaEpiphany>();
		lufaEpiphany.atkDetection = atk;
		lufaEpiphany.lufaAnim = Chara.lufaSprite.GetComponent<Animator>();
		lufaEpiphany.wireHandle = Wire();
		lufaEpiphany.dotSensor = Zone(hero, "SoulHarvest", 2f);
		lufaEpiphany.dotSensor.AddComponent<DotSensor>();
		Scene1.OnShow(lufaEpiphany.dotSensor, "Harvest", 0.5f).At(0.5f, "CloseSelf");
		lufaEpiphany.enRecoveryAura = Zone(hero, "EnergyAura", 2f);
		lufaEpiphany.enRecoveryAura.AddComponent<EnergyRecoverySensor>().area = Scene1.Child(lufaEpiphany.enRecoveryAura, "Area");
		lufaEpiphany.electroSensor = Chara.electroSensor = Zone(hero, "Electro", 2f);
		lufaEpiphany.electroSensor.AddComponent<ElectroSensor>().area = Scene1.Child(Chara.electroSensor, "Area");
		lufaEpiphany.explosiveEffect = Zone(hero, "LufaExplosion", 2f);
		lufaEpiphany.explosiveEffect.GetComponent<Collider>().enabled = false;
		lufaEpiphany.explosiveEffect.AddComponent<AttackDetectionExplosive>().area = Scene1.Child(lufaEpiphany.explosiveEffect, "Area");
		lufaEpiphany.shockWaveEffect = Shot(aim, "ShockWave", new Vector3(1f, 1f, 1f), true);
		lufaEpiphany.shockWaveEffect.AddComponent<AttackDetectionShockWave>();
		lufaEpiphany.phantomCharacter = Phantom("Phantom");
		Chara.thornexplosionEffect = Zone(hero, "ThornExplosion", 1.5f);
		Chara.thornexplosionEffect.AddComponent<ADThrornExplosion>();

		// Herl: arrow, charged bolt, power shot and laser leave from Aim along its back (-forward).
		HerlAttackController herl = Chara.herlSprite.GetComponent<HerlAttackController>();
		HerlSkillManager herlSkill = hero.GetComponent<HerlSkillManager>();
		herl.skill3Effect = herlSkill.atk1Effect = Shot(aim, "Arrow", new Vector3(0.4f, 0.4f, 0.4f), true);
		herl.skill3Effect.AddComponent<AttackDetectionRangeAtk1>().arrowAoeEffect = Blast<ADRangeAtk1Explosive>("ArrowBlast", 1f);
		herl.skill4Effect = herlSkill.atk2Effect = Bolt(aim);
		herlSkill.explosiveEffect = herl.skill4Effect.GetComponent<AttackDetectionRangeAtk2>().explosiveEffect;
		herl.powershootEffect = Shot(aim, "PowerShot", new Vector3(0.5f, 0.5f, 3f), false);
		herl.powershootEffect.transform.localPosition = new Vector3(0, 0.2f, -1.5f);
		herl.powershootEffect.GetComponent<Collider>().enabled = false;
		herl.powershootEffect.AddComponent<ADPowerShooting>().chara = Chara;
		herl.laserEffect = Shot(aim, "Laser", new Vector3(0.4f, 0.5f, 4f), false);
		herl.laserEffect.transform.localPosition = new Vector3(0, 0.2f, -2f);
		herl.laserEffect.AddComponent<AttackDetectionLaser>();
		herl.chargingBtnEffect = Scene1.Hidden(Chara.chargeSum, "ChargingBtnEffect");
		herl.chargeEffect = Scene1.Hidden(hero, "ChargeEffect");
		herlSkill.inrangeSensor = Zone(hero, "InRangeSensor", 2f);
		herlSkill.inrangeSensor.AddComponent<EnemyInRangeSensor>();
		// Herl's clips: a shot (arrow, power shot or charged bolt) each turn while atk is on, the idle pose that
		// frees her to walk, and her steps.
		Animator herlAnim = Chara.herlSprite.GetComponent<Animator>();
		Host.Clip(herlAnim, "Shoot", "atk atkcount>0", 0.3f, true).At(0.15f, "CreateBolt").At(0.3f, "AtkEnd");
		Host.Clip(herlAnim, "Idle", "!atk !run", 1f, true).At(0f, "FreeFromShoot");
		Steps(Chara.herlSprite).At(0f, "ResetAtk");

		// Herl's epiphanies.
		HerlEpiphany herlEpiphany = hero.GetComponent<HerlEpiphany>();
		herlEpiphany.rangeatk1Effect = herl.skill3Effect;
		herlEpiphany.slowaoeEffect = Zone(null, "SlowAoe", 1.5f);
		herlEpiphany.slowaoeEffect.GetComponent<Collider>().enabled = false;
		herlEpiphany.slowaoeEffect.AddComponent<ADSlowAoe>();
		herlEpiphany.turretEffect = Zone(hero, "Turret", 3f);
		herlEpiphany.turretEffect.AddComponent<ADTurretSensor>().bullet = Shot(herlEpiphany.turretEffect, "TurretBullet", new Vector3(0.4f, 0.4f, 0.4f), true);
		herlEpiphany.turretEffect.GetComponent<ADTurretSensor>().bullet.AddComponent<ADTurretBullet>();
		herlEpiphany.acsEffect = Zone(hero, "AutoShoot", 3f);
		ADAutoShootSensor autoShoot = herlEpiphany.acsEffect.AddComponent<ADAutoShootSensor>();
		autoShoot.chargeshootEffct = herl.skill4Effect;
		autoShoot.area = Scene1.Child(herlEpiphany.acsEffect, "Area");
		herlEpiphany.haaEffect = Zone(hero, "AreaAttack", 2f);
		herlEpiphany.haaEffect.AddComponent<ADHerlAreaAtk>();
		herlEpiphany.thunderstromEffect = Zone(hero, "ThunderStorm", 3f);
		herlEpiphany.thunderstromEffect.AddComponent<ADThunderStormSensor>().area = Scene1.Child(herlEpiphany.thunderstromEffect, "Area");

		// The hope seal's phantom, copied for each summon.
		hero.GetComponent<SealManagment>().phantom = Phantom("SealPhantom");

		// The companion's attacks (its sprites' animation events).
		foreach (GameObject sprite in new[] { Chara.subcharacter.lufaSprite, Chara.subcharacter.herlSprite })
		{
			SubCharaAtkController hit = sprite.AddComponent<SubCharaAtkController>();
			hit.sbc = Chara.subcharacter;
			hit.atkEffect = Scene1.Child(Scene1.Child(sprite, "EffectPivot"), "AtkEffect").AddComponent<ParticleSystem>();
		}
		Strikes(Chara.subcharacter.lufaSprite, Chara.subcharacter.herlSprite);

		// The buff icon template: a child per kind (BuffIcon shows child "type", its timer under it) and the count.
		BuffIcon icon = Chara.buffManager.buffIcon.GetComponent<BuffIcon>();
		icon.iconSum = Scene1.Child(icon.gameObject, "Kinds");
		for (int i = 0; i < BuffKinds.Length; i++)
		{
			GameObject kind = Scene1.Child(icon.iconSum, "Buff" + BuffKinds[i]);
			kind.AddComponent<Text>().text = BuffKinds[i];
			Scene1.Hidden(kind, "Timer").AddComponent<Image>();
			kind.SetActive(false);
		}
		icon.countText = Scene1.Hidden(icon.gameObject, "BuffCount").AddComponent<Text>();
	}

	// The fight's prefabs, and the foes' and traps' parts added to the prefabs Scene3 registers.
	static partial void RegisterFightPrefabs()
	{
		// The project's physics setting: queries (sight lines, raycasts) do not hit triggers.
		Physics.queriesHitTriggers = false;

		GameObject explosion = Zone(null, "EnemyExplosion", 1.2f);
		explosion.GetComponent<Collider>().enabled = false;
		explosion.AddComponent<ADExplosive>();
		GameObject essential = Essential();
		for (int n = 1; n <= 5; n++)
		{
			EnemyData data = Enemies[n].GetComponent<EnemyData>();
			data.explosiveEffect = explosion;
			data.essential = essential;
			GameObject sprite = data.spriteRenderer.gameObject;
			// The foes' animators start ready for the chase; each attack clip plays while atk is on.
			Animator anim = sprite.GetComponent<Animator>();
			anim.SetBool("interruptable", true);
			switch (n)
			{
				case 1:
					sprite.AddComponent<Enemy1AtkController>();
					Host.Clip(anim, "Attack", "atk", 1f, true).At(0.1f, "AtkStart").At(0.5f, "Damaging").At(0.9f, "AtkEnd");
					break;
				case 2:
					GameObject arrow = Shot(null, "EnemyArrow", new Vector3(0.3f, 0.3f, 0.3f), true);
					arrow.transform.position = new Vector3(0, 0.3f, 0);
					arrow.AddComponent<AttackDetectionArrow>();
					arrow.SetActive(false);
					sprite.AddComponent<Enemy2AtkController>().arrow = arrow;
					Host.Clip(anim, "Draw", "atk", 1f, true).At(0.9f, "AtkEnd");
					break;
				case 4:
					GameObject bolt = Shot(null, "EnemyBolt", new Vector3(0.4f, 0.4f, 0.4f), true);
					bolt.AddComponent<ADEnemy4Atk>();
					sprite.AddComponent<Enemy4AtkController>().missleAtk = bolt;
					Host.Clip(anim, "Cast", "atk", 1.2f, true).At(0.8f, "CastSpell");
					break;
				case 5:
					Enemy5AtkController bomber = sprite.AddComponent<Enemy5AtkController>();
					bomber.smashEffect = Zone(Enemies[n], "Smash", 1f);
					bomber.smashEffect.AddComponent<ADSmash>();
					bomber.attackArea = Scene1.Hidden(Enemies[n], "AttackArea");
					Host.Clip(anim, "Smash", "atk", 1.2f, true).At(0.1f, "StopStep").At(0.6f, "Attack").At(1f, "ResumeStep").At(1.1f, "AttackEnd");
					break;
			}
		}

		// Traps: the arrow trap's four arrows, the fire trap's flames, the ice trap's frost.
		ArrowTrap arrows = ArrowTrapPrefab.GetComponent<ArrowTrap>();
		arrows.arrowN = TrapArrow("ArrowN");
		arrows.arrowE = TrapArrow("ArrowE");
		arrows.arrowW = TrapArrow("ArrowW");
		arrows.arrowS = TrapArrow("ArrowS");
		FireTrap fire = FireTrapPrefab.GetComponent<FireTrap>();
		fire.effect = Zone(FireTrapPrefab, "Fire", 0.6f);
		fire.effect.GetComponent<Collider>().enabled = false;
		fire.effect.AddComponent<Fire>().firetrap = fire;
		IceTrap ice = IceTrapPrefab.GetComponent<IceTrap>();
		ice.iceeffect = Zone(IceTrapPrefab, "Ice", 0.6f);
		ice.iceeffect.AddComponent<Ice>();
	}

	// An inactive object with a trigger sphere (a prefab when parent is null).
	static GameObject Zone(GameObject parent, string name, float radius)
	{
		GameObject go = parent == null ? Host.Prefab(name) : Scene1.Hidden(parent, name);
		Sensor(go, radius);
		return go;
	}

	// A hit box ahead of the parent (a prefab when parent is null); a moving one has a body.
	static GameObject Shot(GameObject parent, string name, Vector3 size, bool moving)
	{
		GameObject go = parent == null ? Host.Prefab(name) : Scene1.Hidden(parent, name);
		go.transform.localPosition = new Vector3(0, 0.2f, -0.4f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		if (moving) go.AddComponent<Rigidbody>().useGravity = false;
		return go;
	}

	// A blast prefab, inactive until its damage is set.
	static GameObject Blast<T>(string name, float radius) where T : Component
	{
		GameObject go = Zone(null, name, radius);
		go.AddComponent<T>();
		go.SetActive(false);
		return go;
	}

	// Herl's charged bolt: it homes on the first foe its "EnemySensor" meets, bursts on a foe, and a
	// pinball bolt blasts as it bounces.
	static GameObject Bolt(GameObject aim)
	{
		GameObject go = Shot(aim, "ChargedBolt", new Vector3(0.4f, 0.4f, 0.4f), true);
		AttackDetectionRangeAtk2 bolt = go.AddComponent<AttackDetectionRangeAtk2>();
		bolt.explosiveEffect = Blast<AttackDetectionRangeAtk2Explosive>("BoltBlast", 1.2f);
		bolt.explosiveEffect2 = Blast<ADRangeAtk2ExplosiveRepeat>("BoltBlastRepeat", 1.2f);
		bolt.explosiveEffect2.GetComponent<ADRangeAtk2ExplosiveRepeat>().area = Scene1.Child(bolt.explosiveEffect2, "Area");
		bolt.pinballExplosive = Zone(go, "PinballBlast", 1f);
		bolt.pinballExplosive.AddComponent<ADPinballExplosive>();
		Scene1.OnShow(bolt.pinballExplosive, "Blast", 0.25f).At(0.25f, "CloseSelf");
		bolt.buffparticle = Scene1.Hidden(go, "PinballParticle");
		GameObject sensor = Zone(go, "EnemySensor", 1f);
		sensor.SetActive(true);
		sensor.AddComponent<Rigidbody>().isKinematic = true;
		sensor.AddComponent<EnemySensor>().rigid = go.GetComponent<Rigidbody>();
		return go;
	}

	// Lufa's launcher: five swords (its first children) fall one by one on the area.
	static GameObject Launcher(GameObject hero)
	{
		GameObject go = Scene1.Hidden(hero, "Launcher");
		AttackDetectionRangeLuncher launcher = go.AddComponent<AttackDetectionRangeLuncher>();
		for (int i = 0; i < 5; i++)
		{
			GameObject sword = Zone(go, "Sword" + i, 0.4f);
			sword.AddComponent<Rigidbody>();
			ADSkill2HopeEnpower hit = sword.AddComponent<ADSkill2HopeEnpower>();
			hit.startParticle = Scene1.Child(sword, "Start");
			Scene1.Child(hit.startParticle, "SwordSprite").AddComponent<SpriteRenderer>();
			hit.expParticle = Scene1.Hidden(sword, "Burst");
		}
		launcher.area = Scene1.Child(go, "Area");
		return go;
	}

	// The energy wire (LufaEpiphany.wireHandle): drag the handle to the wire's end and let go.
	static GameObject Wire()
	{
		GameObject wire = Scene1.Child(Chara.wireSum, "Wire");
		wire.AddComponent<RectTransform>().sizeDelta = new Vector2(155, 20);
		GameObject handle = Scene1.Child(Chara.wireSum, "WireHandle");
		handle.AddComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
		handle.AddComponent<CanvasGroup>();
		handle.AddComponent<WireControl>().wire = wire.AddComponent<Image>();
		return handle;
	}

	// A phantom of the hero: it follows the hero and strikes the foe it picks (its sprites' animation events).
	static GameObject Phantom(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Rigidbody>().useGravity = false;
		SphereCollider sight = go.AddComponent<SphereCollider>();
		sight.isTrigger = true;
		sight.radius = 2f;
		PhantomController phantom = go.AddComponent<PhantomController>();
		phantom.chara = Chara;
		phantom.lufaSprite = Sprite(go, name + "Lufa");
		phantom.herlSprite = Sprite(go, name + "Herl");
		foreach (GameObject sprite in new[] { phantom.lufaSprite, phantom.herlSprite })
			sprite.AddComponent<PhantomAtkCotroller>().atkEffect = Scene1.Child(Scene1.Child(sprite, "EffectPivot"), "AtkEffect").AddComponent<ParticleSystem>();
		Strikes(phantom.lufaSprite, phantom.herlSprite);
		phantom.targetObj = null; // the foe it strikes, none at first
		phantom.timeFill = Rect(Scene1.Child(go, "TimeBar"), "TimeFill", 50, 6).AddComponent<Image>();
		go.SetActive(false);
		return go;
	}

	// A run clip with the two footsteps.
	static Host.AnimClip Steps(GameObject sprite)
	{
		return Host.Clip(sprite.GetComponent<Animator>(), "Run", "run", 0.5f, true).At(0.1f, "Step1").At(0.35f, "Step2");
	}

	// The clips of a companion's or phantom's two sprites: Lufa's double strike, Herl's bolt, their steps.
	static void Strikes(GameObject lufaSprite, GameObject herlSprite)
	{
		Host.Clip(lufaSprite.GetComponent<Animator>(), "Attack", "atk", 0.8f, true).At(0f, "AtkStart").At(0.3f, "Damaging1").At(0.5f, "Damaging2").At(0.8f, "AtkEnd");
		Host.Clip(herlSprite.GetComponent<Animator>(), "Attack", "atk", 0.8f, true).At(0f, "AtkStart").At(0.4f, "CreateBolt").At(0.8f, "AtkEnd");
		Steps(lufaSprite);
		Steps(herlSprite);
	}

	// An essence: bursts out, then homes on the hero, who picks it up.
	static GameObject Essential()
	{
		GameObject go = Zone(null, "Essential", 0.25f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Essential>();
		go.SetActive(false);
		return go;
	}

	static GameObject TrapArrow(string name)
	{
		GameObject go = Shot(ArrowTrapPrefab, name, new Vector3(0.3f, 0.3f, 0.3f), true);
		go.AddComponent<Arrow>().sprite = Scene1.Child(go, "Sprite").AddComponent<SpriteRenderer>();
		return go;
	}
}
