using UnityEngine;
using System.Collections;

/// <summary>
/// 位階四 Boss第二指令技能
/// </summary>
public class ADBoss4ChaserAoe : MonoBehaviour {

    public float thisDamage;//基本傷害

    public GameObject wisdombolt;//發射物件

    public ParticleSystem buffEffect;//獲得能量效果

    public ParticleSystem floorEffect;//傷害場地板特效

    private Collider thisCollider;//碰撞器

    private int buffcount;//獲得能量次數

    void OnEnable()
    {
        thisCollider = GetComponent<Collider>();
        // Re-enables the collider each second, so a player standing in the area is hit at most
        // once per second.
        InvokeRepeating("ControlCollider",1f,1f);
    }

    /// <summary>
    /// 獲得能量，發射能量箭並擴大範圍
    /// </summary>
    public void GainEnergy()
    {
        Vector2 dot = Random.insideUnitCircle;//二維單位圓亂數
        // Normalizing gives every bolt a speed of 2 in a random flat direction.
        Vector3 dir = new Vector3(dot.x, 0, dot.y).normalized * 2f;//回傳三維
        wisdombolt.GetComponent<Rigidbody>().velocity = dir;//給予速度一致，方向不一致
        // buffcount is read before it is incremented, so the first bolt carries 1x, the second
        // 2x, the third 3x.
        wisdombolt.GetComponent<ADBoss4WisdomAtk>().thisDamage = thisDamage * (buffcount + 1);//給予增加的值
        wisdombolt.SetActive(true);//啟動
        buffEffect.Play();//啟動效果
        buffcount++;//數量增加
        StartCoroutine("GainArea");
    }

    //啟動之後，範圍會變大
    IEnumerator GainArea()
    {
        var startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            // The target scale grows 0.3 per buff on x and z: three buffs give 1.9.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1f + (buffcount * 0.3f), 1f, 1f + (buffcount * 0.3f)), (Time.time - startTime) / 0.5f);//放大 產生跟順序有關的放大效果
            yield return null;
        }
        transform.localScale = new Vector3(1f + (buffcount * 0.3f), 1f, 1f + (buffcount * 0.3f));//確保最後到達指定值
        var floorem = floorEffect.emission;
        // Emission scales with the area, 5 times the scale factor: 9.5 at scale 1.9.
        floorem.rate = new ParticleSystem.MinMaxCurve(5f * (1f + (buffcount * 0.3f)));//累積爆發粒子數量
    }

    //碰撞體控制，攻速控制
    void ControlCollider()
    {
        if (!thisCollider.enabled)//如果已關閉，重新啟動
        {
            thisCollider.enabled = true;
        }
    }

    //碰撞範圍扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            thisCollider.enabled = false;
        }
    }
}
