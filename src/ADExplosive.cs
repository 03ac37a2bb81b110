/*
 * A warned floor blast: the ready sound plays on enable, the collider and explosion sound come at
 * 1 s, and the object is destroyed at 1.5 s. Every entry in that half second deals damage, which
 * ADBoss1ValorBomb sets to twice its own.
 */
using UnityEngine;

/// <summary>
/// Boss1 使用的技能炸彈
/// </summary>
public class ADExplosive : MonoBehaviour {

    public float damage;//傷害值

    public AudioClip explosiveSound;

    public AudioClip readySound;

    void OnEnable()
    {
        SoundManager.instance.PlaySingleSFX(readySound);//出現地板時的聲音
        Invoke("EnableCollider", 1f);//1秒後啟動碰撞器
        Invoke("SelfDestroy", 1.5f);//1.5秒後摧毀
    }

    //啟動碰撞器
    void EnableCollider()
    {
        SoundManager.instance.PlaySingleSFX(explosiveSound);
        GetComponent<Collider>().enabled = true;
    }

    //自我摧毀
    void SelfDestroy()
    {
        Destroy(gameObject);
    }

    //角色碰撞逐步扣除
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.gameObject.GetComponent<CharaController>().gotDamage(damage);
        }
    }
}
