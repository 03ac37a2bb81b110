using UnityEngine;

/// <summary>
/// Its private methods have no callers here.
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
