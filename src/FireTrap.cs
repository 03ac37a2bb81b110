/*
 * A floor trap on a 10-second cycle that first starts at a random 0–5 s. Each cycle fades from
 * dark to red in 0.5 s, keeps the trigger collider on for 5 s, then fades back. A player entering
 * while the collider is on stops the cycle, holds the red colour and activates the effect object.
 * ResetTrap, which the Fire component calls as it deactivates, fades to dark over 1 s and restarts
 * the cycle 5 s later.
 */
using UnityEngine;
using System.Collections;

public class FireTrap : MonoBehaviour
{
	public AudioClip fireSound;
	public GameObject effect;
	public SpriteRenderer sprite;

	private Collider collide;
	private Color showcolor;
	private Color darkcolor;

	void Awake()
	{
		showcolor = new Color (0.6274510f, 0.0f, 0.0f, 0.47058824f);
		darkcolor = new Color (0.0f, 0.0f, 0.0f, 0.31372550f);
		effect.SetActive (false);
		collide = GetComponent<Collider> ();
		collide.enabled = false;
		float time = Random.Range (0f, 5f);
		InvokeRepeating ("BecomeVisible", time, 10f);
	}

	void BecomeVisible()
	{
		StartCoroutine ("Visible");
	}

	public void ResetTrap()
	{
		StartCoroutine ("Reset");
	}

	IEnumerator Reset()
	{
		float startTime = Time.time;
		while (Time.time < startTime + 1.0f) {
			sprite.color = Color.Lerp (showcolor, darkcolor, (Time.time - startTime) / 1.0f);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		InvokeRepeating ("BecomeVisible", 5f, 10f);
	}

	IEnumerator Visible()
	{
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f) {
			sprite.color = Color.Lerp (darkcolor, showcolor, (Time.time - startTime) / 0.5f);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		collide.enabled = true;
		yield return new WaitForSeconds (5f);
		collide.enabled = false;
		startTime = Time.time;
		while (Time.time < startTime + 1.0f) {
			sprite.color = Color.Lerp (showcolor, darkcolor, (Time.time - startTime) / 0.5f);
			yield return new WaitForSeconds (Time.deltaTime);
		}
	}

	void ActiveTrap()
	{
		// Acts only while the cycle is scheduled, so repeated triggers during a burn do nothing.
		// Turning the collider off stops further enter events until the cycle turns it back on.
		if (IsInvoking ("BecomeVisible")) {
			collide.enabled = false;
			StopCoroutine ("Visible");
			CancelInvoke ("BecomeVisible");
			sprite.color = showcolor;
			effect.SetActive (true);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Player") && !effect.activeSelf) {
			SoundManager.instance.PlaySingleSFX (fireSound);
			ActiveTrap ();
		}
	}
}
