/*
 * A bullet that lives 0.5 s and damages the player only while moving toward them, and it feeds the
 * boss's energy while isActiveWisdom is set.
 */
using UnityEngine;

/// <summary>
/// 位階6 所有BOSS指令的配套子彈物件
/// </summary>
public class ADBoss6Atk : MonoBehaviour {

    public float thisDamage;

    public Boss6Controller boss6;

    void OnEnable()
    {
        Invoke("DestroySelf", 0.5f);
    }

    //0.5秒後摧毀
    void DestroySelf()
    {
        Destroy(gameObject);
    }

    //方向判斷，以物件速度與角色方向的內積判斷是否命中
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Turned off before the direction test, so even a contact from behind uses up the
            // bullet.
            GetComponent<Collider>().enabled = false;
            Vector3 dir = (col.transform.position - transform.position).normalized;
            float value = Vector3.Dot(GetComponent<Rigidbody>().velocity, dir);
            // A positive dot product means the velocity points toward the player.
            if (value > 0)
            {
                col.GetComponent<CharaController>().gotDamage(thisDamage);
                if (boss6.isActiveWisdom)
                {
                    boss6.GainEnergy();//技能啟動中，激活智慧技能的能量蓄積
                }
            }
        }
    }
}
