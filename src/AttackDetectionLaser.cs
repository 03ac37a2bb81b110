/*
 * Runs a laser hitbox. While enabled it toggles its collider every 0.25 s, so enemies in the beam
 * take `thisDamage` on each re-enable and are slowed when `isSlow` is set. Disabling stops the
 * toggling and clears `isSlow`.
 */
using UnityEngine;

public class AttackDetectionLaser : MonoBehaviour {

	public float thisDamage;
	public bool isSlow;

	void OnEnable() {
		GetComponent<Collider> ().enabled = true;
		InvokeRepeating ("ColliderControl", 0.25f, 0.25f);
	}

	void ColliderControl() {
		if (GetComponent<Collider> ().enabled) {
			GetComponent<Collider> ().enabled = false;
		} else if (!GetComponent<Collider> ().enabled) {
			GetComponent<Collider> ().enabled = true;
		}
	}

	void OnDisable() {
		isSlow = false;
		CancelInvoke ("ColliderControl");
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag("Enemy")) {
			col.GetComponent<EnemyData> ().gotDamage (thisDamage);
			if (isSlow) {
				col.GetComponent<EnemyData> ().Slow (0.85f, 1f);
			}
		}
	}
}
