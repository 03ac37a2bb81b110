// Fighting in the dungeon (scene 3), built by the example's scene builders: the player's actions
// first, then the rules under them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
	static GameObject Holder { get { return GameObject.Find("DataHolder"); } }
	static CharacterData Data { get { return Holder.GetComponent<CharacterData>(); } }
	static ScenarioData Mission { get { return Holder.GetComponent<ScenarioData>(); } }
	static CharaController Chara { get { return GameObject.Find("Character").GetComponent<CharaController>(); } }
	static BuffManager Buffs { get { return Chara.buffManager; } }
	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	/// <summary>
	/// One frame runs after each press so its effect is in place before the test reads it.
	/// </summary>
	static void Press(string name, string method, params string[] args) { World.Press(name, method, args); Host.Step(); }

	// A new game whose next room is a small one of foe type 1..5 (no tombs, no traps unless given),
	// entered as Lufa or Herl after setup (powers, seal) has run on the saved data.
	static void Fight(int foe, bool herl = false, Action<CharacterData> setup = null, params int[] traps)
	{
		Play.Start(0);
		Play.NewGame(1);
		MapList maps = Holder.GetComponent<MapList>();
		maps.SkipFirstRoom();
		World.Press("PrepareUI", herl ? "SelectHerl" : "SelectLufa");
		// setup runs after the hero is chosen and before Go, on the saved data the fight scene
		// will read.
		if (setup != null) setup(Data);
		// The first uncompleted MapID 0 room is rebuilt with one map type, a candle stick, no
		// tombs, one trap per given type and enemy set foe - 1, so foes 1 to 5 become sets 0 to 4.
		Map room = maps.GetCurrentMapList().Cast<Map>().First(m => m.MapID == 0 && !m.Completed);
		room.MType = new MapType(0);
		room.MType.Info.Add(0);
		room.CStick = new CandleStick(0);
		room.TStones = new List<TombStone>();
		room.Traps = traps.Select(t => new Trap(0, t)).ToList();
		room.REnemys = new RoomEnemy(foe - 1);
		maps.TeleportRoom(room.posX, room.posY);
		Play.Go();
	}

	static float Amount(string buff)
	{
		// First throws when no buff icon has that name.
		return Buffs.buffList.Select(b => b.GetComponent<BuffIcon>()).First(b => b.buffName == buff).amount;
	}

	// The room's first foe, put this far from the hero (Aim's default way is -x: the hero is turned).
	static EnemyData Foe(float dx, float dz = 0)
	{
		// Index 0 is whichever enemy the search returns first; the step lets the moved foe be seen
		// before the test goes on.
		EnemyData foe = All<EnemyData>()[0];
		foe.transform.position = Chara.transform.position + new Vector3(dx, 0, dz);
		Host.Step();
		return foe;
	}

	[Fact]
	public void LufaPunchesBlastsAndDrawsTheWire()
	{
		Fight(1);
		EnemyData foe = Foe(-0.7f);
		Press("LufaSprite", "AttackRepeat");
		Host.Run(0.16f);
		// At 0.7 units, 0.16 s of punching takes 140 to 170 health, leaves energy at 145, and
		// floats a number beginning with 1.
		Assert.InRange(foe.maxHealth - foe.currentHealth, 140, 170);
		Assert.Equal(145, Chara.currentEnergy);
		Assert.Contains(World.Changes(), t => t.StartsWith("FloatNumber(Clone): 1"));
		Press("LufaSprite", "StopAttackRepeat");
		Host.Run(0.5f);

		float before = foe.currentHealth;
		Press("LufaSprite", "ExplodeRepeat");
		Press("LufaSprite", "StopExplode");
		Host.Step();
		Assert.Equal(100, Chara.currentEnergy);
		Assert.True(foe.currentHealth < before);

		// Dragging the wire handle from 1280 to 2000 brings energy from 100 to 150.
		Press("WireHandle", "OnPointerDown", "1280", "0");
		Press("WireHandle", "OnDrag", "2000", "0");
		Press("WireHandle", "OnPointerUp", "2000", "0");
		Assert.Equal(150, Chara.currentEnergy);
	}

	[Fact]
	public void LufasSavedPowersAndTheEpiphanyButton()
	{
		// Power 1 at level 2 makes the punch deal damage over time; power 2 at 3 and power 3 at 5
		// give aura and shield level 1.
		Fight(1, false, d => { d.currentLufa.SetPower1(2); d.currentLufa.SetPower2(3); d.currentLufa.SetPower3(5); });
		LufaSkillManager skills = Chara.GetComponent<LufaSkillManager>();
		Assert.True(skills.lufaAtk.isDot);
		Assert.Equal(1, skills.aoeAuraLevel);
		Assert.Equal(1, skills.lufashieldLevel);
		Press("LufaButtonC", "OnPointerEnter");
		Assert.True(Buffs.BuffExist("EnRecoveryAura"));
		Assert.Equal(100, Chara.currentEnergy);
		Assert.True(GameObject.Find("EnergyAura").activeSelf);

		// The aura blast: its charges pulse the aura collider once a second.
		Foe(-1f);
		Press("LufaSprite", "ExplodeRepeat");
		Press("LufaSprite", "StopExplode");
		Host.Run(0.5f);
		// Half a second after the blast the aura holds 5 SOJAura charges; a second later a pulse
		// has hurt the foe.
		Assert.Equal(5, Buffs.GetCount("SOJAura"));
		Host.Run(1f);
		Assert.True(All<EnemyData>()[0].currentHealth < All<EnemyData>()[0].maxHealth);

		// A passive epiphany: powers 1 and 2 give 15 energy a second.
		Fight(1, false, d => { d.currentLufa.SetPower1(1); d.currentLufa.SetPower2(2); });
		Chara.currentEnergy = 0;
		// 1.01 s, just past the first one-second tick, turns 0 energy into 15.
		Host.Run(1.01f);
		Assert.Equal(15, Chara.currentEnergy);
		Assert.True(Buffs.BuffExist("EnergyRecovery"));
	}

	[Fact]
	public void HerlShootsChargesAndFiresTheChargedShot()
	{
		Fight(1, true);
		Play.CompanionStill();
		EnemyData foe = Foe(-1.5f);
		Chara.currentEnergy = 0;
		Press("HerlSprite", "ShootRepeat");
		Press("HerlSprite", "StopShootRepeat");
		// With the companion held still and energy at 0, one burst of shots takes 115 to 140 from
		// the foe and gains 5 energy.
		Host.Run(0.6f);
		Assert.InRange(foe.maxHealth - foe.currentHealth, 115, 140);
		Assert.Equal(5, Chara.currentEnergy);

		Press("HerlSprite", "StartCharge");
		// Charging for 1.5 s reaches 55 to 62 energy; the charged shot spends 50, and within 1.5 s
		// it hits for 380 to 440.
		Host.Run(1.5f);
		Press("HerlSprite", "StopCharge");
		float charged = Chara.currentEnergy;
		Assert.InRange(charged, 55, 62);

		float before = foe.currentHealth;
		Press("HerlSprite", "ChargeShootRepeat");
		Press("HerlSprite", "StopChargeShoot");
		Host.Run(0.2f);
		Assert.Equal(charged - 50, Chara.currentEnergy);
		Host.Run(1.5f);
		Assert.InRange(before - foe.currentHealth, 380, 440);
	}

	[Fact]
	public void HerlsEpiphanyButtonLaserAndSelfHeal()
	{
		Fight(1, true, d => { d.currentHerl.SetPower1(2); d.currentHerl.SetPower2(5); });
		Press("HerlButtonC", "OnPointerDown");
		// Pointer down on button C gives 15 ReloadSystem stacks.
		Assert.Equal(15, Buffs.GetCount("ReloadSystem"));
		EnemyData foe = Foe(-2f);
		Press("HerlSprite", "StartLaser");
		Host.Run(0.3f);
		Assert.True(GameObject.Find("Laser").activeSelf);
		Assert.True(foe.currentHealth < foe.maxHealth);
		// 0.3 s of laser leaves 133 to 134 energy; FreeFromLaser removes the Laser object.
		Assert.InRange(Chara.currentEnergy, 133, 134);
		Press("HerlSprite", "FreeFromLaser");
		Assert.Null(GameObject.Find("Laser"));
		// The foe is switched off so it cannot hit her during the heal check: in 3 s from 100
		// health she regains 10% of her maximum.
		foe.gameObject.SetActive(false);

		Chara.currentHealth = 100;
		Host.Run(3f);
		Assert.Equal(100 + 0.1f * Chara.maxHealth, Chara.currentHealth, 1);
	}

	// The pad down-right walks along -z, and turns the punch and the shot that way too.
	[Fact]
	public void ThePunchAndTheShotGoWhereThePadPoints()
	{
		foreach (bool herl in new[] { false, true })
		{
			Fight(1, herl);
			Play.CompanionStill();
			// Pad at (200, 0) walks with negative z and no x; the foe put 1 unit along -z is then
			// hit by the punch or the shot.
			Press("LeftPad", "OnPointerDown", "200", "0");
			Host.Run(0.3f);
			Vector3 walk = Chara.GetComponent<Rigidbody>().velocity;
			Assert.True(walk.z < 0 && System.Math.Abs(walk.x) < 0.01f);
			Press("LeftPad", "OnPointerUp", "200", "0");
			EnemyData foe = Foe(0, -1f);
			Press(herl ? "HerlSprite" : "LufaSprite", herl ? "ShootRepeat" : "AttackRepeat");
			Host.Run(0.5f);
			Assert.True(foe.currentHealth < foe.maxHealth);
		}
	}

	[Fact]
	public void FoesFindChaseAndHitTheHero()
	{
		Fight(1);
		EnemyData foe = Foe(-2f);
		// Two seconds let the foe close within attack range and start its attack animation.
		Host.Run(2f);
		Assert.True((foe.transform.position - Chara.transform.position).magnitude < foe.atkRange);
		Assert.True(foe.spriteRenderer.GetComponent<Animator>().GetBool("atk"));
		// Its swing clip hits once a second, and it swings again after each.
		float health = Chara.currentHealth;
		Host.Run(2f);
		// Allows two hits of 0.95 to 1.05 times atkDmg, the lower bound cut by a further 0.98.
		Assert.InRange(health - Chara.currentHealth, 2 * 0.95f * 0.98f * foe.atkDmg, 2 * 1.05f * foe.atkDmg);

		// The rat bites on contact every half second and slows the hero.
		Fight(3);
		foe = Foe(-0.5f);
		health = Chara.currentHealth;
		Host.Run(0.6f);
		Assert.True(Chara.currentHealth < health);
		// The bite halves the hero's speed.
		Assert.Equal(Chara.maxSpd * 0.5f, Chara.currentSpd);

		// The spearman's arrow, the archer's three bolts and the bomber's smash, each from its attack clip.
		foreach (var (type, distance, hits) in new[] { (2, -3f, 1), (4, -2f, 3), (5, -0.8f, 1) })
		{
			Fight(type);
			foe = Foe(0, distance);
			health = Chara.currentHealth;
			float least = hits * 0.95f * 0.98f * foe.atkDmg;
			for (int i = 0; i < 300 && health - Chara.currentHealth < least; i++) Host.Step();
			Assert.True(health - Chara.currentHealth >= least);
		}
	}

	[Fact]
	public void AKilledEliteDropsEssencesTheHeroPicksUp()
	{
		Fight(1);
		EnemyData foe = Foe(-3f);
		// Dealing its full health kills it at once: one kill, 15 fervor experience and 1 to 3
		// essences.
		foe.gotDamage(foe.currentHealth);
		Assert.Equal(1, Mission.enemyDefeted);
		Assert.Equal(15, Mission.fervorExp);
		Essential[] drops = All<Essential>();
		Assert.InRange(drops.Length, 1, 3);
		int type = drops[0].essentialType;
		Host.Run(4f);
		Assert.Empty(All<Essential>());
		Assert.DoesNotContain(foe, All<EnemyData>());
		// All drops share drops[0]'s type, since their count is what that type gains; types 1 to 5
		// index the pickup buff's name below.
		Assert.Equal(drops.Length, Mission.GetEssential(type));
		Assert.True(Buffs.BuffExist(new[] { "", "ValorEssential", "JusticeEssential", "FortitudeEssential", "WisdomEssential", "HopeEssential" }[type]));
	}

	[Fact]
	public void TrapsArmOnACycleAndHurtOrSlowTheHero()
	{
		// Trap type 2 is the ice trap; foes are switched off so only the trap hurts her, and up to
		// 500 frames are stepped until her health first drops.
		Fight(1, false, null, 2);
		IceTrap trap = All<IceTrap>().Single();
		foreach (EnemyData foe in All<EnemyData>()) foe.gameObject.SetActive(false);
		Chara.transform.position = trap.transform.position;
		float health = Chara.currentHealth;
		for (int i = 0; i < 500 && Chara.currentHealth == health; i++) Host.Step();
		Assert.InRange(health - Chara.currentHealth, 190, 200);
		// The ice hit costs 190 to 200 and halves her speed for under 3 s.
		Assert.Equal(Chara.maxSpd * 0.5f, Chara.currentSpd);
		Host.Run(3f);
		Assert.Equal(Chara.maxSpd, Chara.currentSpd);

		// The fire trap's flames burn 50 at their first pulse.
		Fight(1, false, null, 1);
		foreach (EnemyData foe in All<EnemyData>()) foe.gameObject.SetActive(false);
		Chara.transform.position = All<FireTrap>().Single().transform.position;
		health = Chara.currentHealth;
		for (int i = 0; i < 1000 && Chara.currentHealth == health; i++) Host.Step();
		Assert.InRange(health - Chara.currentHealth, 0.98f * 50, 50);
	}

	[Fact]
	public void TheHopeSealsPhantomTheCompanionAndFervor()
	{
		Fight(1, false, d => d.activedSeal = 5);
		// Seal 5 shows one active phantom with isSealEffect and the companion Herl.
		Assert.Single(All<PhantomController>(), p => p.isSealEffect && p.gameObject.activeSelf);
		Assert.True(Chara.subcharacter.herlSprite.activeSelf);

		// Both pick the foe beside them and strike it on their clips' events.
		EnemyData foe = Foe(-1f);
		PhantomController phantom = All<PhantomController>().Single();
		SubCharacterController sub = Chara.subcharacter;
		Host.Run(0.5f);
		// Half a second picks the foe as the phantom's target, half a second more hurts it; moved
		// 1 unit from the companion, it becomes her target and is hurt again.
		Assert.Same(foe.gameObject, phantom.targetObj);
		Host.Run(0.5f);
		float health = foe.currentHealth;
		Assert.True(health < foe.maxHealth);
		foe.transform.position = sub.transform.position + new Vector3(1, 0, 0);
		Host.Run(0.5f);
		Assert.Same(foe.gameObject, sub.targetObj);
		Host.Run(0.5f);
		Assert.True(foe.currentHealth < health);

		float damage = Chara.damage;
		Chara.currentHealth = 10;
		// 200 experience gives fervor level 1, 2 more damage and full health within 0.1 s.
		Mission.GainExp(200, false);
		Host.Run(0.1f);
		Assert.Equal(1, Mission.fervorLevel);
		Assert.Equal(damage + 2, Chara.damage);
		Assert.Equal(Chara.maxHealth, Chara.currentHealth);
		Assert.Equal("1", GameObject.Find("FervorLevel").GetComponent<Text>().text);
	}

	// Rules.

	[Fact]
	public void PunchDamageGrowsWithBuffs()
	{
		Fight(1);
		Chara.currentEnergy = 0;
		// Energy 0 keeps the energy bonus out; each reading averages 40 punches to smooth their
		// random spread.
		Func<float> punch = () => Enumerable.Range(0, 40).Average(i => Chara.GetPunchDamage(0));
		float plain = punch();
		Chara.GainValorEssential();
		// Valor essence gives about ×1.1, SealValor 1.5 about ×1.65 in all, and full energy 150 a
		// further ×1.5 with up to 3% more allowed.
		Assert.InRange(punch() / plain, 1.08f, 1.12f);
		Buffs.GainBuff(0, "SealValor", 10, 1.5f, 0);
		Assert.InRange(punch() / plain, 1.62f, 1.68f);
		Chara.currentEnergy = 150;
		Assert.InRange(punch() / plain, 1.5f * 1.62f, 1.5f * 1.68f * 1.03f);
	}

	[Fact]
	public void DefenceShieldsAndCriticals()
	{
		Fight(1, false, d => { d.currentLufa.powerLevel[5] = 5; d.currentSeal[4] = 5; });
		float health = Chara.currentHealth;
		Chara.gotDamage(100);
		// Power 5 and seal 4 at level 5 cut damage by 5 × 0.02 × 1.5 = 15%, so 100 costs 85; the
		// Hope essence takes 10% more and the 30 shield comes off last: 100 × 0.85 × 0.9 − 30 =
		// 46.5.
		Assert.Equal(health - 100 * (1 - 5 * 0.02f * 1.5f), Chara.currentHealth, 3);
		Chara.GainHopeEssential();
		Chara.shieldAmount = 30;
		health = Chara.currentHealth;
		Chara.gotDamage(100);
		Assert.Equal(health - (100 * 0.85f * 0.9f - 30), Chara.currentHealth, 3);

		EnemyData foe = Foe(-5f);
		// With criticals on, each 10-damage hit lands as 10 or doubled to 20, and 2 to 20 of 50
		// must be critical.
		Chara.GetComponent<SealManagment>().criticalEnable = true;
		List<float> hits = new List<float>();
		for (int i = 0; i < 50; i++)
		{
			float before = foe.currentHealth;
			foe.gotDamage(10);
			hits.Add(before - foe.currentHealth);
		}
		Assert.All(hits, h => Assert.True(h == 10 || h == 20));
		Assert.InRange(hits.Count(h => h == 20), 2, 20);
	}

	[Fact]
	public void EnergyIsGainedUpToTheMaximumAndSpentBySkills()
	{
		Fight(1);
		Chara.currentEnergy = 130;
		Chara.GainEnergy(50);
		// 130 + 50 stops at the maximum, 150.
		Assert.Equal(150, Chara.currentEnergy);
		Chara.currentEnergy = 130;
		// Skill 2 returns 30 at 130 energy, leaving 100 and setting aoeDamage to 0.6 × damage,
		// then 50 at 100; skill 1 then leaves 45, and at 3 energy it is not used and takes
		// nothing.
		Assert.Equal(30, Chara.LufaUseSkill2());
		Assert.Equal(100, Chara.currentEnergy);
		Assert.Equal(0.6f * Chara.damage, Chara.aoeDamage, 3);
		Assert.Equal(50, Chara.LufaUseSkill2());
		Chara.LufaUseSkill1();
		Assert.Equal(45, Chara.currentEnergy);
		Chara.currentEnergy = 3;
		Chara.LufaUseSkill1();
		Assert.False(Chara.skill1Consumed);
		Assert.Equal(3, Chara.currentEnergy);
	}

	[Fact]
	public void TheChargedShotByItsPowers()
	{
		// Without the laser power the charged shot fires; rockman spends all the energy for more damage.
		Fight(1, true, d => d.currentHerl.SetPower2(4));
		HerlSkillManager skills = Chara.GetComponent<HerlSkillManager>();
		// Power 2 at level 4 gives rockman level 1: the charged shot spends all 150 energy and its
		// bolt carries 3 × 4.1 × damage, within −5% and +10%.
		Assert.Equal(1, skills.rockmanLevel);
		Press("HerlSprite", "ChargeShootRepeat");
		Host.Run(0.2f);
		Assert.Equal(0, Chara.currentEnergy);
		AttackDetectionRangeAtk2 bolt = All<AttackDetectionRangeAtk2>().Single(b => b.gameObject.activeSelf);
		Assert.InRange(bolt.thisDamage, 3 * 4.1f * 0.95f * Chara.damage, 3 * 4.1f * 1.1f * Chara.damage);

		// With the laser power, the shot is the laser.
		Fight(1, true, d => d.currentHerl.SetPower2(5));
		Press("HerlSprite", "ChargeShootRepeat");
		Host.Run(0.2f);
		// At level 5 the charged press fires no charged shot and energy stays at 150.
		Assert.Equal(150, Chara.currentEnergy);
	}

	[Fact]
	public void EssencesGiveTheirBuffs()
	{
		Fight(1);
		Chara.currentEnergy = 0;
		Chara.GainWisdomEssnetial();
		// Each essence acts over 5 s and 5.1 s takes in the last tick: wisdom gives 25 energy,
		// justice raises skill 2 to 1.1 and then back to 1, fortitude heals 5% of maximum health.
		Host.Run(5.1f);
		Assert.Equal(25, Chara.currentEnergy);
		Chara.GainJusticeEssential();
		Assert.Equal(1.1f, Buffs.GetSkill2Amount(), 3);
		Host.Run(5.1f);
		Assert.Equal(1f, Buffs.GetSkill2Amount());
		Chara.currentHealth = 100;
		Chara.GainFortitudeEssential();
		Host.Run(5.1f);
		Assert.Equal(100 + 0.05f * Chara.maxHealth, Chara.currentHealth, 2);
	}

	// The justice orb's buff gained again while it lasts is refreshed, and its end leaves the damage as it was.
	[Fact]
	public void AJusticeBuffGainedAgainIsRefreshedAndEndsAtTheBaseDamage()
	{
		Fight(1);
		float damage = Chara.damage;
		Chara.GainJusticeBuff(0.3f);
		Host.Run(5f);
		// The gain at 5 s restarts the buff without stacking, so damage is 1.3 × base, not more;
		// it still holds 15.5 s after the first gain and is gone 5 s later.
		Chara.GainJusticeBuff(0.3f);
		Assert.Equal(damage * 1.3f, Chara.damage, 3);
		Host.Run(10.5f);
		Assert.Equal(damage * 1.3f, Chara.damage, 3);
		Host.Run(5f);
		Assert.Equal(damage, Chara.damage, 3);
	}

	[Fact]
	public void TrapsAreArmedFiveSecondsInTen()
	{
		Fight(1, false, null, 1);
		Collider trap = All<FireTrap>().Single().GetComponent<Collider>();
		int armed = 0;
		for (int i = 0; i < 1000; i++)
		{
			Host.Step();
			// Frames with the fire trap's collider on, over 1000 frames, times FrameTime must come
			// to 9.5 to 10.5 s.
			if (trap.enabled) armed++;
		}
		Assert.InRange(armed * Host.FrameTime, 9.5f, 10.5f);
	}

	[Fact]
	public void AnArrowMarkedFoeTakesAQuarterMoreFromTrapsToo()
	{
		Fight(1);
		EnemyData foe = Foe(-5f);
		// Debuff 3 is the arrow mark: 100 trap damage takes 125.
		foe.gotDebuff(3, 10);
		float before = foe.currentHealth;
		foe.gotTrapDamage(100);
		Assert.Equal(125, before - foe.currentHealth, 3);
	}

	[Fact]
	public void WhileTheEnhancedPunchLastsBlastsAddNoMorePunchStacks()
	{
		Fight(1);
		Chara.atkTriggerPunch = true;
		Chara.GetComponent<LufaEpiphany>().Epiphany34();
		// With the punch trigger set and PreparePunchEnhence given, Epiphany34 grants
		// PunchEnhence34; a blast while it lasts leaves no PreparePunchEnhence.
		Buffs.GainBuff(7, "PreparePunchEnhence", 0, 0, 3);
		Chara.GetComponent<LufaEpiphany>().Epiphany34();
		Assert.True(Buffs.BuffExist("PunchEnhence34"));
		Foe(-1f);
		Press("LufaSprite", "ExplodeRepeat");
		Press("LufaSprite", "StopExplode");
		Host.Step();
		Assert.False(Buffs.BuffExist("PreparePunchEnhence"));
	}

	[Fact]
	public void HerlsHitBoostIsOnePointOneTwoThreeByItsStacks()
	{
		Fight(1);
		HerlEpiphany herl = Chara.GetComponent<HerlEpiphany>();
		// Each call adds a stack read as the buff's amount: 1.1, 1.2, 1.3, and the fourth stays at
		// 1.3; rounding to 3 places drops float noise.
		float[] amounts = Enumerable.Range(0, 4).Select(i => { herl.ArrowAndChargeBoost(); return Amount("ArrownChargeBoost"); }).ToArray();
		Assert.Equal(new[] { 1.1f, 1.2f, 1.3f, 1.3f }, amounts.Select(a => (float)System.Math.Round(a, 3)));
	}

	[Fact]
	public void TheFortitudeSealCountsTheHealthLufasRecoveryHeals()
	{
		Fight(1, false, d => { d.currentLufa.SetPower3(2); d.activedSeal = 3; });
		// From 100 health, 3 s of Lufa's recovery heals floor(1.5% of max), and seal 3 turns that
		// into an all-damage amount of 1 plus healed over max.
		Chara.currentHealth = 100;
		Host.Run(3f);
		float healed = Chara.currentHealth - 100;
		Assert.Equal(Mathf.Floor(0.015f * Chara.maxHealth), healed);
		Assert.Equal(1 + healed / Chara.maxHealth, Buffs.GetAllDamageAmount(), 4);
	}

	[Fact]
	public void DamageNumbersAndHealthBarsFollowTheSettings()
	{
		Fight(1);
		EnemyData foe = Foe(-1f);
		Host.Run(0.5f);
		// Half the foe's health shrinks the bar fill to width 25 and floats the floor of the
		// damage; with both switched off, a hit floats no number and the bar's background is
		// hidden.
		foe.gotDamage(foe.maxHealth / 2);
		Assert.Equal(25, foe.healthbarFill.rectTransform.sizeDelta.x, 3);
		Assert.Contains(World.Changes(), t => t == "FloatNumber(Clone): " + Mathf.Floor(foe.maxHealth / 2));
		foe.ShowDamageNumber(false);
		foe.ShowHealthBar(false);
		foe.gotDamage(10);
		Assert.DoesNotContain(World.Changes(), t => t.StartsWith("FloatNumber"));
		Assert.False(foe.healthbarBG.gameObject.activeSelf);
	}

	[Fact]
	public void ElitesLevelUpEveryHundredSeconds()
	{
		Fight(1);
		EnemyData foe = Foe(-10f);
		// The others are destroyed so only this foe acts; specialTrait 6 marks it elite, and after
		// 100 s its notice reads +1 and atkDmg is 1.2 × maxDmg.
		foreach (EnemyData other in All<EnemyData>().Where(e => e != foe)) UnityEngine.Object.Destroy(other.gameObject);
		Assert.Equal(6, foe.specialTrait);
		Assert.Equal("+0", foe.buffNotice.text);
		Host.Run(100f);
		Assert.Equal("+1", foe.buffNotice.text);
		Assert.Equal(1.2f * foe.maxDmg, foe.atkDmg, 3);
	}
}
