/*
 * On enable, sets the first five children's damage to `thisDamege` × (0.3 + 0.05 × `level`) and
 * grows the area to full scale over 0.3 s. It then activates one child every 0.5 s, from index
 * `count` − 1 down to 0, and destroys itself 1.5 s after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackDetectionRangeLuncher : MonoBehaviour {

	public GameObject skill2Meter;
	public AudioClip fireSound;
	public AudioClip startSound;
	public GameObject area;
	public float thisDamege;
	float meterdamage;
	public int level;
	public int count;

	void OnEnable() {
		SoundManager.instance.PlaySingleSFX (startSound);
		// At level 2 each child deals 0.4 × `thisDamege`.
		meterdamage = thisDamege * (0.3f + (float)level * 0.05f);
		for (int i = 0; i < 5; i++) {
			transform.GetChild (i).transform.GetComponent<ADSkill2HopeEnpower> ().thisDamage = meterdamage;
		}
		InvokeRepeating ("CreateMeter", 0.5f, 0.5f);
		StartCoroutine ("BuildArea");
	}

	IEnumerator BuildArea() {
		area.transform.localScale = Vector3.zero;
		float startTime = Time.time;

		while (Time.time < startTime + 0.3f) {
			area.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, ((Time.time - startTime) / 0.3f));
			yield return null;
		}
		area.transform.localScale = Vector3.one;
	}

	void CreateMeter() {
		// `count` must be set to between 1 and 5 before enabling, or `GetChild(count - 1)` gets an
		// invalid index.
		transform.GetChild (count - 1).gameObject.SetActive (true);
		count--;
		if (count == 0) {
			CancelInvoke ("CreateMeter");
			Invoke ("DestroySelf", 1.5f);
		}
	}

	void DestroySelf() {
		Destroy (gameObject);
	}
}
