/*
 * Controls a pillar, indexed by mightNum, that rises out of the ground and shows or hides a
 * sprite. Start reads MapList and CharacterData from DataHolder. It places the pillar already
 * raised in a completed map 2 room, and shows the second child when currentSeal[mightNum] is
 * non-zero. SummonPillar starts the raise-and-reveal sequence and GetMight starts the fade-out
 * sequence.
 */
using UnityEngine;
using System.Collections;

public class FirstMapPillar : MonoBehaviour
{
	private MapList maplist;
	private CharacterData charadata;
	public int mightNum;
	public SpriteRenderer mightSprite;
	public ParticleSystem sand;
	public ParticleSystem startEffect;
	public AudioClip pillarSound;
	public AudioClip mightSound;
	public AudioClip showmightSound;

	// Use this for initialization
	void Start ()
	{
		if(GameObject.Find("DataHolder"))
		{
			maplist = GameObject.Find("DataHolder").GetComponent<MapList>();
			charadata = GameObject.Find("DataHolder").GetComponent<CharacterData>();
			if(maplist.GetCurrentRoom().MapID == 2 && maplist.GetCurrentRoom().Completed)
			{
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			}
			if(charadata.currentSeal[mightNum] != 0)
			{
				transform.GetChild(1).gameObject.SetActive(true);
			}
		}
	}

	IEnumerator PillarUp()
	{
		// The delay staggers pillars by index: mightNum 3 waits 0.5 + 0.6 = 1.1 s.
		yield return new WaitForSeconds (0.5f + 0.2f * mightNum);
		SoundManager.instance.PlaySingleSFX (pillarSound);
		sand.Play ();
		float startTime = Time.time;
		Vector3 startpos = transform.position;
		Vector3 endpos = new Vector3 (transform.position.x, 0f, transform.position.z);
		while (Time.time < startTime + 2f) {
			transform.position = Vector3.Lerp (startpos, endpos, (Time.time - startTime) / 2f);
			yield return null;
		}
		transform.GetChild (0).gameObject.SetActive (true);
		mightSprite.color = new Color (1f, 1f, 1f, 0f);
		sand.Stop ();
		yield return new WaitForSeconds (0.5f);
		SoundManager.instance.PlaySingleSFX (showmightSound);
		startTime = Time.time;
		while (Time.time < startTime + 0.5f)
		{
			// Each frame closes 5% of the remaining gap, so the fade speed depends on frame rate.
			// The assignment after the loop makes the sprite fully opaque.
			mightSprite.color = Color.Lerp(mightSprite.color, new Color (1f, 1f, 1f, 1f), 0.05f);
			yield return null;
		}
		mightSprite.color = new Color (1f, 1f, 1f, 1f);
	}

	IEnumerator CharaGetMight()
	{
		yield return new WaitForSeconds (0.5f + 0.2f * mightNum);
		SoundManager.instance.PlaySingleSFX (mightSound);
		startEffect.Play ();
		float startTime = Time.time;
		while (Time.time < startTime + 1f)
		{
			mightSprite.color = Color.Lerp(mightSprite.color, new Color (1f, 1f, 1f, 0f), 0.05f);
			yield return null;
		}
		mightSprite.color = new Color (1f, 1f, 1f, 0f);
		// Hides the child that PillarUp showed.
		transform.GetChild (0).gameObject.SetActive (false);
	}

	public void SummonPillar()
	{
		StartCoroutine ("PillarUp");
	}

	public void GetMight()
	{
		StartCoroutine ("CharaGetMight");
	}
}
