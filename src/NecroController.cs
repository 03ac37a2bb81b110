/*
 * Drives a scripted figure that fades in when enabled and walks on command. MoveTo stores a
 * destination, a final facing and a disappear flag. Update then steers the Rigidbody toward the
 * destination at 0.6 units/s and updates the animator's "Dir" from the heading. On arrival it
 * stops, clears "run" and applies the stored facing. If the flag is set, a 3-second fade-out runs
 * alongside the walk and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class NecroController : MonoBehaviour
{
	public AudioClip showSound;
	public Animator necAnim;
	public SpriteRenderer necSprite;
	private Vector3 destination;
	private bool disappearAfterMove;
	private int faceDir;
	private bool doMove;

	void OnEnable()
	{
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		SoundManager.instance.PlaySingleUISFX (showSound);
		doMove = false;
		necSprite.color = new Color (necSprite.color.r, necSprite.color.g, necSprite.color.b, 0f);
		StartCoroutine ("Appear");
	}

	IEnumerator Appear()
	{
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f) {
			// The lerp starts from the already changed colour with a growing factor, so alpha
			// approaches 1 faster than a linear fade.
			necSprite.color = Color.Lerp (necSprite.color, new Color (necSprite.color.r, necSprite.color.g, necSprite.color.b, 1f), (Time.time - startTime) / 0.5f);
			yield return null;
		}
	}

	IEnumerator Disappear()
	{
		float startTime = Time.time;
		while (Time.time < startTime + 3f) {
			// Removes 1% of the remaining alpha each frame, so how much is left at deactivation
			// depends on frame rate. At 60 fps that is about 0.99^180, roughly 16% of the starting
			// alpha.
			necSprite.color = Color.Lerp (necSprite.color, new Color (necSprite.color.r, necSprite.color.g, necSprite.color.b, 0f), 0.01f);
			yield return null;
		}
		gameObject.SetActive (false);
	}

	public void MoveTo(Vector3 des, int facing, bool disappear)
	{
		doMove = true;
		destination = des;
		disappearAfterMove = disappear;
		faceDir = facing;
	}

	public void Facing(int dir)
	{
		necAnim.SetFloat ("Dir", dir);
	}

	void FacingCharacter(Vector3 heading)
	{
		int faceway = 0;
		float ratio = Mathf.Abs (heading.x / heading.z);
		// Picks a facing from the dominant axis. When |x| > |z| it is 3 for positive x and 1 for
		// negative x. Otherwise it is 4 for positive z and 2 for negative z. An exact diagonal
		// matches no branch and leaves 0.
		if (heading.x >= 0f && heading.z >= 0f && ratio.CompareTo (1.0f) == 1)
			faceway = 3;
		else if (heading.x >= 0f && heading.z >= 0f && ratio.CompareTo (1.0f) == -1)
			faceway = 4;
		else if (heading.x >= 0f && heading.z <= 0f && ratio.CompareTo (1.0f) == 1)
			faceway = 3;
		else if (heading.x >= 0f && heading.z <= 0f && ratio.CompareTo (1.0f) == -1)
			faceway = 2;
		else if (heading.x <= 0f && heading.z <= 0f && ratio.CompareTo (1.0f) == 1)
			faceway = 1;
		else if (heading.x <= 0f && heading.z <= 0f && ratio.CompareTo (1.0f) == -1)
			faceway = 2;
		else if (heading.x <= 0f && heading.z >= 0f && ratio.CompareTo (1.0f) == 1)
			faceway = 1;
		else if (heading.x <= 0f && heading.z >= 0f && ratio.CompareTo (1.0f) == -1)
			faceway = 4;
		necAnim.SetFloat ("Dir", faceway);
	}

	void Update()
	{
		if (doMove) {
			if (disappearAfterMove)
			{
				disappearAfterMove = false;
				StartCoroutine("Disappear");
			}
			if ((destination - transform.position).magnitude > 0.1f) {
				Vector3 walk = (destination - transform.position).normalized;
				necAnim.SetBool ("run", true);
				GetComponent<Rigidbody> ().velocity = walk * 0.6f;
				FacingCharacter (walk);
			}
			else
			{
				GetComponent<Rigidbody>().velocity = new Vector3 (0f, 0f, 0f);
				necAnim.SetBool ("run", false);
				Facing (faceDir);
				doMove = false;
			}
		}
	}
}
