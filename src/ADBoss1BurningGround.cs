/*
 * Keeps a fire patch hurting the player by switching its collider off and on every half second, so
 * a player still standing in it triggers a new hit each time it comes back on.
 */
using UnityEngine;

/// <summary>
/// 段位1的BOSS AOE持續攻擊
/// </summary>
public class ADBoss1BurningGround : MonoBehaviour {

    public AudioClip flameSound;

    public float thisDamage;//傷害值

    Collider collide;

    void Start ()
    {
        //持續循環攻擊
        collide = GetComponent<Collider>();
        // The first toggle is at 0.5 s, so whichever state it starts in, the collider comes back
        // on once per second and a player who stays inside takes about one hit a second.
        InvokeRepeating("ColliderControl", 0.5f, 0.5f);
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

    //碰撞攻擊扣血
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            SoundManager.instance.PlaySingleSFX(flameSound);
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }
    }
}
