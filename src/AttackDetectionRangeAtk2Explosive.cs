/*
 * Runs an explosion hitbox that damages entering enemies with `thisDamage` for 0.5 s before
 * destroying itself, while `BuildArea` fades the area sprite's alpha toward 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackDetectionRangeAtk2Explosive : MonoBehaviour {

	public float thisDamage;
	public SpriteRenderer area;

	void OnEnable () {
		Invoke ("DestroySelf", 0.5f);
		StartCoroutine ("BuildArea");
	}

	IEnumerator BuildArea() {
		float startTime = Time.time;

		while (Time.time < startTime + 0.5f) {
			// The lerp starts from the current colour each frame, so the alpha drops faster than a
			// linear fade.
			area.color = Color.Lerp (area.color, new Color (area.color.r, area.color.g, area.color.b, 0f), ((Time.time - startTime) / 0.5f));
			yield return null;
		}
	}

	void DestroySelf () {
		Destroy (gameObject);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<EnemyData> ().gotDamage (thisDamage);
		}
	}
}
