/*
 * A floor trap on a repeating cycle that starts at a random 0–5 s and then runs every 10 s. Each
 * cycle fades to blue in 0.5 s, keeps the trigger collider on for 5 s, and fades back in 0.5 s,
 * leaving about 4 s dark. The ice effect object shows while a player is inside the trigger and
 * hides when they leave.
 */
using UnityEngine;
using System.Collections;

public class IceTrap : MonoBehaviour
{
	public SpriteRenderer sprite;
	private Color showcolor;
	private Color darkcolor;
	private bool fade;
	private GameObject character;
	private Collider collide;
	public GameObject iceeffect;

	void Awake()
	{
		showcolor = new Color (0.0f, 0.19607843f, 1.0f, 0.47058824f);
		darkcolor = new Color (0.0f, 0.0f, 0.0f, 0.31372550f);
		collide = GetComponent<Collider> ();
		collide.enabled = false;
		iceeffect.SetActive (false);
		float time = Random.Range (0f, 5f);
		InvokeRepeating ("BecomeVisible", time, 10f);
	}

	void BecomeVisible()
	{
		StartCoroutine ("Visible");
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
		while (Time.time < startTime + 0.5f) {
			sprite.color = Color.Lerp (showcolor, darkcolor, (Time.time - startTime) / 0.5f);
			yield return new WaitForSeconds (Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Player") && !iceeffect.activeSelf) {
			iceeffect.SetActive (true);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			iceeffect.SetActive(false);
		}
	}
}
