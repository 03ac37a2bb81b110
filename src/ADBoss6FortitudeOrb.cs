/*
 * A dropped orb with a 10 s countdown. A ground marker shows where it will land, the text counts
 * down each second, and then the orb falls with growing speed. If it reaches the player before 12
 * s, that costs one hit. If it doesn't, the ground explosion at 12 s deals double damage to the
 * player wherever they stand. The marker and orb are then removed.
 */
using UnityEngine;

/// <summary>
/// 位階6 堅忍魔人所發射的投影物
/// </summary>
public class ADBoss6FortitudeOrb : MonoBehaviour {

    public AudioClip countSound;

    public AudioClip hitSound, explosiveSound;

    public float thisDamage = 25;//傷害值

    public float waitTime = 10f;//等待時間10秒倒數

    private float counter;//計時器

    public UnityEngine.UI.Text count_downText;//倒數計時UI

    public GameObject detectedArea;//偵測掉落後的提示區域

    public GameObject areaEffect;//偵測掉落前的提示區域

    public GameObject prepareEffect;//物件本身掉落前的環繞光效

    public GameObject mainEffect;//物件本身掉落時的特效

    public GameObject hitEffect;//命中時的特效

    private CharaController chara;//角色物件腳本

    private bool isTrigger;//判斷是否命中，如果沒命中會地面爆炸，命中會自己爆炸

    private GameObject area;//實體化的倒數計時物件

    private float spd;//重力加速度

    void OnEnable()
    {
        counter = waitTime;//倒數動畫
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        // The marker is placed at y 0 under the orb and laid flat by the 90° x rotation.
        area = (GameObject)Instantiate(detectedArea, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.Euler(90f, 0f, 0f));
        area.SetActive(true);//啟動實體化物件
        count_downText.text = counter.ToString();
        InvokeRepeating("Counter", 1f, 1f);//啟動計時器 與 落下物件
        InvokeRepeating("Fallen", waitTime, 0.25f);
        Invoke("DestroySelf", waitTime + 2);//以防萬一直接摧毀
    }

    //引進外部音檔的倒數計時加入方式
    void Counter()
    {
        // The guard holds the count at 0 once it runs out, because the repeating call is never
        // cancelled.
        if (counter > 0)
        {
            SoundManager.instance.PlaySingleUISFX(countSound);
            counter--;
            count_downText.text = counter.ToString();
            count_downText.GetComponent<Animator>().Play("PopText");
            if (counter == 0)
            {
                count_downText.gameObject.SetActive(false);
                prepareEffect.SetActive(false);
            }
        }
    }

    //落下的動畫，0.25秒調整
    void Fallen()
    {
        // Each 0.25 s call adds 0.3, so the fall speed is 0.3, 0.6, and so on, reaching 2.4 after
        // 2 s.
        spd += 0.3f;
        GetComponent<Rigidbody>().velocity = Vector3.down * spd;
    }

    void DestroySelf()
    {
        if (!isTrigger)//判斷是否有直接爆炸（特效啟動爆炸，等同接地）
        {
            SoundManager.instance.PlaySingleSFX(explosiveSound);
            GameObject areaEffects = (GameObject)Instantiate(areaEffect, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.Euler(0f, 0f, 0f));
            areaEffects.SetActive(true);
            // There is no position check here: the damage goes straight to the character found at
            // enable.
            chara.gotDamage(thisDamage * 2f);
        }
        Destroy(area);
        Destroy(gameObject);
    }

    //接地時的行為
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !isTrigger)
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            isTrigger = true;
            GetComponent<Collider>().enabled = false;
            mainEffect.SetActive(false);
            hitEffect.SetActive(true);
            // Cancelling Fallen and zeroing the velocity stops the orb where it hit until the 12 s
            // timer removes it.
            CancelInvoke("Fallen");
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            SoundManager.instance.PlaySingleSFX(hitSound);
        }
    }
}
