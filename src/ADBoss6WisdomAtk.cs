/*
 * A sweeping wall that waits 1 s, moves at twice moveDir and is destroyed at 5 s. A player inside
 * who is not sheltered by a Barrier takes damage every 0.5 s. The damage grows 1.2 times per hit
 * and resets when the player leaves.
 */
using UnityEngine;

/// <summary>
/// 位階6 BOSS的智慧指令技能 (論劍)
/// </summary>
public class ADBoss6WisdomAtk : MonoBehaviour {

    public float thisDamage = 25;//傷害值

    public Vector3 moveDir;//方向向量

    float tempDmg;//持續性傷害值重置

    bool isReady = true;//傷害間隔控制

    void OnEnable()
    {
        tempDmg = thisDamage;
        Invoke("StartMove", 1f);//延遲啟動移動，模擬掃地機效果
        Invoke("DestroySelf", 5f);//超過時間摧毀
    }

    void StartMove()
    {
        GetComponent<Rigidbody>().velocity = moveDir * 2;
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

    void EnableCollider()
    {
        isReady = true;
    }
    //判斷角色是否位於屏障保護內
    bool InsideCheck(Vector3 pos)
    {
        bool inside = true;
        RaycastHit hit;
        // Casts 1.2 units from just above the player back against moveDir; the player counts as
        // sheltered only if the first thing hit is tagged Barrier.
        if (Physics.Raycast(new Vector3(pos.x, pos.y + 0.2f, pos.z), -moveDir, out hit, 1.2f))
        {
            if (!hit.collider.CompareTag("Barrier"))
            {
                inside = false;
            }
        }
        else
        {
            inside = false;
        }
        return inside;
    }
    //停留範圍內持續扣血，傷害逐次增加
    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player") && isReady)
        {
            isReady = false;
            if (!IsInvoking("EnableCollider"))
            {
                Invoke("EnableCollider", 0.5f);
            }
            if (!InsideCheck(col.transform.position))
            {
                col.GetComponent<CharaController>().gotDamage(thisDamage);
                // Starting from 25 this gives 25, 30, 36, 43.2. The damage rises only on
                // unsheltered ticks, so sheltered time leaves it unchanged.
                thisDamage *= 1.2f;
            }
        }
    }
    //離開範圍則解除
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            isReady = true;
            if (IsInvoking("EnableCollider"))
            {
                CancelInvoke("EnableCollider");
            }
            thisDamage = tempDmg;
        }
    }
}
