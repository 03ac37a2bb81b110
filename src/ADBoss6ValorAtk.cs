using UnityEngine;

/// <summary>
/// 位階6 Boss指令技能火焰區域
/// </summary>
public class ADBoss6ValorAtk : MonoBehaviour {

    public ParticleSystem fireParticle;//本體火焰粒子
    public ParticleSystem floorParticle;//地板火焰粒子

    public float firstDamage;//碰撞傷害
    float dotDamage;//追加傷害
    Collider colli;//碰撞體

    void OnEnable()
    {
        colli = GetComponent<Collider>();
        // The follow-up hits do half the first: 40 then 20 per hit.
        dotDamage = firstDamage * 0.5f;
        //調整爆發粒子
        ParticleSystem.EmissionModule fem = floorParticle.emission;
        ParticleSystem.EmissionModule bem = fireParticle.emission;
        // Emission follows z scale: a scale of 3 gives 15.
        fem.rate = new ParticleSystem.MinMaxCurve(5f * transform.localScale.z);
        bem.rate = new ParticleSystem.MinMaxCurve(5f * transform.localScale.z);
        // The collider toggles each second and a hit turns it off, so a hero standing in the fire
        // is hit once a second.
        InvokeRepeating("ColliderControl", 1f, 1f);
        Invoke("DestroySelf", 10f);//時間到摧毀
    }

    //碰撞體控制，攻速控制
    void ColliderControl()
    {
        if (colli.enabled)//如果已啟動，立刻關閉
        {
            colli.enabled = false;
        }
        else
        {
            colli.enabled = true;
        }
    }

    //摧毀函是
    void DestroySelf()
    {
        Destroy(gameObject);
    }

    //扣血判定
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (firstDamage > 0)
            {
                col.GetComponent<CharaController>().gotDamage(firstDamage);
                GetComponent<Collider>().enabled = false;
                // Zeroing marks the first hit as used so later hits use dotDamage.
                firstDamage = 0;
            }
            else
            {
                col.GetComponent<CharaController>().gotDamage(dotDamage);
                GetComponent<Collider>().enabled = false;
            }
        }
    }
}
