/*
 * Plays one sound effect per method through the shared SoundManager; the methods are private and
 * uncalled here, so they run only when invoked by name.
 */
using UnityEngine;

public class Boss3ShowSound : MonoBehaviour {

	public AudioClip fallenSound;
	public AudioClip shieldSound;
	public AudioClip take_shieldSound;
	public AudioClip swordSound;

	void Fallen()
	{
		SoundManager.instance.PlaySingleSFX (fallenSound);
	}

	void Shield()
	{
		SoundManager.instance.PlaySingleSFX (shieldSound);
	}

	void TakeShield()
	{
		SoundManager.instance.PlaySingleSFX (take_shieldSound);
	}

	void Sword()
	{
		SoundManager.instance.PlaySingleSFX (swordSound);
	}
}
