/*
 * Arrow that plays the damage sound and deals arrowDmg to a Player through gotDamage or to an
 * Enemy through gotTrapDamage. It keeps flying through characters and is destroyed, with the hit
 * sound, only when it touches a Building.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public AudioClip hitSound;
    public AudioClip dmgSound;
    public SpriteRenderer sprite;
    public float arrowDmg = 30f;
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            SoundManager.instance.PlaySingleSFX(dmgSound);
            col.GetComponent<CharaController>().gotDamage(arrowDmg);
        }

        if (col.CompareTag("Enemy"))
        {
            SoundManager.instance.PlaySingleSFX(dmgSound);
            col.GetComponent<EnemyData>().gotTrapDamage(arrowDmg);
        }

        if (col.CompareTag("Building"))
        {
            SoundManager.instance.PlaySingleSFX(hitSound);
            Destroy(this.gameObject);
        }
    }
}
