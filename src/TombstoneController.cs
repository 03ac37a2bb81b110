/*
 * Runs a tombstone enemy that summons foes around itself and, for one type, bombards the
 * character. Start tints the crystal by tombType, loads the foe prefab for foeType and pre-builds
 * five inactive foes parented to the tombstone. In challenge mode it then summons on a shrinking
 * timer; otherwise it releases two foes at once and switches the summon sensor on. StartSpawn and
 * StopSpawn control a chain of Spawn calls three seconds apart, limited by foeNum. Tomb type 4
 * also repeats TombAttack every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TombstoneController : MonoBehaviour
{        
    private EnemyData data;                         //敵人資料
    /// <summary>
    /// Summons left for the StartSpawn chain, lowered each time a Spawn is scheduled. The five
    /// pooled foes cover the two released in Start plus these three.
    /// </summary>
    private int foeNum = 3;                         //怪物孵化數量
    private GameObject character;                   //主角
    public AudioClip summonSound;                   //召喚音效
    public AudioClip fireSound;                     //攻擊音效

    public GameObject summonEffect;                 //召喚特效
    public int tombType;                            //墓碑類型
    public int foeType;                             //怪物類型
    //-------------------------------------------
    public Image healthbarBG;
    public Image healthbarFill;
    //------------------------------------------
    public SpriteRenderer cristalSpriteRenderer;    //水晶本體
    public GameObject castingEffect;                //採氣特效

    public GameObject explosiveEffect;              //轟炸大招
    public GameObject targerEffect;                 //大招 目標
    public GameObject destroyedEffect;              //被破壞狀態
    
    public GameObject summonsensor;                 //召喚偵測範圍
    public GameObject summoningEffect;              //召喚特效

    private GameObject tempTarget;                  //目標
    private Vector3 summonspot;                     //召喚位置

    /// <summary>
    /// The character's position locked when a bombardment cast begins.
    /// </summary>
    private Vector3 target;                         //指向
    private bool isAtk;                             //攻擊中
    private GameObject foePrefab;                    //生成物
    private bool isSpawn;                           //召喚
    /// <summary>
    /// Delay before the next challenge summon. It starts at 20 and drops by 2 per summon until it
    /// reaches 10.
    /// </summary>
    private float summontime;                       //重複召喚時間
    private bool challengestate;                    //挑戰狀態
//================================================
    private List<GameObject> summonlist;            //召喚物件群


	// Use this for initialization
	void Start () 
    {
        summonsensor.SetActive(false);
        if (GameObject.Find("Character"))
        {
            this.character = GameObject.Find("Character");
        }
        data = this.GetComponent<EnemyData>();

	    switch(tombType)
        {
            case 0:
                // Tints per tombType. Any other value keeps the renderer's existing color.
                cristalSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
                break;
            case 1:
                cristalSpriteRenderer.color = new Color(1f, 0f, 0f, 0f);
                break;
            case 2:
                cristalSpriteRenderer.color = new Color(1f,1f,0,0);
                break;
            case 3:
                cristalSpriteRenderer.color = new Color(0, 1f,0f, 0f);
                break;
            case 4:
                cristalSpriteRenderer.color = new Color(0, 0.3f, 1f, 0f);
                // Only type 4 runs the bombardment loop, checked now and every two seconds after.
                InvokeRepeating("TombAttack", 0f, 2f);
                break;
            case 5:
                cristalSpriteRenderer.color = new Color(1f, 0f, 1f, 0f);
                break;
        }

        // foeType is expected to be 0 to 4; any other value leaves foePrefab null for the pooling
        // below.
        switch (foeType)
        {
            case 0:
                foePrefab = Resources.Load("Prefeb/Object/Enemy1") as GameObject;
                break;
            case 1:
                foePrefab = Resources.Load("Prefeb/Object/Enemy2") as GameObject;
                break;
            case 2:
                foePrefab = Resources.Load("Prefeb/Object/Enemy3") as GameObject;
                break;
            case 3:
                foePrefab = Resources.Load("Prefeb/Object/Enemy4") as GameObject;
                break;
            case 4:
                foePrefab = Resources.Load("Prefeb/Object/Enemy5") as GameObject;
                break;
        }


        if (GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().isChallenge)
        {
            summonlist = new List<GameObject>(10);
            // Each pooled foe takes tombType as specialTrait and waits inactive at the tombstone's
            // origin until Spawn detaches it.
            for (int i = 0; i < 5; i++)
            {
                GameObject tempFoe = Instantiate(foePrefab) as GameObject;
                tempFoe.transform.SetParent(this.transform);
                tempFoe.GetComponent<EnemyData>().specialTrait = tombType;
                tempFoe.transform.localPosition = Vector3.zero;
                summonlist.Add(tempFoe);
                tempFoe.SetActive(false);
            }
            challengestate = true;
            StartSummon();
        }
        else 
        {
            summonlist = new List<GameObject>(5);
            for (int i = 0; i < 5; i++)
            {
                GameObject tempFoe = Instantiate(foePrefab) as GameObject;
                tempFoe.transform.SetParent(this.transform);
                tempFoe.GetComponent<EnemyData>().specialTrait = tombType;
                tempFoe.transform.localPosition = Vector3.zero;
                summonlist.Add(tempFoe);
                tempFoe.SetActive(false);
            }
            //---------------------------------------
            Spawn();
            Spawn();
            summonsensor.SetActive(true);
        }
	}
	
    //召喚
    public void StartSpawn()
    {
        isSpawn=true;
        // isSpawn is set even when a chain is already pending, which keeps that chain going. The
        // IsInvoking check stops a second chain from starting.
        if(foeNum>0 &&!IsInvoking("Spawn"))
        {
            SummoningEffect();
            data.objSound.PlaySound(summonSound);
            summonEffect.SetActive(true);
            // foeNum drops when a summon is scheduled, not when the foe appears.
            foeNum--;
            Invoke("Spawn",3);
        }
    }

    //防止召喚重合
    private void SummoningEffect()
    {
        // Pushes each axis out of the middle band. A draw in [-0.5, 0.5] moves to [0.5, 1.0] or
        // [-1.0, -0.5), so 0.2 becomes 0.7 and -0.3 becomes -0.8, and foes land at least 0.5 units
        // off the tombstone on each axis.
        float x=Random.Range(-0.5f, 0.5f);
        if (x >= 0)
        {
            x +=0.5f;
        }
        else if (x < 0)
        {
            x -=0.5f;
        }
        float z = Random.Range(-0.5f, 0.5f);
        if (z >= 0)
        {
            z += 0.5f;
        }
        else if (z < 0)
        {
            z -= 0.5f;
        }
        summonspot = new Vector3(x,0,z);

        // Switching off and on re-runs the effect object's enable logic. summonspot is kept for
        // the Spawn that follows three seconds later.
        summoningEffect.SetActive(false);
        summoningEffect.SetActive(true);
        summoningEffect.transform.localPosition = summonspot;
    }

    //停止召喚
    public void StopSpawn()
    {
        isSpawn=false;
    }

    //挑戰召喚
    public void StartSummon()
    {
        // Challenge summoning releases one foe right away and schedules the next one 20 seconds
        // later.
        this.summontime = 20;
        summonEffect.SetActive(true);
        Spawn();
    }

    
    private void Attack()
    {
        data.objSound.PlaySound(fireSound);
        // The blast appears above the tombstone at height 1.5 with fixed damage 150. It is given
        // the target recorded when the cast began.
        GameObject tempatk = Instantiate(explosiveEffect, new Vector3(this.transform.position.x, 1.5f, this.transform.position.z), Quaternion.Euler(0, 0, 0)) as GameObject;
        tempatk.GetComponent<ADTombAtk>().thisDamage = 150;
        tempatk.GetComponent<ADTombAtk>().targetPos = target;
        tempatk.SetActive(true);
        // isAtk stays true until ResumeAtk, so TombAttack cannot begin another cast for two
        // seconds after firing.
        Invoke("ResumeAtk", 2f);
    }

    private void ResumeAtk()
    {
        isAtk = false;
    }

    //==============轟炸大招============================
    private void TombAttack()
    {
        float distance = (character.transform.position - this.transform.position).magnitude;
        // Three outcomes. In range, with no cast running and the character alive, a cast starts.
        // Beyond range, a pending cast is cancelled. Exactly at atkRange, or in range during a
        // cast, nothing changes.
        if (distance < data.atkRange && !isAtk && !character.GetComponent<CharaController>().isDead)
        {
            target = character.transform.position;
            // A marker appears at the locked target right away; Attack follows one second later.
            Instantiate(targerEffect, target, Quaternion.Euler(270f,0,0));
            isAtk = true;
            if (!IsInvoking("Attack"))
            {
                Invoke("Attack", 1f);
                if (!castingEffect.activeSelf)
                {
                    castingEffect.SetActive(true);
                }
            }
        }
        else if (distance > data.atkRange)
        {
            castingEffect.SetActive(false);
            if (IsInvoking("Attack"))
            {
                // Cancelling also clears isAtk, so a later approach can start a new cast. A fired
                // attack instead waits for ResumeAtk.
                isAtk = false;
                CancelInvoke("Attack");
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // Every tint starts at alpha 0. Each frame the alpha is copied from data.spriteRenderer,
        // so the crystal fades together with the enemy sprite.
        cristalSpriteRenderer.color = new Color(cristalSpriteRenderer.color.r, cristalSpriteRenderer.color.g, cristalSpriteRenderer.color.b, data.spriteRenderer.color.a);
        // When the enemy is self-destructing, a type 4 tombstone stops its bombardment loop. An
        // Attack already scheduled is not cancelled here.
        if (data.IsSelfDestruction() && tombType == 4)
        {
            CancelInvoke("TombAttack");
        }
	}

    //進入戰鬥場景前移除重生怪
    void OnDestroy()
    {
        // Drops any chained summon still pending when the tombstone is destroyed.
        if (IsInvoking("Spawn"))
        {
            CancelInvoke("Spawn");
        }
    }
    //召喚--------------------------------------------
    void Spawn()
    {
        if (!challengestate)
        {
            // Pops the last pooled foe. With an empty pool no foe appears, but the chain logic
            // below still runs.
            if (summonlist.Count > 0)
            {
                GameObject tempObj = summonlist[summonlist.Count - 1];
                summonlist.RemoveAt(summonlist.Count - 1);
                tempObj.transform.SetParent(null);
                // After being detached the foe keeps the tombstone's XZ position, is shifted by
                // summonspot and has Y forced to 0.
                tempObj.transform.position = new Vector3(tempObj.transform.position.x + summonspot.x, 0, tempObj.transform.position.z + summonspot.z);
                tempObj.SetActive(true);
            }

            // After StopSpawn, the summon already scheduled still appears, and the chain ends
            // there. When the chain ends with the sensor on, summonEffect is hidden.
            if (isSpawn &&foeNum>0)
            {
                SummoningEffect();
                data.objSound.PlaySound(summonSound);
                foeNum--;
                Invoke("Spawn", 3);
            }
            else if (summonsensor.activeSelf)
            {
                summonEffect.SetActive(false);
            }
        }
        else if (challengestate)
        {
            // Challenge mode draws its own offset with the same rule as SummoningEffect, but shows
            // no summoning effect.
            float x = Random.Range(-0.5f, 0.5f);
            if (x >= 0)
            {
                x += 0.5f;
            }
            else if (x < 0)
            {
                x -= 0.5f;
            }
            float z = Random.Range(-0.5f, 0.5f);
            if (z >= 0)
            {
                z += 0.5f;
            }
            else if (z < 0)
            {
                z -= 0.5f;
            }
            summonspot = new Vector3(x, 0, z);

            data.objSound.PlaySound(summonSound);
            if (summonlist.Count > 0)
            {
                GameObject tempObj = summonlist[summonlist.Count - 1];
                summonlist.RemoveAt(summonlist.Count - 1);
                tempObj.transform.SetParent(null);
                tempObj.transform.position = new Vector3(tempObj.transform.position.x + summonspot.x, 0, tempObj.transform.position.z + summonspot.z);
                tempObj.SetActive(true);
            }
            else
            {
                // Once the five pooled foes are used up, each challenge summon creates a new foe
                // beside the tombstone, so challenge summoning goes on indefinitely.
                GameObject tempObj = Instantiate(foePrefab, Vector3.zero, Quaternion.Euler(0, 0, 0)) as GameObject;
                tempObj.transform.position = new Vector3(this.transform.position.x + summonspot.x, 0, this.transform.position.z + summonspot.z);
                tempObj.GetComponent<EnemyData>().specialTrait = tombType;
                tempObj.SetActive(true);
            }
            // The next summon uses the current delay before it shrinks, so the delays run 20, 18,
            // 16, 14, 12, then 10 from then on.
            Invoke("Spawn", summontime);
            if (summontime > 10)
            {
                summontime -= 2;
            }
        }
    }
}
