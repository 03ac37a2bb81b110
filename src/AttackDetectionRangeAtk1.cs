/*
 * Runs an arrow hitbox that lives `exsistTime` seconds. On each enemy hit it deals `thisDamage`,
 * grants 5 energy, and applies the optional effects its flags select: damage over time, a spawned
 * explosion, a slow, or an epiphany boost. With `isDecrese` set, the damage decays every frame
 * until it reaches 1.
 */
using UnityEngine;

public class AttackDetectionRangeAtk1 : MonoBehaviour {

	public GameObject arrowAoeEffect;
	public float thisDamage;
	public float exsistTime = 0.5f;
	public bool isDot;
	public bool isDecrese;
	public bool isAoe;
	public bool isSlow;
	public bool isHitBoost;

	CharaController chara;

	void Start () {
		chara = GameObject.Find ("Character").GetComponent<CharaController>();
		if (isAoe) {
			// The explosion damage is `GetDamage(1)` × (0.15 + 0.05 × `aoeArrowLevel`). It is
			// written on the `arrowAoeEffect` object, so the copies made by `Instantiate` carry
			// it.
			arrowAoeEffect.GetComponent<ADRangeAtk1Explosive> ().thisDamage = (chara.GetDamage (1) * (0.15f + (float)chara.GetComponentInParent<HerlSkillManager> ().aoeArrowLevel * 0.05f));	
		}
	}

	void OnEnable () {
		Invoke ("DestroySelf", exsistTime);
	}

	void Update () {
		if (isDecrese) {
			if (thisDamage > 1f) {
				// Each frame removes `thisDamage` × dt / `exsistTime`, which is exponential decay:
				// after `exsistTime` the damage is near 37% of its start, unless it first falls to
				// 1 and is clamped.
				thisDamage -= (thisDamage * Time.deltaTime / exsistTime);	
			} else {
				isDecrese = false;
				thisDamage = 1f;
			}
		}
	}

	void DestroySelf () {
		Destroy (gameObject);
	}
		
	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<EnemyData> ().gotDamage (thisDamage);
			if (isDot) {
				col.GetComponent<EnemyData> ().gotDot (3);
			}
			if (isAoe) {
				GameObject eff = Instantiate (arrowAoeEffect);
				// The explosion is placed under the enemy at a fixed height of 0.5.
				eff.transform.position = new Vector3 (col.transform.position.x, 0.5f, col.transform.position.z);
				eff.SetActive (true);
			}
			if (isSlow) {
				col.GetComponent<EnemyData> ().Slow (0.5f, 1f);
			}
			if (isHitBoost) {
				chara.GetComponent<HerlEpiphany> ().ArrowAndChargeBoost ();
			}
			chara.GainEnergy (5f);
		}
	}
}
