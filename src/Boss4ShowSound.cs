/*
 * Plays one sound effect per method through the shared SoundManager; these private methods are
 * uncalled here and run only when invoked by name.
 */
using UnityEngine;

public class Boss4ShowSound : MonoBehaviour {

	public AudioClip fallenSound;
	public AudioClip swordSound;
	public AudioClip saluteSound;
	public AudioClip swingSound;

	void Fallen()
	{
		SoundManager.instance.PlaySingleSFX (fallenSound);
	}
	void Sword()
	{
		SoundManager.instance.PlaySingleSFX (swordSound);
	}
	void Salute()
	{
		SoundManager.instance.PlaySingleSFX (saluteSound);
	}
	void Swing()
	{
		SoundManager.instance.PlaySingleSFX (swingSound);
	}
}
