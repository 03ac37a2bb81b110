/*
 * Runs a short aura attack. Each time the object is enabled it fixes its damage from
 * `chara.GetDamage(2)` and the aura level, plays a sound, and switches itself off after 0.5 s.
 * Enemies that enter take damage and a debuff, and may add punch or shockwave stacks. The first
 * contact in each activation heals the character. `CloseCollider` clears the `ishit` and `isheal`
 * flags so the next activation starts fresh.
 */
using UnityEngine;

public class AttackDetectionAura : MonoBehaviour {

	public AudioClip activeSound;

	CharaController chara;
	bool ishit;
	bool isheal;
	int dmgLevel;
	/// <summary>
	/// Set on each enable as `GetDamage(2)` × (0.3 + 0.05 × `dmgLevel`); at level 4 that is 0.5 ×
	/// `GetDamage(2)`.
	/// </summary>
	float thisDamage;

	void Awake() {
		chara = GameObject.Find ("Character").GetComponent<CharaController>();
		// The level is read once in `Awake`, so a later level change is not seen by later
		// activations.
		dmgLevel = chara.GetComponent<LufaSkillManager> ().aoeAuraLevel;
	}

	void OnEnable() {
		thisDamage = chara.GetDamage (2) * ((float)dmgLevel * 0.05f + 0.3f);

		SoundManager.instance.PlaySingleSFX (activeSound);

		// The 0.5 s delay is the aura's whole hit window, after which the object disables itself.
		Invoke ("CloseCollider", 0.5f);
	}

	void CloseCollider() {
		gameObject.SetActive (false);
		ishit = false;
		isheal = false;
	}


	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			EnemyData enemyData = col.GetComponent<EnemyData> ();

			// Each enemy touched while a punch is pending adds one stack, capped by atkCount below
			// 30, and only while PunchEnhence34 is absent.
			if (chara.atkTriggerPunch && !chara.buffManager.BuffExist ("PunchEnhence34") && chara.atkCount < 30) {
				chara.atkCount++;
				if (!chara.buffManager.BuffExist ("PreparePunchEnhence")) {
					chara.buffManager.GainBuff (BuffManager.Buff.BuffType.Depict, "PreparePunchEnhence", 0f, 0f, 1);
				} else {
					chara.buffManager.RefreshBuff ("PreparePunchEnhence", false, 0f, 1);
				}
			}

			if (chara.singleAtkMode) {
				// In single-attack mode only the first enemy of an activation takes the 1.5× hit
				// and the debuff; later enemies in the same activation get nothing.
				if (!ishit) {
					ishit = true;

					enemyData.gotDamage (thisDamage * 1.5f);
					enemyData.gotDebuff (1, 10f);
				}
			} else {
				// Otherwise every entering enemy is hit; an enemy with `debuffType` 2 takes 1 +
				// `skill2Bonus` times the damage, so a bonus of 0.2 gives 1.2×.
				if (enemyData.debuffType == 2) {
					enemyData.gotDamage (thisDamage * (1.0f + chara.skill2Bonus));
				} else {
					enemyData.gotDamage (thisDamage);
				}
				enemyData.gotDebuff (1, 10f);
			}

			// The heal and the shockwave stack happen at most once per activation, on the first
			// enemy contact.
			if (!isheal) {
				isheal = true;
				chara.gotNormalHeal (0.02f);

				if (chara.shockwaveSwitch) {
					if (!chara.buffManager.BuffExist ("ShockWaveStack")) {
						chara.buffManager.GainBuff (BuffManager.Buff.BuffType.Depict, "ShockWaveStack", 0f, 0f, 1);
					} else if (chara.buffManager.GetCount("ShockWaveStack") < 15) {
						chara.buffManager.RefreshBuff ("ShockWaveStack", false, 0f, 1);
					}
				}
			}
		}
	}
}
