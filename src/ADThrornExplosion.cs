/*
 * Explosion hitbox that plays its sound on enable and destroys itself half a second later. Each
 * Enemy collider entering it takes thisDamage through EnemyData.
 */
using UnityEngine;

public class ADThrornExplosion : MonoBehaviour {

    public float thisDamage;
    public AudioClip explosiveSound;
    void OnEnable()
    {
        Invoke("DestroySelf", 0.5f);
        SoundManager.instance.PlaySingleSFX(explosiveSound);
    }

    void DestroySelf()
    {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            col.GetComponent<EnemyData>().gotDamage(thisDamage);
        }
    }
}
