using UnityEngine;

/// <summary>
/// The sound player of an enemy. Clips go through SoundManager's pool, so the SE volume setting
/// holds and two clips in one frame are both heard.
/// </summary>
public class ObjectSound : MonoBehaviour {
	public AudioClip hitSound;

	public void PlaySound (AudioClip clip) {
		SoundManager.instance.PlaySingleSFX (clip);
	}

	public void HitSound () {
		SoundManager.instance.PlaySingleSFX (hitSound);
	}
}
