/*
 * Plays one of three assigned clips through SoundManager's single-SFX player, with one
 * parameterless method for each clip.
 */
using UnityEngine;

public class Boss5ShowSound : MonoBehaviour
{
    public AudioClip fallenSound;
    public AudioClip swordSound;
    public AudioClip shieldSound;
    void Fallen()
    {
        SoundManager.instance.PlaySingleSFX(fallenSound);
    }


    void Sword()
    {
        SoundManager.instance.PlaySingleSFX(swordSound);
    }

    void Shield()
    {
        SoundManager.instance.PlaySingleSFX(shieldSound);
    }
}
