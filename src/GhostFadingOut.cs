/*
 * Each time the object is enabled, waits 0.5 s, then blends the sprite's alpha from its current
 * value to zero over 0.3 s. The colour stays the same, and the object then deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class GhostFadingOut : MonoBehaviour
{
	private SpriteRenderer sprite;

	void OnEnable()
	{
		sprite = GetComponent<SpriteRenderer> ();
		StartCoroutine ("FadingOut");
	}

	IEnumerator FadingOut()
	{
		yield return new WaitForSeconds (0.5f);
		Color startcolor = sprite.color;
		Color endcolor = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0f);
		float startTime = Time.time;
		while (Time.time < startTime + 0.3f) {
			sprite.color = Color.Lerp (startcolor, endcolor, (Time.time - startTime) / 0.3f);
			yield return null;
		}
		sprite.color = endcolor;
		gameObject.SetActive (false);
	}
}
