/*
 * A warned area blast: 1 s after enabling it plays its sound and turns on its collider, and at 1.5
 * s it is destroyed, leaving a half-second window to hit.
 */
using UnityEngine;

/// <summary>
/// 位階 2 的 BOSS 技能範圍提示特效
/// </summary>
public class ADBoss2Explosive : MonoBehaviour {

    public float thisDamage;//傷害值

    public AudioClip explosiveSound;
    void OnEnable()
    {
        Invoke("EnableCollider", 1f);
        Invoke("CloseSelf", 1.5f);
    }

    //啟動碰撞器
    void EnableCollider()
    {
        SoundManager.instance.PlaySingleSFX(explosiveSound);
        gameObject.GetComponent<Collider>().enabled = true;
    }

    //摧毀該物件
    void CloseSelf()
    {
        Destroy(gameObject);
    }

    //碰撞時扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            Vector3 dir = (col.transform.position - transform.position).normalized;
            col.GetComponent<CharaController>().GotCrowdControl();
            // Pushes the player straight away from the blast centre with a fixed force of 2000
            // along the unit direction; the collider then turns off so only one hit lands.
            col.GetComponent<Rigidbody>().AddForce(dir * 2000f);
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }
}
