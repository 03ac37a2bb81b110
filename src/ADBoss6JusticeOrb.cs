/*
 * An orb that wanders in short random hops and loses a fixed share of its health each second. When
 * its health runs out it explodes, may hurt the player within a small radius, and gives justice
 * buffs 1 s later. If the player was hit, player and boss each get buffRatio; if not, the boss
 * gets double. SetBoss6 must have been called before that second ends.
 */
using UnityEngine;

/// <summary>
/// 位階六 的 BOSS 指令免疫 召喚中需要破解的物件
/// </summary>
public class ADBoss6JusticeOrb : MonoBehaviour {

    public float exsistTime = 25f;//消減時間
    public float buffRatio = 0.1f;//破解加成

    public AudioClip explosiveSound;

    public GameObject explosiveEffect;//爆炸特效
    public float exp_damage;//爆炸傷害值

    private CharaController chara;

    private Boss6Controller boss6;

    private Rigidbody rigid;

    private Vector3 wayPoint;//游蕩的目標點位

    private EnemyData data;//基本血量傷害資料

    private bool isSelfDestroy;//主程式判斷是否由自己爆炸結束

    private bool isHitPlayer;

    //隨時間減少自身血量
    void JusticeOrbSelfDamage()
    {
        // Loses maxHealth/exsistTime per tick, e.g. 100/25 = 4 a second, so about 25 ticks end it
        // unless other damage speeds that up. The last step is clamped to 0 rather than going
        // negative.
        if (data.currentHealth - (data.maxHealth / exsistTime) > 0)//目前血量扣除
        {
            data.currentHealth -= (data.maxHealth / exsistTime);
            data.SetHealthBar();
        }
        else//歸零
        {
            data.currentHealth = 0;
            data.SetHealthBar();
            CancelInvoke("JusticeOrbSelfDamage");
            GetComponent<ADBoss6JusticeOrb>().SelfDestruction();
        }
    }

    //碰撞角色爆炸扣血判定
    void OnTriggerStay(Collider col)
    {
        // Damage can only happen in the 1 s after SelfDestruction, and the collider turns off
        // after the first hit.
        if (isSelfDestroy && col.tag == "Player")
        {
            col.GetComponent<CharaController>().gotDamage(exp_damage);
            GetComponent<Collider>().enabled = false;
            isHitPlayer = true;
        }
    }

    public void SelfDestruction()
    {
        // The flag makes any later call do nothing, whether it comes from the health tick or from
        // another caller.
        if (!isSelfDestroy)
        {
            data.objSound.PlaySound(explosiveSound);

            rigid.velocity = Vector3.zero;

            isSelfDestroy = true;

            explosiveEffect.SetActive(true);

            GetComponent<SphereCollider>().radius = 1;//防止能量爆炸半徑過大，傷害角色

            CancelInvoke("Wandering");
            Invoke("DestroySelf", 1);
        }
    }

    //給予角色與自己正義指數
    void DestroySelf()
    {
        if (isHitPlayer)
        {
            chara.GainJusticeBuff(buffRatio);
            boss6.GainJusticeBuff(buffRatio);
        }
        else
        {
            // With buffRatio 0.1 the boss gets 0.2 here, against 0.1 each in the branch above.
            boss6.GainJusticeBuff(buffRatio*2);
        }
        Destroy(gameObject);
    }

    public void SetBoss6(Boss6Controller boss)
    {
        boss6 = boss;
    }

    void Start()
    {
        data = GetComponent<EnemyData>();
        rigid = GetComponent<Rigidbody>();
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        CreateWayPoint();
        // Wandering repeats at the frame time read in Start, beginning 2 s in.
        InvokeRepeating("Wandering", 2, Time.deltaTime);
        InvokeRepeating("JusticeOrbSelfDamage", 1, 1);
    }

    //建造wayPoint
    void CreateWayPoint()
    {
        // Picks an offset within ±2 on x and z. If the line to it at height 0.5 is blocked,
        // wayPoint keeps its old value and the orb keeps heading there.
        float x = Random.Range(-2f, 2f);
        float z = Random.Range(-2f, 2f);
        //判斷是否有障礙物
        if (!Physics.Linecast(new Vector3(transform.position.x, 0.5f, transform.position.z), new Vector3(transform.position.x + x, 0.5f, transform.position.z + z)))
        {
            wayPoint = new Vector3(transform.position.x + x, 0, transform.position.z + z);
        }
    }

    //游蕩函式
    void Wandering()
    {
        if ((transform.position - wayPoint).magnitude > 0.1f)
        {
            Vector3 dir = (wayPoint - transform.position).normalized;
            Move(dir);
        }
        else//到達點位 設定0.1範圍
        {
            rigid.velocity = Vector3.zero;
            // The check stops a new 2 s delay from being queued on every tick while the orb waits
            // at the point.
            if (!IsInvoking("CreateWayPoint"))
            {
                Invoke("CreateWayPoint", 2f);
            }
        }
    }

    //移動函式
    void Move(Vector3 dir)
    {
        Vector3 tempPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);//中心點設定
        // Looks 1 unit ahead along the current velocity; a blocked path picks a new point instead
        // of moving.
        if (!Physics.Raycast(tempPos, rigid.velocity, 1))//非障礙物直行
        {
            rigid.velocity = dir * data.currentSpd;
        }
        else//重新創造點位
        {
            CreateWayPoint();
        }
    }
}
