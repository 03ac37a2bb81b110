/*
 * A reusable area blast: each enable opens a hit window from 1 s to 1.5 s and turns the object off
 * at 2 s, so enabling it again restarts the whole cycle.
 */
using UnityEngine;

/// <summary>
/// 位階3 的 BOSS 技能範圍提示特效
/// </summary>
public class ADBoss3Explosive : MonoBehaviour {

    public Boss3Controller boss3;//位階3 BOSS資料腳本

    public AudioClip explosiveSound;//位階 3 版的範圍技能音效提示
    private float thisDamage;//範圍技能的傷害值
    void OnEnable()
    {
        Invoke("EnableCollider", 1f);
        Invoke("DisableCollider", 1.5f);
        Invoke("DisableSelf", 2f);
    }

    //啟動碰撞器
    void EnableCollider()
    {
        boss3.GetComponent<EnemyData>().objSound.PlaySound(explosiveSound);
        GetComponent<Collider>().enabled = true;
        // Read when the window opens, so every hit the boss has scored up to that moment counts;
        // e.g. hit_amount 3 gives 60 damage.
        thisDamage = boss3.hit_amount * 20f;//依據BOSS本身的大招累積命中量決定範圍大招的傷害值
    }

    //關閉碰撞器
    void DisableCollider()
    {
        GetComponent<Collider>().enabled = false;
    }

    //碰撞時扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            GetComponent<Collider>().enabled = false;
        }
    }

    //關閉該物件
    void DisableSelf()
    {
        GetComponent<Collider>().enabled = false;
        gameObject.SetActive(false);
    }
}
