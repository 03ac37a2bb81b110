/*
 * Runs a two-phase area attack. On enable it plays a charge sound and grows the area to scale 2
 * over 0.3 s; after 1 s it explodes, enables its collider, and starts a 15.5 s aura with a
 * matching buff icon. During the aura, `ColliderControl` toggles the collider every 0.5 s so
 * enemies still inside are hit again. Its first call switches the damage to `auraDamage`. The
 * `usedEnergy` heal applies only once, on an explosion hit before that first call.
 * `CloseExplosive` zeroes the values and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackDetectionExplosive : MonoBehaviour {

	public AudioClip chargeSound;
	public AudioClip explosiveSound;
	public AudioClip aoeSound;
	public GameObject auraEffect;
	public GameObject area;
	CharaController chara;
	bool isHeal;
	bool isaura;
	public float thisDamage;
	public float auraDamage;
	public float usedEnergy;
	Collider collide;

	IEnumerator BuildArea() {
		float startTime = Time.time;

		while (Time.time < startTime + 0.3f) {
			area.transform.localScale = Vector3.Lerp (Vector3.zero, new Vector3 (2f, 2f, 2f), ((Time.time - startTime) / 0.3f));
			yield return null;
		}
	}

	void OnEnable() {
		collide = GetComponent<Collider> ();
		SoundManager.instance.PlaySingleSFX (chargeSound);
		StartCoroutine ("BuildArea");
		chara = GameObject.Find ("Character").GetComponent<CharaController>();
		Invoke ("Explosive", 1f);
	}

	void Explosive () {
		SoundManager.instance.PlaySingleSFX (explosiveSound);
		collide.enabled = true;
		// The collider is switched off and then back on in turn, so `OnTriggerEnter` fires again
		// for enemies inside about once per second.
		InvokeRepeating ("ColliderControl", 0.5f, 0.5f);
		Invoke ("CloseExplosive", 15.5f);
		// Buff type 3 with a 15.5 s uptime keeps the icon on screen for exactly the aura's
		// lifetime.
		chara.buffManager.GainBuff (3, "ExplosiveAura", 15.5f, 0f, 0);
		auraEffect.SetActive (true);
	}

	void ColliderControl() {
		if (collide.enabled) {
			// The first toggle happens 0.5 s after the explosion; from here on hits use
			// `auraDamage` and can no longer heal.
			isaura = true;
			thisDamage = auraDamage;
			collide.enabled = false;
		} else {
			SoundManager.instance.PlaySingleSFX (aoeSound);
			collide.enabled = true;
		}
	}

	void CloseExplosive () {
		auraEffect.SetActive (false);
		CancelInvoke ("AuraEffect");
		CancelInvoke ("ColliderControl");
		gameObject.GetComponent<Collider> ().enabled = false;
		isHeal = false;
		isaura = false;
		collide.enabled = false;
		thisDamage = 0f;
		auraDamage = 0f;
		usedEnergy = 0f;
		gameObject.SetActive (false);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			EnemyData enemyData = col.GetComponent<EnemyData> ();
			// `debuffType` 1 is amplified by `skill1Bonus`, 2 by `skill2Bonus`, and any other
			// value takes plain damage.
			if (enemyData.debuffType == 1) {
				enemyData.gotDamage (thisDamage * (1.0f + chara.skill1Bonus));
			} else if (enemyData.debuffType == 2) {
				enemyData.gotDamage (thisDamage * (1.0f + chara.skill2Bonus));
			} else {
				enemyData.gotDamage (thisDamage);
			}

			if (!isHeal && !isaura) {
				isHeal = true;
				chara.gotHeal (usedEnergy);
			}
		}
	}
}
