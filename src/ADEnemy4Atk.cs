/*
 * An energy ball thrown backward against dir with a random force of 100 to 150. Adding 5 units per
 * second along dir to its velocity at frame-time intervals pulls it back, so its path curves. It
 * hurts the player once and breaks on buildings only after 0.5 s.
 */
using UnityEngine;

/// <summary>
/// 位階4 的 敵人可發射能量球
/// </summary>
public class ADEnemy4Atk : MonoBehaviour {

    public Vector3 dir;//移動方向

    public float thisDamage;

    private Rigidbody rigid;

    private bool isActived;

    private bool isDestroytable;//0.5秒後碰撞到房子才會被炸壞

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        rigid.AddForce(-dir * Random.Range(1f, 1.5f) * 100f);
        InvokeRepeating("Flying", 0f, Time.deltaTime);
        Invoke("CanBeDestroy", 0.5f);
    }

    //摧毀允許
    void CanBeDestroy()
    {
        isDestroytable = true;
    }

    //產生一個緩慢加速行動物件
    void Flying()
    {
        rigid.velocity += dir * 5 * Time.deltaTime;
    }

    //碰撞物件的觸發事件
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !isActived)
        {
            isActived = true;
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }
        if (col.CompareTag("Building") && isDestroytable)
        {
            Destroy(gameObject);
        }
    }
}
