using UnityEngine;

/// <summary>
/// PlaySound and CloseSelf are the logo clip's animation events.
/// </summary>
public class LogoSoundEffect : MonoBehaviour
{
	public AudioClip logoSound;
	
	private void PlaySound()
	{
		SoundManager.instance.PlaySingleSFX(logoSound);
	}
	
	private void CloseSelf()
	{
		this.gameObject.SetActive(false);
	}
}
