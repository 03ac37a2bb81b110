/*
 * Runs a punch area that destroys itself 0.5 s after being enabled. It damages each entering enemy
 * with `thisDamage`, times 1 + `skill1Bonus` when that enemy's `debuffType` is 1.
 */
using UnityEngine;

public class AttackDetectionPunchAoE : MonoBehaviour {

	CharaController chara;
	public float thisDamage;

	void DestroySelf () {
		Destroy (gameObject);
	}

	void OnEnable() {
		chara = GameObject.Find ("Character").GetComponent<CharaController>();
		Invoke ("DestroySelf", 0.5f);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			if (col.GetComponent<EnemyData> ().debuffType == 1) {
				col.GetComponent<EnemyData> ().gotDamage (thisDamage * (1.0f + chara.skill1Bonus));
			} else {
				col.GetComponent<EnemyData> ().gotDamage (thisDamage);
			}
		}
	}
}
