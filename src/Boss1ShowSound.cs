/*
 * Each parameterless method plays its own assigned clip once through the shared SoundManager
 * instance, keeping no state between calls.
 */
using UnityEngine;

public class Boss1ShowSound : MonoBehaviour
{

    public AudioClip fallenSound;
    public AudioClip swordSound;
    public AudioClip handSound;
    public AudioClip swingSound;

    void Fallen()
    {
        SoundManager.instance.PlaySingleSFX(fallenSound);  
    }

    void Sword()
    {
        SoundManager.instance.PlaySingleSFX(swordSound);
    }

    void Hand()
    {
        SoundManager.instance.PlaySingleSFX(handSound);
    }
    void Swing()
    {
        SoundManager.instance.PlaySingleSFX(swingSound);
    }
}
