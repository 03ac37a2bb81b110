/*
 * Runs a punch hitbox that lives 0.7 s and damages entering enemies in proportion to their
 * distance from the character.
 */
using UnityEngine;

public class AttackDetectionPunchRange : MonoBehaviour {

	CharaController chara;
	public float thisDamage;
	private float ratio;

	void DestroySelf () {
		Destroy (gameObject);
	}

	void OnEnable() {
		chara = GameObject.Find ("Character").GetComponent<CharaController>();
		Invoke ("DestroySelf", 0.7f);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			// The ratio is the distance, capped at 1. An enemy 0.4 units away takes 0.4 ×
			// `thisDamage`; one 3 units away takes full damage, times 1 + `skill1Bonus` if its
			// `debuffType` is 1.
			ratio = Vector3.Distance (chara.transform.position, col.transform.position);
			if (ratio > 1f) {
				ratio = 1f;
			}
			if (col.GetComponent<EnemyData> ().debuffType == 1) {
				col.GetComponent<EnemyData> ().gotDamage (thisDamage * ratio * (1.0f + chara.skill1Bonus));
			} else {
				col.GetComponent<EnemyData> ().gotDamage (thisDamage * ratio);
			}
		}
	}
}
