/*
 * An afterimage that removes itself after exsistTime seconds and hurts the player on every entry,
 * since its collider is never turned off.
 */
using UnityEngine;

/// <summary>
/// 位階6 神秘魔人指令時候的 殘影攻擊
/// </summary>
public class ADBoss6PhantomAtk : MonoBehaviour {

    public float thisDamage;

    public float exsistTime;

    void Start()
    {
        Invoke("DestroySelf", exsistTime);//超過時間
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
    //碰撞扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }
    }
}
