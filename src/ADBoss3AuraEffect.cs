/*
 * A boss aura that hurts a player staying inside at most once per second, multiplies the damage by
 * 1.1 after each hit, and resets both when the player leaves.
 */
using UnityEngine;

/// <summary>
/// 段位3 的震動魔人 Boss 範圍不斷造成傷害
/// </summary>
public class ADBoss3AuraEffect : MonoBehaviour {

    public EnemyData boss3Data;//Boss的敵人資料腳本

    private float mainDamage;
    private float thisDamage;

    private bool isReady = true;

    //Boss範圍火焰傷害
    void Start()
    {
        //將Boss的最大傷害值1/2參數調整為本身傷害
        mainDamage = boss3Data.maxDmg * 0.5f;
        thisDamage = mainDamage;
    }

    //重新允許傷害
    void EnableCollider()
    {
        isReady = true;
    }

    //範圍一直造成傷害，傷害隨時間不斷增加
    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player") && isReady)
        {
            isReady = false;
            Invoke("EnableCollider", 1f);
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            thisDamage *= 1.1f;
        }
    }

    //角色離開後中斷傷害並重置傷害值
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if (IsInvoking("EnableCollider"))
            {
                CancelInvoke("EnableCollider");
            }
            isReady = true;
            thisDamage = mainDamage;
        }
    }
}
