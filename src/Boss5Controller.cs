/*
 * Runs a boss that chases and strikes the hero, speeds up over time and calls in waves of helpers.
 * Update moves or attacks by distance while normalaction is set, and IncreseAtkSpeed, invoked
 * every second, shortens the attack delay atkRate and, in melee mode, raises speed until the boss
 * turns berserk. Damage passed to DoSpecialMove builds toward a wave run by the SpecialMove
 * coroutine, which leaves the boss in ranged mode. CompanionDie counts the helpers down and at
 * zero returns the boss to melee. Disable halts all of it once EnemyData reports self-destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss5Controller : MonoBehaviour
{
    /// <summary>
    /// Found under the scene's BossLife object in Start and refreshed every frame in Update.
    /// </summary>
    private Slider healthBar;
    private Text healthText;

    private Animator anim;

    public AudioClip buffedSound;
    public AudioClip summonSound;
    public AudioClip berzerkSound;

    public ParticleSystem buffEffect;
    public GameObject desummonEffect;
    public GameObject summonEffect;
    public GameObject summonedEffect;
    public GhostEffect ghostEffect;
    public GameObject enemy1;
    public GameObject enemy2;

    /// <summary>
    /// Damage counted toward the next wave; it grows only in melee mode and is reset to zero when a
    /// wave starts.
    /// </summary>
    private float damage_amount;
    private EnemyData data;

    private GameObject character;

    /// <summary>
    /// Number of GainBuff calls; each one adds 5% to attack damage.
    /// </summary>
    private int buffedCount;
    /// <summary>
    /// Waves started so far; it is incremented before SpecialMove runs, so the switch there sees 1
    /// on the first wave.
    /// </summary>
    private int summonCount;
    /// <summary>
    /// Helpers left from the current wave: set to the wave size in SpecialMove and counted down by
    /// CompanionDie.
    /// </summary>
    public int summonCounter;

    private Color tempColor;

    /// <summary>
    /// While false, Update neither moves nor attacks and the speed ramp pauses; it is cleared
    /// during a wave and by Disable.
    /// </summary>
    private bool normalaction = true;
    /// <summary>
    /// Keeps a second wave from starting while one is being summoned.
    /// </summary>
    private bool isSpecial;

    /// <summary>
    /// Seconds before a scheduled Attack fires; it starts at 1.5, drops each second in
    /// IncreseAtkSpeed and returns to 1.5 after a wave or when the last helper dies.
    /// </summary>
    private float atkRate = 1.5f;
    private Vector3[] summon_meleePos;
    private Vector3[] summon_rangePos;

    private bool isBerzerk;
    /// <summary>
    /// True from the start of a wave until the last helper dies; while set, damage stops counting
    /// toward a new wave and the ramp is slower.
    /// </summary>
    public bool isRange;
    /// <summary>
    /// Makes Update call Disable only once.
    /// </summary>
    private bool disable_done;

    /// <summary>
    /// Stops the speed ramp and the summon wave, so a wave in progress is abandoned partway; the
    /// buff effects are still removed.
    /// </summary>
    public void Disable()
    {
        CancelInvoke("IncreseAtkSpeed");
        normalaction = false;
        Stay();
        StopCoroutine("SpecialMove");
    }

    /// <summary>
    /// Deals every enemy in the scene whose enemyType is 1 or 2, not only this boss's helpers, one
    /// more damage than its current health, then sets readtodestroy on this boss.
    /// </summary>
    public void CleanAllSummons()
    {
        EnemyData[] enemies = FindObjectsOfType<EnemyData>();

        foreach (EnemyData enemy in enemies)
        {
            if(enemy.enemyType == 1 || enemy.enemyType == 2)
            {
                enemy.gotDamage(enemy.currentHealth + 1);
            }
        }

        data.readtodestroy = true;
    }

    public void GainBuff(Vector3 pos)
    {
        SoundManager.instance.PlaySingleSFX(buffedSound);

        // The effect takes the given x and z at a fixed height of 1.64 and is destroyed a second
        // later by DeleteTempEffect.
        GameObject temp = Instantiate(desummonEffect, new Vector3(pos.x, 1.64f, pos.z), Quaternion.Euler(-90f, 90f, 0f));
        temp.SetActive(true);
        StartCoroutine(DeleteTempEffect(temp));

        buffedCount++;
        buffEffect.Play();
        // Recomputed from maxDmg each time, so buffs add up rather than compound: maxDmg 100 with
        // three buffs gives 100 × 1.15 = 115.
        data.atkDmg =  data.maxDmg * (1 + .05f * buffedCount);
    }

    IEnumerator DeleteTempEffect(GameObject temp)
    {
        yield return new WaitForSeconds(1f);
        Destroy(temp);
    }
    /// <summary>
    /// Wave sequence: 1.5 s windup, markers at the spawn points, 1.5 s more, helpers spawned, then
    /// 1 s before normal action resumes; isRange stays set afterwards and only CompanionDie clears
    /// it.
    /// </summary>
    IEnumerator SpecialMove()
    {

        Stay();
        normalaction = false;


        anim.SetBool("special", true);

        yield return new WaitForSeconds(1.5f);

        SoundManager.instance.PlaySingleSFX(summonSound);

        summonEffect.SetActive(true);

        // Wave size grows with summonCount: 1 gives 2 melee and 2 ranged, 2 gives 3 and 2, 3 gives
        // 3 and 3, 4 gives 4 and 3, and 5 or more gives 4 and 4; summonCounter equals the total,
        // so CompanionDie reaches zero on the last helper.
        switch (summonCount)
        {
            case 1:
                // These points are world positions around the origin, not offsets from the boss.
                summon_meleePos = new Vector3[]
                {
                    new Vector3(3f, 0f, 3f), new Vector3(-3f, 0f, -3f)
                };

                summon_rangePos = new Vector3[]
                { 
                    new Vector3(3f, 0f, -3f), new Vector3(-3f, 0f, 3f)
                };

                summonCounter = 4;
                break;
            case 2:
                summon_meleePos = new Vector3[]
                {
                    new Vector3(3f, 0f, 3f), new Vector3(-3f, 0f, -3f),new Vector3(3f, 0f, 0f)
                };

                summon_rangePos = new Vector3[]
                {
                    new Vector3(3f, 0f, -3f), new Vector3(-3f, 0f, 3f)
                };

                summonCounter = 5;
                break;
            case 3:
                summon_meleePos = new Vector3[]
                {
                    new Vector3(3f, 0f, 3f), new Vector3(-3f, 0f, -3f),new Vector3(3f, 0f, 0f)
                };

                summon_rangePos = new Vector3[]
                {
                    new Vector3(3f, 0f, -3f), new Vector3(-3f, 0f, 3f), new Vector3(0f, 0f, -3f)
                };

                summonCounter = 6;
                break;
            case 4:
                summon_meleePos = new Vector3[]
                {
                    new Vector3(3f, 0f, 3f), new Vector3(-3f, 0f, -3f),new Vector3(3f, 0f, 0f),new Vector3(-3f, 0f, 0f)
                };

                summon_rangePos = new Vector3[]
                {
                    new Vector3(3f, 0f, -3f), new Vector3(-3f, 0f, 3f),new Vector3(0f, 0f, -3f)
                };

                summonCounter = 7;
                break;
            default:
                summon_meleePos = new Vector3[]
                {
                    new Vector3(3f, 0f, 3f), new Vector3(-3f, 0f, -3f),new Vector3(3f, 0f, 0f),new Vector3(-3f, 0f, 0f)
                };

                summon_rangePos = new Vector3[]
                {
                    new Vector3(3f, 0f, -3f), new Vector3(-3f, 0f, 3f),new Vector3(0f, 0f, -3f),new Vector3(0f, 0f, 3f)
                };


                summonCounter = 8;
                break;
        }

        // Markers go at the same points where the helpers appear after the next pause.
        foreach (Vector3 pos in summon_meleePos)
        {
            GameObject temp = Instantiate(summonedEffect, pos, Quaternion.Euler(-90f, 90f, 0f));
            temp.SetActive(true);
        }

        foreach (Vector3 pos in summon_rangePos)
        {
            GameObject temp = Instantiate(summonedEffect, pos, Quaternion.Euler(-90f, 90f, 0f));
            temp.SetActive(true);
        }

        yield return new WaitForSeconds(1.5f);

        foreach (Vector3 pos in summon_meleePos)
        {
            GameObject temp = Instantiate(enemy1, pos, Quaternion.Euler(0f, 0f, 0f));
            // Each helper's sacrificeTarger is set to this boss, and its stats scale with the
            // boss: atkDmg 200 gives melee helpers 10 + 20 = 30 damage, and maxHealth 20000 gives
            // them 1000 + 1000 = 2000 health.
            temp.GetComponent<EnemyData>().sacrificeTarger = this.gameObject;
            temp.GetComponent<EnemyData>().isSummoned = true;
            temp.GetComponent<EnemyData>().atkDmg = 10f + data.atkDmg * 0.1f;

            temp.GetComponent<EnemyData>().maxHealth = 1000 + data.maxHealth * 0.05f;
            temp.GetComponent<EnemyData>().currentHealth = temp.GetComponent<EnemyData>().maxHealth;
        }

        foreach (Vector3 pos in summon_rangePos)
        {
            // Ranged helpers scale the same way from a higher damage base and a lower health base:
            // atkDmg 200 gives 35, and maxHealth 20000 gives 1500.
            GameObject temp = Instantiate(enemy2, pos, Quaternion.Euler(0f, 0f, 0f));
            temp.GetComponent<EnemyData>().sacrificeTarger = this.gameObject;
            temp.GetComponent<EnemyData>().isSummoned = true;
            temp.GetComponent<EnemyData>().atkDmg = 15f + data.atkDmg * 0.1f;

            temp.GetComponent<EnemyData>().maxHealth = 500f + data.maxHealth * 0.05f;
            temp.GetComponent<EnemyData>().currentHealth = temp.GetComponent<EnemyData>().maxHealth;
        }
        yield return new WaitForSeconds(1f);

        summonEffect.SetActive(false);

        anim.SetBool("special", false);
        normalaction = true;
        isSpecial = false;
        // Ranged mode attacks from 5 units with a fresh 1.5 s delay, and berserk is cleared; the
        // ghost effect was already turned off in DoSpecialMove.
        data.atkRange = 5f;
        atkRate = 1.5f;
        isBerzerk = false;
    }
    /// <summary>
    /// Called by each helper as it dies; on the last one the boss returns to melee range 1 and base
    /// speed 1, out of berserk.
    /// </summary>
    public void CompanionDie()
    {
        summonCounter--;
        // The reset runs only on the call that brings the count to exactly zero.
        if (summonCounter == 0)
        {
            isRange = false;
            isBerzerk = false;
            ghostEffect.DisableGhost();
            data.atkRange = 1f;
            atkRate = 1.5f;

            // Dropping any pending Attack lets the next one be scheduled with the reset delay.
            if (IsInvoking("Attack"))
            {
                CancelInvoke("Attack");
            }

            data.maxSpd = 1f;
            data.currentSpd = data.maxSpd;
        }
    }
    /// <summary>
    /// Counts damage only in melee. Once the total since the last wave reaches 15% of maxHealth
    /// (1500 of 10000, say), it enters ranged mode, drops speed to 1, ends the ghost effect and
    /// starts a wave.
    /// </summary>
    public void DoSpecialMove(float amount)
    {
        if (!isRange) {
            damage_amount += amount;

            if (damage_amount >= data.maxHealth * 0.15f && !isSpecial)
            {
                isSpecial = true;
                atkRate = 1.5f;

                isRange = true;

                ghostEffect.DisableGhost();

                data.maxSpd = 1f;
                data.currentSpd = data.maxSpd;
                summonCount++;

                damage_amount = 0f;
                // Started by name so StopCoroutine("SpecialMove") in Disable can halt it.
                StartCoroutine("SpecialMove");
            }
        }
        
    }

    void Start()
    {
        // EnemyData must be on this same object; the Animator comes from the object holding its
        // spriteRenderer.
        data = GetComponent<EnemyData>();

        anim = data.spriteRenderer.GetComponent<Animator>();

        // Needs a BossLife object in the scene with LifeSlider and LifeText children.
        healthBar = GameObject.Find("BossLife").transform.Find("LifeSlider").GetComponent<Slider>();
        healthText = GameObject.Find("BossLife").transform.Find("LifeText").GetComponent<Text>();

        healthBar.maxValue = data.maxHealth;
        healthBar.value = healthBar.maxValue;

        //Finding character
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character");
        }

        InvokeRepeating("IncreseAtkSpeed", 1f, 1f);
    }
    /// <summary>
    /// In melee, each tick cuts atkRate by 0.1 and adds 0.1 to speed, so it takes about 15 ticks
    /// from 1.5 to zero; at range it cuts only 0.05, about 30 ticks. The first tick at or below
    /// zero turns berserk once: atkRate is clamped to 0, the sound plays, the ghost effect shows
    /// and speed is set to 3.
    /// </summary>
    private void IncreseAtkSpeed()
    {
        if (normalaction)
        {
            if (atkRate > 0)
            {
                if (isRange)
                {
                    atkRate -= 0.05f;
                }
                else
                {
                    atkRate -= 0.1f;
                    data.maxSpd += 0.1f;
                    data.currentSpd = data.maxSpd;
                }
            }
            else if (atkRate <= 0 && !isBerzerk)
            {
                atkRate = 0;
                SoundManager.instance.PlaySingleSFX(berzerkSound);
                isBerzerk = true;

                ghostEffect.ActiveGhost();

                data.maxSpd = 3f;
                data.currentSpd = data.maxSpd;


            }

        }

    }
    void Update()
    {
        // On the first frame of self-destruction Disable runs and the frame ends; later frames
        // skip all behavior.
        if (data.IsSelfDestruction() && !disable_done)
        {
            disable_done = true;
            Disable();
            return;
        }
        if (!data.IsSelfDestruction())
        {
            healthBar.value = data.currentHealth;
            // Health is rounded up for display, so 1234.2 of 5000 shows as 1235/5000.
            healthText.text = Mathf.Ceil(data.currentHealth).ToString() + "/" + data.maxHealth.ToString();

            if (!character.GetComponent<CharaController>().isDead)
            {
                if (normalaction)
                {
                    float distance = (character.transform.position - transform.position).magnitude;
                    Vector3 vecter = (character.transform.position - transform.position).normalized;
                    if (distance < data.eyeSight)
                    {
                        // In range and not already attacking: stop, face the hero and schedule one
                        // Attack after atkRate seconds; the IsInvoking check stops frames from
                        // stacking calls. At exactly atkRange neither branch runs.
                        if ((distance < data.atkRange) && !anim.GetBool("atk"))
                        {
                            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                            anim.SetBool("run", false);

                            Facing(vecter);
                            if (!IsInvoking("Attack"))
                            {
                                Invoke("Attack", atkRate);

                            }

                        }
                        else if ((distance > data.atkRange) && anim.GetBool("interruptable"))
                        {
                            // Chasing waits until the animator's interruptable flag allows leaving
                            // an attack.
                            anim.SetBool("atk", false);
                            Move(vecter);
                        }
                    }
                    else
                    {
                        // Outside eyeSight the boss stands still.
                        Stay();
                    }
                }
            }
            else
            {
                Stay();
            }
        }

    }

    void Attack()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        // With interruptable cleared, Update cannot break off this attack to chase until the flag
        // is set true again.
        anim.SetBool("interruptable", false);
        anim.SetBool("run", false);
        anim.SetBool("atk", true);
    }

    void Stay()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        anim.SetBool("run", false);
        anim.SetBool("atk", false);
    }

    /// <summary>
    /// The ratio |x/z| picks the dominant axis. At 1 or above, x wins and Dir is 3 for positive x
    /// and 1 for negative. Below 1, z wins and Dir is 4 for positive z and 2 for negative. So (0.8,
    /// 0, 0.6) gives 1.33 and Dir 3, and (-0.6, 0, 0.8) gives 0.75 and Dir 4. A zero z makes the
    /// ratio infinite, which picks a side direction.
    /// </summary>
    void Facing(Vector3 heading)
    {
        float tangent;

        tangent = Mathf.Abs(heading.x / heading.z);
        //Abs vecter
        if (tangent == 1)
        {
            if (heading.x >= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x >= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x <= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 1);
            }
            else if (heading.x <= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 1);
            }

        }
        else if (tangent.CompareTo(1) == 1)
        {
            if (heading.x >= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x >= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x <= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 1);
            }
            else if (heading.x <= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 1);
            }
        }
        else if (tangent.CompareTo(1) == -1)
        {
            if (heading.x >= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 4);
            }
            else if (heading.x >= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 2);
            }
            else if (heading.x <= 0 && heading.z <= 0)
            {
                anim.SetFloat("Dir", 2);
            }
            else if (heading.x <= 0 && heading.z >= 0)
            {
                anim.SetFloat("Dir", 4);
            }
        }
    }

    void Move(Vector3 dir)
    {
        //calculate for obstruct
        Vector3 origin = new Vector3(transform.position.x, transform.position.y + .5f, transform.position.z);
        // The ray starts half a unit up and runs 1 unit along the current velocity, not the new
        // heading; if it hits, velocity and animation stay as they were this frame.
        if (!Physics.Raycast(origin, GetComponent<Rigidbody>().velocity, 1.0f))
        {
            anim.SetBool("atk", false);
            GetComponent<Rigidbody>().velocity = dir * data.currentSpd;
            anim.SetBool("run", true);

            Facing(dir);
        }
    }

}
