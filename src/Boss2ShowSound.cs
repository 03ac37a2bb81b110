/*
 * Plays one of three assigned clips through the shared SoundManager instance per call, with no
 * state of its own.
 */
using UnityEngine;

public class Boss2ShowSound : MonoBehaviour {

    public AudioClip fallenSound;
    public AudioClip chargeSound;
    public AudioClip swordSound;

    void Fallen()
    {
        SoundManager.instance.PlaySingleSFX(fallenSound);
    }

    void Charge()
    {
        SoundManager.instance.PlaySingleSFX(chargeSound);
    }

    void Sword()
    {
        SoundManager.instance.PlaySingleSFX(swordSound);
    }
}
