/*
 * A wave that widens along its local x axis for 4 s, is destroyed at 4 s, and damages the player
 * once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 位階2 BOSS 攻擊特效
/// </summary>
public class ADBoss2Shockwave : MonoBehaviour {

    public float thisDamage;//傷害值

    void OnEnable()
    {
        Invoke("DestroySelf", 4f);
        StartCoroutine("ScaleSize");
    }

    //摧毀該物件
    void DestroySelf()
    {
        Destroy(gameObject);
    }

    //延時放大效果
    IEnumerator ScaleSize()
    {
        var startTime = Time.time;
        while (Time.time < startTime + 4f)
        {
            // With deltaTime as the blend, each step closes only a small share of the remaining
            // gap, about 1.7% at 60 fps, so the growth starts fast and slows as the x scale nears
            // 8.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(8f, 1f, 1f), Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    //角色碰觸後扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            GetComponent<Collider>().enabled = false;
        }
    }
}
