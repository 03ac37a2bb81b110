/*
 * A homing ball that turns toward the Character object every 0.25 s with rising speed. After 5 s,
 * or when it touches the player, it explodes into a ground-level area attack carrying half its
 * damage.
 */
using UnityEngine;

/// <summary>
/// 位階4 的 BOSS 會移動的追擊攻擊物件
/// </summary>
public class ADBoss4Chaser : MonoBehaviour {

    public GameObject aoeEffect;//技能範圍提示物件
    public AudioClip expSound;//爆炸音效

    public float thisDamage;

    private Rigidbody rigid;//剛體
    private Vector3 dir;//移動方向
    private GameObject chara;//角色物件
    private float spd;//會移動越來越快，從初速0開始增加

    void OnEnable()
    {
        chara = GameObject.Find("Character");
        rigid = GetComponent<Rigidbody>();
        Invoke("DestroySelf", 5f);
        InvokeRepeating("ChasingCharacter", 0f, 0.25f);//每0.25秒調整移動方向
    }

    //追擊角色
    void ChasingCharacter()
    {
        // Speed grows by 0.25 per call starting at 0 s, so it is 0.25 at first, 2 on the eighth
        // call (1.75 s) and 5 on the twentieth (4.75 s).
        spd += 0.25f;
        dir = (chara.transform.position - transform.position).normalized;
        rigid.velocity = dir * spd;
    }

    //超過時間，或可手動摧毀 會觸發無限制型的 Aoe 攻擊
    void DestroySelf()
    {
        SoundManager.instance.PlaySingleSFX(expSound);
        GameObject effect = GameObject.Instantiate(aoeEffect) as GameObject;
        effect.GetComponent<ADBoss4ChaserAoe>().thisDamage = thisDamage * 0.5f;
        // y is forced to 0 so the area sits on the ground even when the ball is above it.
        effect.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        effect.SetActive(true);
        Destroy(gameObject);
    }

    //碰到角色時扣血，並觸發 Aoe 攻擊
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            GetComponent<Collider>().enabled = false;
            DestroySelf();
        }
    }
}
