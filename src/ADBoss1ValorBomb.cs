/*
 * A bomb that stays in place and hits the player once on contact, then leaves a burning floor half
 * a second later. TriggerBomb instead swaps it at once for a delayed explosive floor carrying
 * double damage.
 */
using UnityEngine;

/// <summary>
/// 段位1 的炸彈魔人
/// </summary>
public class ADBoss1ValorBomb : MonoBehaviour {

    public AudioClip explosiveSound;

    public float thisDamage;//攻擊傷害

    public GameObject burningground;//持續性燃燒地板

    public ParticleSystem explosiveEffect;//爆炸擊中特效

    public GameObject explosiveEffecr2;//爆炸地板特效

    private bool isactive;

    public bool istrigger;

    void Start()
    {
        // Zeroing the velocity every 0.1 s holds the bomb where it was placed even if something
        // pushes it.
        InvokeRepeating("Stop", 0, 0.1f);
    }

    void Stop()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    //觸發炸彈，產生爆炸地板物件並摧毀自己
    public void TriggerBomb()
    {
        // Written on the template before Instantiate so the new floor starts with twice this
        // bomb's damage, e.g. 10 becomes 20.
        explosiveEffecr2.GetComponent<ADExplosive>().damage = thisDamage * 2;
        Instantiate(explosiveEffecr2, transform.position, Quaternion.Euler(0f, 0f, 0f));

        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider col)//碰到角色產生爆炸特效
    {
        if (col.CompareTag("Player") && !isactive)
        {
            SoundManager.instance.PlaySingleSFX(explosiveSound);
            // Set before the delayed call so further contacts during the next 0.5 s do nothing.
            isactive = true;
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            explosiveEffect.Play();
            Invoke("DestroySelf", 0.5f);
        }
    }

    //爆炸後產生持續性火焰地板
    public void DestroySelf()
    {
        GameObject ground = (GameObject)Instantiate(burningground, transform.position, Quaternion.Euler(0f, 0f, 0f));
        // The burning floor takes this bomb's damage as its per-hit value.
        ground.GetComponent<ADBoss1BurningGround>().thisDamage = thisDamage;
        ground.SetActive(true);
        Destroy(gameObject);
    }
}
