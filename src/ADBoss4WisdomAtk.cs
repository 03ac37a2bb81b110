/*
 * A bolt that bounces off Building objects and hurts the player on every contact. Its fourth
 * building hit, or 30 s after enabling, sends it back to an inactive, reset state so it can be
 * launched again.
 */
using UnityEngine;

/// <summary>
/// 位階4 Boss存在一定時間後會攻擊的能量箭
/// </summary>
public class ADBoss4WisdomAtk : MonoBehaviour {

    public float thisDamage;//傷害值

    private Rigidbody rigid;//剛體
    private int reflection_count;//計算反彈次數

    void OnEnable()
    {
        rigid = GetComponent<Rigidbody>();
        // The facing is taken from the velocity, so that velocity has to be set before the object
        // is enabled.
        transform.rotation = Quaternion.LookRotation(rigid.velocity);//速度方向調整為發射方向
        Invoke("Disable", 30f);
    }

    //返回池子
    void Disable()
    {
        if (IsInvoking("Disable"))
        {
            CancelInvoke("Disable");
        }
        gameObject.SetActive(false);
        reflection_count = 0;
        // Returns it to its parent's origin so the next launch starts there.
        transform.localPosition = Vector3.zero;
    }

    //反射判斷
    void Reflection()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, rigid.velocity, out hit))
        {
            Vector3 dir = Vector3.Reflect((hit.point - transform.position).normalized, hit.normal);//撞到物件後會反射角度
            transform.rotation = Quaternion.LookRotation(dir);//求出反射後的角度
            // Speed grows with each bounce: 2 after the first, 4 after the second, 6 after the
            // third; the fourth bounce disables the bolt instead.
            rigid.velocity = dir * reflection_count * 2f;//技能速度累加反射此數
        }
    }

    //碰撞角色扣血，否則觸發反彈
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }
        if (col.CompareTag("Building"))
        {
            reflection_count++;
            if (reflection_count == 4)//反射第四次數則消失
            {
                Disable();
            }
            else
            {
                Reflection();
            }
        }
    }
}
