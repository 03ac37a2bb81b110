/*
 * Runs a shockwave that damages each entering enemy with `damage` and destroys itself after 1 s.
 */
using UnityEngine;

public class AttackDetectionShockWave : MonoBehaviour {

	public float damage;

	void OnEnable() {
		Invoke ("DestroySelf", 1f);
	}

	void DestroySelf () {
		Destroy (gameObject);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<EnemyData> ().gotDamage (damage);
		}
	}
}
