/*
 * Holds an enemy's stats and runtime state and handles how it is seen, slowed, buffed, damaged and
 * removed. Awake picks base numbers by enemyType and scales them for the map, progress, bosses
 * killed or challenge mode. Start then applies specialTrait, copies the max values into the
 * current ones and hides the enemy until it is spotted. Public methods change that state: GotPeak
 * and OutOfRange drive a half-second visibility poll, Root and Slow share one Free timer, and
 * gotDot and gotDebuff start per-kind timers whose ticks call gotDamage. gotDamage and
 * gotTrapDamage subtract health and, at zero, grant rewards, clean up bosses and notify the
 * scenario before a fade coroutine destroys or deactivates the object. Most timers are
 * string-named Invoke calls, so IsInvoking on those names also serves as a state flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyData : MonoBehaviour
{
    /// <summary>
    /// Start tints every sprite under this object for elite (trait 6) shielders, so the shield
    /// matches the body colour.
    /// </summary>
    public GameObject shieldSum;

    public ObjectSound objSound;
    public AudioClip spotSound;
    public AudioClip deadSound;

    /// <summary>
    /// Awake also handles 13 (boss6 special) and 14 (boss5 light). The checks below group these
    /// codes as under 6 or up to 6 (regular enemies and tombstone), 7 to 11 or 7 to 12 (bosses) and
    /// above 12 (boss helpers).
    /// </summary>
    public int enemyType;//1: shielder, 2: spearman, 3: rat, 4: archer, 5: bomber, 6: tombstone, 7: boss1, 8: boss2, 9: boss3, 10: boss4, 11: boss5, 12: boss6
    public bool isBuffed;
    public GameObject buffSum;
    /// <summary>
    /// Granted through ScenarioData.GainExp on death, but only for enemies that were not summoned.
    /// </summary>
    public float enemyExp;

    /// <summary>
    /// The max values are scaled base stats. Start copies them into currentHealth, currentSpd and
    /// atkDmg, and Free, CancelBuff and FadeBoss2Buff reset the current values back to them.
    /// </summary>
    public float maxHealth;
    public float currentHealth;
    public float eyeSight;
    public float maxSpd;
    public float atkRange;
    public float currentSpd;
    public float atkDmg;

    private CharaController character;
    /// <summary>
    /// Set once death or SelfDestroy has begun. It stops further damage and a second fade, and only
    /// OnEnable clears it, for type 14.
    /// </summary>
    private bool isSelfDestroy;
    public bool isEnraged;
    public GameObject enrageEffect;

    /// <summary>
    /// Base for atkDmg. Traits, Enrage and map scaling change this value, while temporary buffs
    /// change only atkDmg.
    /// </summary>
    public float maxDmg;

    public GameObject debuffMOJ;
    public ParticleSystem debuffDOT;
    /// <summary>
    /// The tick counters remaining per damage kind are reset to 10 by each gotDot and lowered once
    /// per tick. dot_arrowStack, from 1 to 3, multiplies each arrow tick.
    /// </summary>
    private float dotCount_punch;
    private float dotCount_aoe;
    public float dotCount_arrow;
    private int dot_arrowStack;

    /// <summary>
    /// isSpoted records whether the player has detected this enemy. isShow records whether the
    /// sprite is currently faded in, so Lighting and Darken each act only once per change.
    /// </summary>
    public bool isSpoted;
    private bool isShow;

    public GameObject explosiveEffect;
    public GameObject buffEffect;
    public ParticleSystem damagedEffect;

    public SpriteRenderer spriteRenderer;
    public SpriteRenderer shadow;

    public GameObject eyesightObj;

    public GameObject hudCanvas;
    public Image healthbarBG;
    public Image healthbarFill;

    public int specialTrait;

    /// <summary>
    /// True for 0.5 s after touching anything other than the player (1 s for boss6), with stuckObj
    /// holding the position of what was hit.
    /// </summary>
    public bool isStucked;
    public Vector3 stuckObj;

    public Text buffNotice;
    /// <summary>
    /// Elite level from 0 to 5, raised by LevelUp every 100 s.
    /// </summary>
    private int level;

    /// <summary>
    /// For summoned units this object must carry a Boss5Controller. OnTriggerEnter and the death
    /// path both call into it.
    /// </summary>
    public GameObject sacrificeTarger;
    public bool isSummoned;
    private GameSetting setting;
    private ScenarioDirector sce_director;
    private ScenarioData sce_data;
    private CharacterData chara_data;
    /// <summary>
    /// Latches so that a summoned shielder or spearman starts its sacrifice only once.
    /// </summary>
    private bool isSacrificing;
    private bool showdamagenumber = true;
    public int debuffType;//1: punch; 2:aoe; 3:arrow

    //essentials
    public GameObject essential;

    /// <summary>
    /// While a shielder blocks, gotDamage subtracts 1% of maxHealth from each hit and gotTrapDamage
    /// subtracts 2%.
    /// </summary>
    public bool isBlock;

    /// <summary>
    /// For types 7 to 11, Fading waits until this is true before destroying the object.
    /// </summary>
    public bool readtodestroy;

    void Awake()
    {
        // Base stats per type, before any map, progress or challenge scaling. Bosses and helpers
        // (7 to 14) start already shown and spotted, so they are never hidden.
        switch (enemyType)
        {
            case 1://shielder
                {
                    maxHealth = 1250;
                    eyeSight = 3;
                    maxSpd = 1.0f;
                    atkRange = 0.8f;
                    maxDmg = 40;
                    enemyExp = 10;
                    break;
                }
            case 2://spearman
                {
                    maxHealth = 1100;
                    eyeSight = 5;
                    maxSpd = 0.8f;
                    atkRange = 4;
                    maxDmg = 50;
                    enemyExp = 10;
                    break;
                }
            case 3://rat
                {
                    maxHealth = 900;
                    eyeSight = 4;
                    maxSpd = 1.5f;
                    atkRange = 0;
                    maxDmg = 35;
                    enemyExp = 15;
                    break;
                }
            case 4://archer
                {
                    maxHealth = 1100;
                    eyeSight = 4;
                    maxSpd = 0.9f;
                    atkRange = 3;
                    maxDmg = 25;
                    enemyExp = 10;
                    break;
                }
            case 5://bomber
                {
                    maxHealth = 1650;
                    eyeSight = 3;
                    maxSpd = 1.2f;
                    atkRange = 1.0f;
                    maxDmg = 100;
                    enemyExp = 20;
                    break;
                }
            case 6://tombstone
                {
                    maxHealth = 3000;
                    eyeSight = 5;
                    maxSpd = 0;
                    atkRange = 5;
                    maxDmg = 25;
                    enemyExp = 10;
                    break;
                }
            case 7://boss1
                {
                    maxHealth = 40000;
                    eyeSight = 10;
                    maxSpd = 1.2f;
                    atkRange = 1.5f;
                    maxDmg = 90;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 8://boss2
                {
                    maxHealth = 35000;
                    eyeSight = 10;
                    maxSpd = 1.0f;
                    atkRange = 2f;
                    maxDmg = 70;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 9://boss3
                {
                    maxHealth = 45000;
                    eyeSight = 10;
                    maxSpd = 1.0f;
                    atkRange = 1;
                    maxDmg = 60;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 10://boss4
                {
                    maxHealth = 40000;
                    eyeSight = 10;
                    maxSpd = 1.2f;
                    atkRange = 1;
                    maxDmg = 60;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 11://boss5
                {
                    maxHealth = 40000;
                    eyeSight = 10;
                    maxSpd = 1;
                    atkRange = 1;
                    maxDmg = 70;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 12://boss6
                {
                    maxHealth = 75000;
                    eyeSight = 10;
                    maxSpd = 1.0f;
                    atkRange = 1;
                    maxDmg = 70;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 13://boss6 special
                {
                    maxHealth = 3000;
                    eyeSight = 0;
                    maxSpd = 1.2f;
                    atkRange = 0;
                    maxDmg = 0;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
            case 14://boss5 light
                {
                    maxHealth = 3000f;
                    eyeSight = 5f;
                    maxSpd = 0f;
                    atkRange = 0f;
                    maxDmg = 40f;
                    enemyExp = 0;
                    isShow = true;
                    isSpoted = true;
                    break;
                }
        }

        // Both lookups go by object name, so a scene without objects named Character and
        // ScenarioDirector throws here.
        character = GameObject.Find("Character").GetComponent<CharaController>();
        sce_director = GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>();

        // All scaling depends on DataHolder. Without it, currentHealth is not set here, but Start
        // sets it from maxHealth in any case.
        if (GameObject.Find("DataHolder"))
        {
            setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();
            sce_data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
            chara_data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            if (!sce_data.isChallenge)
            {
                // On map 2 outside the last scene, a shielder goes from 1250 health and 40 damage
                // to 625 and 28.
                if (GameObject.Find("DataHolder").GetComponent<MapList>().GetCurrentRoom().MapID == 2 && !sce_director.is_in_last_scene)
                {
                    maxHealth = maxHealth * 0.5f;
                    maxDmg = maxDmg * 0.7f;
                }
                int completed = GameObject.Find("DataHolder").GetComponent<MapList>().GetCompletedMap();

                // Non-summoned regular enemies and tombstones gain 4% health and 3% damage per
                // completed map. After 5 maps, 625 becomes 750 and 28 becomes 32.2.
                if (enemyType < 7 && !isSummoned)
                {
                    maxHealth = maxHealth * (1 + completed * 0.04f);
                    maxDmg = maxDmg * (1 + completed * 0.03f);
                }
                else if (enemyType >= 7 && enemyType <= 11)
                {
                    // Only bosses 7 to 11 scale with bosses killed, by 10% each. With 2 kills,
                    // 40000 health becomes 48000. Boss6 (12) and the helpers 13 and 14 are not
                    // scaled.
                    int bosskilled = GameObject.Find("DataHolder").GetComponent<MapList>().GetBossKilled();
                    maxHealth = maxHealth * (1 + bosskilled * 0.1f);
                    maxDmg = maxDmg * (1 + bosskilled * 0.1f);
                }
            }
            else if (sce_data.isChallenge)
            {
                // Challenge mode replaces progress scaling: a shielder gets 1250 × 3.4 = 4250
                // health and 40 × 2.8 = 112 damage, and is visible from the start.
                isShow = true;
                isSpoted = true;
                eyeSight = 20;
                maxHealth = maxHealth * 3.4f;
                maxDmg = maxDmg * 2.8f;
            }
            currentHealth = maxHealth;
        }
        // In the last scene every enemy is visible and aware from the start, with a sight of 20.
        if (sce_director.is_in_last_scene)
        {
            isShow = true;
            eyeSight = 20;
            isSpoted = true;
        }
        // Only types 1 to 5 use the sight trigger object. Its scale equals eyeSight, and Start and
        // Enrage rescale it later.
        if (enemyType <= 5)
        {
            eyesightObj.transform.localScale = new Vector3(eyeSight, eyeSight, 1);
        }
    }

    /// <summary>
    /// The buff multiplies the base damage rather than the current one, so boss2 with 70 maxDmg
    /// attacks for 105 until FadeBoss2Buff restores 70.
    /// </summary>
    public void GainBoss2Buff()
    {
        this.GetComponent<Boss2Controller>().buffEffect.Play();
        atkDmg = maxDmg * 1.5f;
    }

    public void FadeBoss2Buff()
    {
        atkDmg = maxDmg;
    }

    /// <summary>
    /// Bosses 7 to 12 are left untouched. Only regular enemies, the tombstone and the helpers 13
    /// and 14 toggle their bar here.
    /// </summary>
    public void ShowHealthBar(bool set)
    {
        if ((enemyType <= 6 || enemyType > 12) && set == true)
            healthbarBG.gameObject.SetActive(true);
        else if ((enemyType <= 6 || enemyType > 12) && set == false)
            healthbarBG.gameObject.SetActive(false);
    }

    public void ShowDamageNumber(bool set)
    {
        showdamagenumber = set;
    }

    /// <summary>
    /// Ticks once per second for summoned units, each time removing 1/60 of maxHealth. The drain
    /// alone never kills: it stops once the next tick would reach zero. With 1100 health, each tick
    /// takes about 18.3, and half health arrives after 30 ticks.
    /// </summary>
    private void SummonedSelfDamage()
    {
        if(currentHealth - (maxHealth/60) > 0)
        {
            currentHealth -= maxHealth / 60;
            SetHealthBar();
            // At half health a summoned shielder or spearman starts its sacrifice. It slows to
            // 0.5, and its collider becomes a trigger, so contact with sacrificeTarger reaches
            // OnTriggerEnter instead of blocking.
            if ((enemyType == 1 && !isSacrificing) && currentHealth <= (maxHealth * 0.5f))
            {
                this.objSound.PlaySound(spotSound);
                isSacrificing = true;
                this.maxSpd = 0.5f;
                currentSpd = maxSpd;
                GetComponent<Collider>().isTrigger = true;
                GetComponentInChildren<Enemy1Controller>().DoSacrifice();
            }
            else if ((enemyType == 2 && !isSacrificing) && currentHealth <= (maxHealth * 0.5f))
            {
                this.objSound.PlaySound(spotSound);
                isSacrificing = true;
                this.maxSpd = 0.5f;
                currentSpd = maxSpd;
                GetComponent<Collider>().isTrigger = true;
                GetComponentInChildren<Enemy2Controller>().DoSacrifice();
            }
        }
        else
        {
            // Stops the drain so the unit stays alive at a small remaining health until it is hit
            // or sacrifices itself.
            CancelInvoke("SummonedSelfDamage");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Summoned units are always visible, start draining and always get trait 5. They therefore
        // explode on death, and the 20 sight scale overrides whatever Awake set.
        if (isSummoned)
        {
            isShow = true;
            isSpoted = true;
            InvokeRepeating("SummonedSelfDamage", 1, 1);
            eyesightObj.transform.localScale = new Vector3(20, 20, 1);
            specialTrait = 5;
        }
        // Traits apply only to types 1 to 5. Because they run before the copies at 417, the +30%
        // damage and +50% health are already in atkDmg and currentHealth when the enemy spawns.
        if (enemyType < 6)
        {
            switch (specialTrait)
            {
                case 1://+30% damage
                    {
                        maxDmg *= (1 + 0.3f);
                        shadow.color = new Color(1, 0, 0, 1);
                        break;
                    }
                case 2://reflect dmg on dealt
                    {
                        shadow.color = new Color(1, 1, 0, 1);
                        break;
                    }
                case 3://+50% health
                    {
                        maxHealth *= (1 + 0.5f);
                        shadow.color = new Color(0, 1, 0, 1);
                        break;
                    }
                case 4://+25% sight //+50% speed
                    {
                        shadow.color = new Color(0, 0.3f, 1, 1);
                        eyeSight *= (1 + 0.25f);
                        maxSpd *= (1 + 0.5f);
                        break;
                    }
                case 5://on die explode
                    {
                        shadow.color = new Color(1, 0, 1, 1);
                        break;
                    }
                case 6://elite: levels up over time
                    {
                        spriteRenderer.color = new Color(1, 0.4444444f, 0.4444444f, 1f);
                        // The first level-up comes after 100 s and then every 100 s, until LevelUp
                        // cancels itself at level 5.
                        InvokeRepeating("LevelUp", 100, 100);
                        maxHealth *= 1.5f;
                        enemyExp *= 1.5f;
                        buffNotice.gameObject.SetActive(true);
                        // level is still 0 here, so the notice first reads "+0".
                        buffNotice.text = "+" + level;

                        if(enemyType == 1)
                        {
                            Color newcolor = new Color(1, 0.4444444f, 0.4444444f, 0.627451f);
                            SpriteRenderer[] sprs_ = shieldSum.GetComponentsInChildren<SpriteRenderer>();
                            foreach (SpriteRenderer spr_ in sprs_)
                            {
                                spr_.color = newcolor;
                            }
                        }
                        break;
                    }
            }
        }
        // Current values start equal to the fully scaled max values. SetHealthBar then shows a
        // full bar.
        this.atkDmg = this.maxDmg;
        this.currentHealth = this.maxHealth;
        currentSpd = maxSpd;
        SetHealthBar();
        // When the static enlighted flag is set, regular enemies outside the last scene and
        // challenge mode spawn enraged. Enrage also costs them half their health.
        if (ScenarioDirector.enlighted && enemyType < 6 && !sce_director.is_in_last_scene && !sce_director.isChallenge)
        {
            isSpoted = true;
            isShow = true;
            Enrage();
        }
        // Enemies not yet spotted start with fully transparent sprite and shadow. Lighting later
        // fades them in.
        if (!isSpoted)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
            shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0);
            buffSum.SetActive(false);
        }
        // Relies on the static mapCompleted flag: once the map is done, newly started enemies
        // remove themselves, except in the last scene.
        if (ScenarioDirector.mapCompleted && !sce_director.is_in_last_scene)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Runs on every activation, after Awake and before the first Start. This is why type 14, which
    /// PureFading deactivates instead of destroying, gets isSelfDestroy cleared and can be damaged
    /// again.
    /// </summary>
    void OnEnable()
    {
        if(enemyType == 14)
        {
            isSelfDestroy = false;
        }
        if (GameObject.Find("DataHolder"))
        {
            // The setting applies to the same types that ShowHealthBar controls. Boss bars are
            // unaffected.
            if ((enemyType <= 6 || enemyType > 12))
            {
                if (setting.showHealthBar == false)
                    this.healthbarBG.gameObject.SetActive(false);
                else
                    this.healthbarBG.gameObject.SetActive(true);
            }
            this.showdamagenumber = setting.showDamageNumber; 
        }
    }

    /// <summary>
    /// Touching the player is ignored. Any other contact sets the stuck flag once and records that
    /// object's position, and CollidedOnce clears the flag after 0.5 s (1 s for boss6) before
    /// another contact can set it again.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag != "Player" && !isStucked)
        {
            isStucked = true;
            if (enemyType == 12)
            {
                Invoke("CollidedOnce", 1f);
            }
            else
            {
                Invoke("CollidedOnce", 0.5f);
            }
            stuckObj = col.transform.position;
        }
      
    }

    /// <summary>
    /// A summoned unit reaching its boss5 target stops draining, hands its position to the boss's
    /// GainBuff, then takes one point more than its remaining health. gotDamage then runs the
    /// normal death path, which for summoned units calls CompanionDie.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if(isSummoned && col.gameObject == sacrificeTarger)
        {
            if (!isSelfDestroy)
            {
                CancelInvoke("SummonedSelfDamage");
                sacrificeTarger.GetComponent<Boss5Controller>().GainBuff(this.transform.position);
                gotDamage(currentHealth + 1f);
            }
        }
    }

    void CollidedOnce()
    {
        isStucked = false;
    }

    /// <summary>
    /// Only one Free is ever pending. Any earlier one is cancelled, so the latest duration wins,
    /// even if it is shorter than what remained.
    /// </summary>
    public void Root(float t)
    {
        currentSpd = 0;
        if (IsInvoking("Free"))
        {
            CancelInvoke("Free");
            Invoke("Free", t);
        }
        else
        {
            Invoke("Free", t);
        }
    }

    /// <summary>
    /// Applies only when the slowed speed is at or below the current one. With maxSpd 1, Slow(0.6,
    /// 2) sets 0.6 and restores after 2 s. While rooted at 0, the check 0 &gt;= 0.6 fails, so the
    /// slow is ignored and the root's timer is kept.
    /// </summary>
    public void Slow(float ratio, float t)
    {
        if(currentSpd >= maxSpd * ratio)
        {
            currentSpd = maxSpd * ratio;
            if (IsInvoking("Free"))
            {
                CancelInvoke("Free");
                Invoke("Free", t);
            }
            else
            {
                Invoke("Free", t);
            }
        }
    }

    void Free()
    {
        currentSpd = maxSpd;
    }

    public bool IsSelfDestruction()
    {
        return this.isSelfDestroy;
    }

    /// <summary>
    /// At each level, the scale becomes 1 + 0.05 × level and atkDmg becomes maxDmg × (1 + 0.2 ×
    /// level). At level 5 the enemy is 1.25 times its size with double damage, and its atkRange has
    /// compounded by 1.05 five times, to about 1.28.
    /// </summary>
    void LevelUp()
    {
        if (level < 5)
        {
            this.level++;
            float scale = 1 + level * 0.05f;
            this.gameObject.transform.localScale = new Vector3(scale, scale, scale);
            atkRange *= 1.05f; 
            atkDmg = maxDmg * (1 + level * 0.2f);

            this.buffNotice.text = "+" + level;
            this.buffNotice.GetComponent<Animator>().Play("PopText");
            if (level == 5)
                CancelInvoke("LevelUp");
        }
    }

    /// <summary>
    /// Fades the enemy out through the same coroutine as death, but without experience, drops or
    /// scenario callbacks.
    /// </summary>
    public void SelfDestroy()
    {
        if (!isSelfDestroy)
        {
            isSelfDestroy = true;
            StartCoroutine("Fading");
        }
    }

    /// <summary>
    /// The first block runs once, for any type, and fades the enemy in unless a visibility poll is
    /// already running. The stat block below is entered on every call for types 1 to 5.
    /// </summary>
    public void Enrage()
    {
        if (!isEnraged)
        {
            isEnraged = true;
            isSpoted = true;
            if (!IsInvoking("RevealDetection"))
            {
                StartCoroutine("Lighting");
            }
        }
        if(enemyType < 6)
        {
            this.isEnraged = true;
            if (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentCreed[6] > 0)
            {
                // The creed level reduces the enrage bonus. With currentCreed[6] = 2 the factor is
                // 0.3, so damage gains 15%, speed 6% and sight 9%. With no creed the full 50%, 20%
                // and 30% apply.
                maxDmg *= (1 + 0.5f * (chara_data.currentCreed[6] * 0.1f + 0.1f));
                maxSpd *= (1 + 0.2f * (chara_data.currentCreed[6] * 0.1f + 0.1f));
                eyeSight *= (1 + 0.3f * (chara_data.currentCreed[6] * 0.1f + 0.1f));
            }
            else
            {
                maxDmg *= 1.5f;
                maxSpd *= 1.2f;
                eyeSight *= 1.3f;
            }
            // Enraging costs half of maxHealth as trap damage. That damage can kill an enemy
            // already below half, and then runs the trap death path.
            gotTrapDamage(this.maxHealth * 0.5f);
            this.eyesightObj.transform.localScale = new Vector3(eyeSight, eyeSight, 1);
            currentSpd = maxSpd;
            atkDmg = maxDmg;
            enrageEffect.SetActive(true);
        }
    }

    /// <summary>
    /// The bar is 50 units wide at full health. 600 of 1200 health gives a width of 25, and the
    /// height is kept.
    /// </summary>
    public void SetHealthBar()
    {
        this.healthbarFill.rectTransform.sizeDelta = new Vector2(50 * ( currentHealth / maxHealth ), healthbarFill.rectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Starts the half-second visibility poll only on the change from unspotted to spotted. A
    /// running poll is never started twice.
    /// </summary>
    public void GotPeak()
    {
        if (!isSpoted)
        {
            isSpoted = true;
            if (!IsInvoking("RevealDetection"))
                InvokeRepeating("RevealDetection", 0, 0.5f);
        }
    }

    /// <summary>
    /// While spotted, each tick fades the enemy in or out by line of sight. Once OutOfRange clears
    /// isSpoted, the next tick fades it out and stops the poll. An enraged enemy stops polling and
    /// stays visible.
    /// </summary>
    void RevealDetection()
    {
        // Both points are raised by 0.5, so the sight line is tested above ground level rather
        // than at the feet.
        Vector3 charaCenter = new Vector3(character.transform.position.x, character.transform.position.y + 0.5f, character.transform.position.z);
        Vector3 myCenter = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z);
        if (isSpoted)
        {
            if (isEnraged)
            {
                CancelInvoke("RevealDetection");
                StartCoroutine("Lighting");
            }
            else
            {
                // Linecast returns true when any collider lies between the points. A clear line
                // fades the enemy in, and a blocked one fades it out.
                if (!Physics.Linecast(charaCenter, myCenter))
                {
                    StartCoroutine("Lighting");
                }
                else if (Physics.Linecast(charaCenter, myCenter))
                {
                    StartCoroutine("Darken");
                }
            }
        }
        else if (!isSpoted)
        {
            CancelInvoke("RevealDetection");
            StartCoroutine("Darken");
        }
    }

    public void OutOfRange()
    {
        isSpoted = false;
    }

    /// <summary>
    /// Skips the helper type 13. The isShow guard means repeated calls from each poll tick do
    /// nothing while the enemy is already shown. The sprite fades to full opacity and the shadow to
    /// 0.6 over 0.3 s.
    /// </summary>
    IEnumerator Lighting()
    {
        if (enemyType != 13 && !isShow)
        {
            isShow = true;

            buffSum.SetActive(true);
            Color spriteStartColor = spriteRenderer.color;
            Color spriteEndColor = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);
            Color shadowStartColor = shadow.color;
            Color shadowEndolor = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0.6f);

            float startTime = Time.time;
            while (Time.time < startTime + 0.3f)
            {
                spriteRenderer.color = Color.Lerp(spriteStartColor, spriteEndColor, (Time.time - startTime) / 0.3f);
                shadow.color = Color.Lerp(shadowStartColor, shadowEndolor, (Time.time - startTime) / 0.5f);
                yield return null;
            }
            // The loop stops before the blend reaches its end, so the final colours are set
            // exactly here.
            spriteRenderer.color = spriteEndColor;
            shadow.color = shadowEndolor;
        }
    }

    /// <summary>
    /// The mirror of Lighting: it fades sprite and shadow to transparent over 0.3 s and hides
    /// buffSum. It acts only while isShow is true.
    /// </summary>
    IEnumerator Darken()
    {
        if (enemyType != 13 && isShow)
        {
            isShow = false;
            buffSum.SetActive(false);
            Color spriteStartColor = spriteRenderer.color;
            Color spriteEndColor = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
            Color shadowStartColor = shadow.color;
            Color shadowEndolor = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0);

            float startTime = Time.time;
            while (Time.time < startTime + 0.3f)
            {
                spriteRenderer.color = Color.Lerp(spriteStartColor, spriteEndColor, (Time.time - startTime) / 0.3f);
                shadow.color = Color.Lerp(shadowStartColor, shadowEndolor, (Time.time - startTime) / 0.5f);
                yield return null;
            }
            spriteRenderer.color = spriteEndColor;
            shadow.color = shadowEndolor;
        }
    }

    /// <summary>
    /// Grants 20% more atkDmg for 5 s. A second call while buffed does not stack, but restarts the
    /// 5 s timer.
    /// </summary>
    public void GetBuff()
    {
        if (!isBuffed)
        {
            isBuffed = true;
            atkDmg *= 1.2f;
            buffEffect.SetActive(true);
        }
        else if (isBuffed)
        {
            CancelInvoke("CancelBuff");
        }
        Invoke("CancelBuff", 5f);
    }

    /// <summary>
    /// Resets atkDmg outright to maxDmg rather than dividing out the 20%.
    /// </summary>
    void CancelBuff() {
        atkDmg = maxDmg;
        buffEffect.SetActive(false);
        isBuffed = false;
    }

    /// <summary>
    /// Used for type 14, which is deactivated rather than destroyed. The sprite fades over 0.5 s
    /// with shadow and buffSum hidden, then the object is switched off.
    /// </summary>
    IEnumerator PureFading()
    {
        Color currentcolor = spriteRenderer.color;
        float startTime = Time.time;
        shadow.gameObject.SetActive(false);
        buffSum.SetActive(false);
        while (Time.time < startTime + 0.5f)
        {
            spriteRenderer.color = Color.Lerp(currentcolor, new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0f), (Time.time - startTime) / 0.5f);
            yield return null;
        }
        // These lines still run after SetActive(false) because no yield follows. They restore
        // shadow, buffSum and colour, so a later reactivation shows the enemy normally.
        this.gameObject.SetActive(false);
        shadow.gameObject.SetActive(true);
        buffSum.SetActive(true);
        spriteRenderer.color = currentcolor;
    }

    /// <summary>
    /// The end of death or SelfDestroy. The collider becomes a trigger so the dying body no longer
    /// blocks movement, the sprite fades over 0.5 s, and a further 0.5 s passes before removal.
    /// </summary>
    IEnumerator Fading()
    {
        buffSum.SetActive(false);
        GetComponent<Collider>().isTrigger = true;
        if (enemyType == 6)
        {
            GetComponent<TombstoneController>().destroyedEffect.SetActive(true);
        }
        shadow.gameObject.SetActive(false);
        Color currentcolor = spriteRenderer.color;
        Color endcolor = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            spriteRenderer.color = Color.Lerp(currentcolor, endcolor, (Time.time - startTime) / 0.5f);
            if (enemyType == 6)
            {
                // The tombstone's crystal sprite fades alongside the body.
                GetComponent<TombstoneController>().cristalSpriteRenderer.color = Color.Lerp(GetComponent<TombstoneController>().cristalSpriteRenderer.color, Color.clear, (Time.time - startTime) / 0.5f);
            }
            yield return null;
        }
        spriteRenderer.color = endcolor;
        yield return new WaitForSeconds(0.5f);
        // Bosses 7 to 11 stay in the scene, invisible, until readtodestroy is set, and only then
        // are destroyed. Boss6 and all other types are destroyed at once.
        if(enemyType>6 && enemyType < 12)
        {
            while (!readtodestroy)
            {
                yield return null;
            }
            Destroy(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
        
    }

    /// <summary>
    /// Type 1 is punch, 2 is aoe and 3 is arrow, matching debuffType's codes. Each application
    /// resets that kind to 10 ticks and starts a 1 s repeating tick if none is running, so
    /// reapplying refreshes the duration instead of adding a timer.
    /// </summary>
    public void gotDot(int type)
    {
        switch (type)
        {
            case 1:
                dotCount_punch = 10f;
                if (!IsInvoking("PunchDot"))
                    InvokeRepeating("PunchDot", 1f, 1f);
                break;
            case 2:
                dotCount_aoe = 10f;
                if (!IsInvoking("AOEDot"))
                    InvokeRepeating("AOEDot", 1f, 1f);
                break;
            case 3:
                dotCount_arrow = 10f;
                // Arrow stacks grow by one per application, up to 3, and reset only when the arrow
                // ticks run out.
                if (dot_arrowStack < 3)
                    dot_arrowStack++;
                if (!IsInvoking("ArrowDot"))
                    InvokeRepeating("ArrowDot", 1f, 1f);
                break;
        }
    }
    /// <summary>
    /// A hit lands for three times its damage while arrow ticks are active on this enemy.
    /// </summary>
    public void ThunderDamage(float damage)
    {
        if (IsInvoking("ArrowDot"))
        {
            gotDamage(damage * 3);
        }
        else
        {
            gotDamage(damage);
        }
    }

    /// <summary>
    /// Cashes in the remaining punch and aoe ticks at once and stops them. With 6 punch ticks left
    /// at 20 each, it deals 120 in one hit. Arrow ticks are not consumed. The result is true if
    /// either kind was active.
    /// </summary>
    public bool SoulHarvest()
    {
        bool isHarvest = false;
        if (IsInvoking("PunchDot"))
        {
            CancelInvoke("PunchDot");
            float avg = character.GetAvargeDamage(1) * (0.1f + character.GetComponent<LufaSkillManager>().punchDOTLevel * 0.03f);
            if(debuffType == 1)
            {
                avg *= (1 + character.skill1Bonus);
            }
            gotDamage(dotCount_punch * avg);
            dotCount_punch = 0;
            isHarvest = true;
        }
        if (IsInvoking("AOEDot"))
        {
            CancelInvoke("AOEDot");
            float avg = character.GetAvargeDamage(2) * (0.1f + character.GetComponent<LufaSkillManager>().aoeDOTLevel * 0.03f);
            gotDamage(dotCount_aoe * avg);
            dotCount_aoe = 0;
            isHarvest = true;
        }
        return isHarvest;
    }

    void ArrowDot()
    {
        if(dotCount_arrow == 0)
        {
            this.dot_arrowStack = 0;
            CancelInvoke("ArrowDot");
            debuffDOT.Stop();
        }
        else
        {
            // Each arrow tick is GetAvargeDamage(1) × (0.1 + 0.02 × dotArrowLevel) × stacks. With
            // 100 average, level 2 and 3 stacks, that is 100 × 0.14 × 3 = 42.
            float avg1 = character.GetAvargeDamage(1) * (0.1f + character.GetComponent<HerlSkillManager>().dotArrowLevel * 0.02f) * dot_arrowStack;
            gotDamage(avg1);
            debuffDOT.Play();
        }
        // A count of 10 gives ten damage ticks (10 down to 1). The eleventh tick finds 0 and stops
        // the timer.
        dotCount_arrow--;
    }

    void AOEDot()
    {
        if (dotCount_aoe == 0)
        {
            CancelInvoke("AOEDot");
            // Punch and aoe share the debuffDOT particle, so it stops only when the other kind has
            // also run out.
            if (dotCount_punch <= 0)
            {
                debuffDOT.Stop();
            }
        }
        else
        {
            // Each aoe tick is GetAvargeDamage(2) × (0.1 + 0.03 × aoeDOTLevel). It is raised by
            // skill2Bonus while debuff 2 is active, as punch ticks are by skill1Bonus under debuff
            // 1.
            float avg = character.GetAvargeDamage(2) * (0.1f + character.GetComponent<LufaSkillManager>().aoeDOTLevel * 0.03f);
            if (debuffType == 2)
            {
                avg *= (1 + character.skill2Bonus);
            }
            gotDamage(avg);
            debuffDOT.Play();
        }
        dotCount_aoe--;
    }

    void PunchDot()
    {
        if (dotCount_punch == 0)
        {
            CancelInvoke("PunchDot");
            if (dotCount_aoe <= 0)
            {
                debuffDOT.Stop();
            }
        }
        else
        {
            float avg = character.GetAvargeDamage(1) * (0.1f + character.GetComponent<LufaSkillManager>().punchDOTLevel * 0.03f);
            if(debuffType == 1)
            {
                avg *= (1 + character.skill1Bonus);
            }
            gotDamage(avg);
            debuffDOT.Play();
        }
        dotCount_punch--;
    }

    /// <summary>
    /// Only one debuff kind is active at a time. A different type is ignored until the current one
    /// expires, and the same type restarts its timer. Debuff 3 makes this enemy take 25% more
    /// damage in gotDamage and gotTrapDamage.
    /// </summary>
    public void gotDebuff(int type, float time)
    {
        if(debuffType == 0)
        {
            debuffType = type;
            // debuffMOJ's children are indexed by type minus 1, so types must be 1 to 3 and the
            // object needs at least that many children.
            debuffMOJ.transform.GetChild(debuffType - 1).gameObject.SetActive(true);
            debuffMOJ.SetActive(true);
            Invoke("CancelMOJ", time);
        }
        else
        {
            if(type == debuffType)
            {
                CancelInvoke("CancelMOJ");
                Invoke("CancelMOJ", time);
            }
        }
    }

    /// <summary>
    /// Hides the icon for the active type before clearing debuffType, because the child index
    /// depends on it.
    /// </summary>
    void CancelMOJ()
    {
        debuffMOJ.transform.GetChild(debuffType - 1).gameObject.SetActive(false);
        debuffMOJ.SetActive(false);
        debuffType = 0;
    }

    /// <summary>
    /// Trap damage skips critical hits, boss modifiers, thorns and death rewards. On death, only
    /// the tombstone callback and the trait 5 explosion fire.
    /// </summary>
    public void gotTrapDamage(float dmg)
    {
        if (!isSelfDestroy)
        {
            if (debuffType == 3)
                dmg *= 1.25f;
            // A blocking shielder with 1250 max health loses 2% of that, 25, from each trap hit:
            // 100 becomes 75, or 125 − 25 = 100 under debuff 3. Nothing here stops the result
            // going below zero.
            if(enemyType == 1 && isBlock)
            {
                dmg -= (maxHealth * 0.02f);
            }
            damagedEffect.Play();
            currentHealth -= dmg;
            if (showdamagenumber && isShow)
                FloatingNumberManager.instance.PopNumber(Mathf.Floor(dmg).ToString(), transform.position, false, false, false);
            SetHealthBar();
            if (currentHealth <= 0)
            {
                isSelfDestroy = true;
                if (enemyType == 6)
                {
                    sce_director.DestoryTomb();
                }
                if (specialTrait == 5)
                {
                    explosiveEffect.GetComponent<ADExplosive>().damage = atkDmg * 2.5f;
                    Instantiate(explosiveEffect, transform.position, Quaternion.Euler(0f, 0f, 0f));
                }
                healthbarBG.gameObject.SetActive(false);
                // Zeroing sight and damage stops a dying enemy from detecting or hurting the
                // player while it fades.
                eyeSight = 0;
                atkDmg = 0;
                StartCoroutine("Fading");
            }
        }
    }

    /// <summary>
    /// Ignores non-positive damage, enemies already dying and hits made after the player's death.
    /// Modifiers apply in order: critical hit, then debuff 3, then the type-specific rules.
    /// </summary>
    public void gotDamage(float dmg)
    {
        if (dmg > 0)
        {
            if (!isSelfDestroy && !character.isDead)
            { 
                bool isCrit = false;
                float realdmg = dmg;
                if (character.GetComponent<SealManagment>().criticalEnable)
                {
                    // Random.Range over ints returns 0 to 99, so 16 of the 100 values give a
                    // critical hit for double damage.
                    int rand = Random.Range(0, 100);
                    if (rand <= 15)
                    {
                        this.objSound.PlaySound(deadSound);
                        realdmg *= 2f;
                        isCrit = true;
                    }
                }
                // Traced example: a 200 hit that crits becomes 400, debuff 3 raises it to 500, and
                // a blocking shielder with 1250 max health then takes 500 − 12.5 = 487.5.
                if (debuffType == 3)
                {
                    realdmg *= 1.25f;
                }
                if(enemyType == 1)
                {
                    if (isBlock)
                    {
                        realdmg -= (maxHealth * 0.01f);
                        if(realdmg <= 0)
                        {
                            realdmg = 0;
                        }
                    }
                }
                else if(enemyType == 9)
                {
                    // Boss3 takes 25% more damage and counts the hit when unshielded, and 25% less
                    // when shielded.
                    if (!GetComponent<Boss3Controller>().shielded)
                    {
                        realdmg *= 1.25f;
                        GetComponent<Boss3Controller>().hit_amount++;
                    }
                    else
                    {
                        realdmg *= 0.75f;
                    }
                }
                else if (enemyType == 11)
                {
                    // Boss5 takes 10% less damage per summon counted, so with summonCounter 3 a
                    // hit is reduced to 70%.
                    int summonlevel = GetComponent<Boss5Controller>().summonCounter;
                    realdmg *= (1 - (0.1f * summonlevel));
                }
                damagedEffect.Play();
                currentHealth -= realdmg;
                if (enemyType != 13)
                {
                    spriteRenderer.GetComponent<HitEffect>().Hit();
                }
                // A hit fully absorbed by blocking always shows "BLOCK!", whatever the
                // damage-number setting or visibility.
                if (realdmg == 0)
                {
                    FloatingNumberManager.instance.PopNumber("BLOCK!", transform.position, false, false, false);
                }
                else 
                if (showdamagenumber && isShow)
                {
                    // Damage between 0 and 1 is still shown as 1.
                    float displaydmg = Mathf.Floor(realdmg);
                    if(displaydmg == 0)
                    {
                        displaydmg = 1;
                    }
                    FloatingNumberManager.instance.PopNumber(displaydmg.ToString(), this.transform.position, false, isCrit, false);
                }
                objSound.HitSound();
                SetHealthBar();
                // Trait 2 enemies hurt the player back on every hit that passes the checks above,
                // even a blocked one.
                if (specialTrait == 2)
                {
                    character.gotThornDamage();
                }
                // Hits can start the same half-health sacrifice as SummonedSelfDamage. The shared
                // latch keeps it to once per unit.
                if (enemyType == 1 && isSummoned && !isSacrificing)
                {
                    if (currentHealth <= (maxHealth * 0.5f))
                    {
                        this.objSound.PlaySound(spotSound);
                        isSacrificing = true;
                        this.maxSpd = 0.5f;
                        currentSpd = maxSpd;
                        GetComponent<Collider>().isTrigger = true;
                        GetComponentInChildren<Enemy1Controller>().DoSacrifice();
                    }
                }
                else if (enemyType == 2 && isSummoned && !isSacrificing && currentHealth <= (maxHealth * 0.5f))
                {
                    this.objSound.PlaySound(spotSound);
                    isSacrificing = true;
                    this.maxSpd = 0.5f;
                    currentSpd = maxSpd;
                    GetComponent<Collider>().isTrigger = true;
                    GetComponentInChildren<Enemy2Controller>().DoSacrifice();
                }
                
                //additon for bosses special moves
                if(enemyType == 7)
                {
                    // Bosses 1, 5 and 6 react to every hit with the final damage after modifiers,
                    // before the death check.
                    GetComponent<Boss1Controller>().GainBuff(realdmg);
                }
                else if (enemyType == 11)
                {
                    GetComponent<Boss5Controller>().DoSpecialMove(realdmg);
                }
                else if (enemyType == 12)
                {
                    GetComponent<Boss6Controller>().GainBuff(realdmg);
                }
                
                // Every enemy shakes the camera and plays deadSound on death. Rewards, cleanup and
                // removal then depend on the type.
                if (currentHealth <= 0)
                { 
                    sce_director.ShakeCamera();
                    objSound.PlaySound(deadSound);
                    // Summoned units give no experience or essentials. Instead their boss5 target
                    // is told that a companion died.
                    if (!isSummoned)
                    {
                        if (GameObject.Find("DataHolder"))
                        {
                            sce_data.GainExp(enemyExp, true);
                        }
                        if (enemyType == 6)
                        {
                            sce_director.DestoryTomb();
                            if(GetComponent<TombstoneController>().tombType > 0)
                            {
                                // A tombstone with a tombType above 0 drops exactly three
                                // essentials of that type, placed at height 0.5.
                                for(int i = 0; i < 3; i++)
                                {
                                    GameObject ess = (GameObject)Instantiate(essential, transform.position, Quaternion.Euler(0f, 0f, 0f));
                                    ess.GetComponent<Essential>().essentialType = GetComponent<TombstoneController>().tombType;
                                    ess.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                                    ess.SetActive(true);
                                }
                                
                            }
                        }
                        else if(enemyType < 6)
                        {
                            // Regular enemies drop essentials matching their trait. Elites (trait
                            // 6) pick a random type from 1 to 5, and trait 0 drops nothing.
                            int ftype = 0;
                            if(specialTrait == 6)
                            {
                                ftype = Random.Range(1, 6);
                            }
                            else
                            {
                                ftype = specialTrait;
                            }
                            if (ftype > 0)
                            {
                                // Random.Range(1, 4) over ints gives 1 to 3 essentials.
                                int amount = Random.Range(1, 4);
                                for (int i = 0; i < amount; i++)
                                {
                                    GameObject ess = (GameObject)Instantiate(essential, transform.position, Quaternion.Euler(0f, 0f, 0f));
                                    ess.GetComponent<Essential>().essentialType = ftype;
                                    ess.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                                    ess.SetActive(true);
                                }
                            }
                        }
                    }
                    else if (isSummoned)
                    {
                        sacrificeTarger.GetComponent<Boss5Controller>().CompanionDie();
                    }
                    // The explosion is sized from atkDmg before the lines below zero it. The value
                    // is written to the referenced object before Instantiate, so the copy carries
                    // it.
                    if (specialTrait == 5)
                    {
                        explosiveEffect.GetComponent<ADExplosive>().damage = atkDmg * 2.5f;
                        Instantiate(explosiveEffect, transform.position, Quaternion.Euler(0f, 0f, 0f));
                    }
                    // Each boss clears its own lingering effects and summons before it fades.
                    if(enemyType == 7)
                    {
                        GetComponent<Boss1Controller>().CleanAllEffect();
                    }
                    else if(enemyType == 8)
                    {
                        GetComponent<Boss2Controller>().CleanAllLight();
                    }
                    else if(enemyType == 9)
                    {
                        GetComponent<Boss3Controller>().CleanAllGlue();
                    }
                    else if(enemyType == 10)
                    {
                        GetComponent<Boss4Controller>().CleanAllEffect();
                    }
                    else if(enemyType == 11)
                    {
                        GetComponent<Boss5Controller>().CleanAllSummons();
                    }
                    else if(enemyType == 12)
                    {
                        GetComponent<Boss6Controller>().CleanAllEffect();
                    }
                    // Helper types end differently: the justice orb runs its own SelfDestruction,
                    // and the boss5 light fades and is deactivated for reuse. Both skip the
                    // scenario callbacks below.
                    if (enemyType == 13)
                    {
                        isSelfDestroy = true;
                        GetComponent<ADBoss6JusticeOrb>().SelfDestruction();
                    }
                    else if (enemyType == 14)
                    {
                        isSelfDestroy = true;
                        StartCoroutine("PureFading");
                    }
                    else
                    {
                        // The last-scene check comes before the boss check, so in the last scene a
                        // boss death calls DieInLastRoom rather than completing the boss map. In
                        // challenge mode a tombstone respawns at its position.
                        if (GameObject.Find("DataHolder"))
                        {
                            if (sce_director.isChallenge)
                            {
                                sce_director.IncreseKillCount();
                            }
                            if (sce_director.is_in_last_scene && !isSummoned)
                            {
                                sce_director.DieInLastRoom();
                            }
                            else if (sce_director.isChallenge && enemyType == 6)
                            {
                                sce_director.Respawn(this.transform.position);
                            }
                            else if (enemyType >= 7 && enemyType < 13 && !sce_director.is_in_last_scene)
                            {
                                sce_director.DoCompleteBossMap();
                            } 
                        }
                        healthbarBG.gameObject.SetActive(false);
                        eyeSight = 0;
                        atkDmg = 0;
                        isSelfDestroy = true;
                        StartCoroutine("Fading");
                    }
                }
            }
        }
    }
}
