/*
 * A short-lived blast that is destroyed 1 s after each enable and damages the player at most once,
 * because a hit turns its collider off.
 */
using UnityEngine;

/// <summary>
/// 位階2 BOSS射出的連續攻擊爆炸特效
/// </summary>
public class ADBoss2Chop : MonoBehaviour {

    public float thisDamage;//傷害值

    void OnEnable()
    {
        Invoke("DestroySelf", 1f);
    }

    //摧毀該物件
    void DestroySelf()
    {
        Destroy(gameObject);
    }

    //碰撞偵測扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            GetComponent<Collider>().enabled = false;
        }
    }
}
