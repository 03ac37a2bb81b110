/*
 * An area attack that grows its marker from zero to full size over 0.3 s and deals damage on each
 * entry while its collider flips every second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 位階6 堅忍魔人的 AOE 技能
/// </summary>
public class ADBoss6FortitudeDamage : MonoBehaviour {

    public float thisDamage = 25;//傷害值

    private Collider collide;

    public GameObject areaImage;//陣形顯示

    void OnEnable()
    {
        collide = GetComponent<Collider>();
        StartCoroutine("ShowArea");
        // Starting at 1 s and flipping every second, the collider comes back on every 2 s, so a
        // player who stays inside is hit again about every 2 s; a hit does not turn it off.
        InvokeRepeating("ColliderControl", 1f, 1f);
    }

    //碰撞體控制，攻速控制
    void ColliderControl()
    {
        if (collide.enabled)//如果已啟動，立刻關閉
        {
            collide.enabled = false;
        }
        else
        {
            collide.enabled = true;
        }
    }


    //陣形顯示
    IEnumerator ShowArea()
    {
        var startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            areaImage.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (Time.time - startTime) / 0.3f);
            yield return null;
        }
    }

    //扣血判定
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }
    }
}
