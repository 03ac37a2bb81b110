/*
 * Drives the second boss with a chase, face and melee loop: Update mirrors health to the boss UI
 * and, while normalaction is true, moves toward the character and queues attacks. Two repeating
 * timers run on top. One is a special move that holds the special animation for about ten seconds
 * and ends with a forced attack; the other summons buff lights near the world origin. Disable
 * stops both timers and all coroutines once self-destruction begins. CleanAllLight releases every
 * light before flagging the boss for destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Boss2Controller : MonoBehaviour {

    private Animator anim;
    private Slider healthBar;
    private Text healthText;
    public ParticleSystem buffEffect;
    public GameObject bufflightEffect;
    public AudioClip bufflightSound;
    public AudioClip levelSound;

    private EnemyData data;
    private GameObject character;
    private Vector3 forceDir;
    private bool normalaction = true;
    private bool disable_done;

    public void Disable()
    {
        anim.enabled = false;
        normalaction = false;

        Stay();
        CancelInvoke("DoSpecialMove");
        CancelInvoke("SummonBuffLight");
        
        StopAllCoroutines();
    }

    void OnEnable()
    {
        // Both timers first fire after 10 s; special moves then repeat every 30 s and lights every
        // 20 s.
        InvokeRepeating("DoSpecialMove", 10, 30);
        InvokeRepeating("SummonBuffLight", 10, 20);
    }


    void SummonBuffLight()
    {
        if (!data.IsSelfDestruction())
        {
            // Lights land at ground level within 4 units of the world origin, with damage starting
            // at twice atkDmg.
            Vector2 lightpos = Random.insideUnitCircle * 4;
            bufflightEffect.GetComponent<Boss2BuffLight>().thisDamage = data.atkDmg * 2f;
            Instantiate(bufflightEffect, new Vector3(lightpos.x, 0, lightpos.y), Quaternion.Euler(0f, 0f, 0f));
            SoundManager.instance.PlaySingleSFX(bufflightSound);
        }
    }

    public void CleanAllLight()
    {
        // Goes through DestroyThis rather than Destroy so each light removes any buff it still
        // holds.
        foreach (Boss2BuffLight o in GameObject.FindObjectsOfType<Boss2BuffLight>())
            o.DestroyThis();
        data.readtodestroy = true;
    }

    /// <summary>
    /// Timeline: wait 0.5 s, hold the special animation for 9.5 s, then face the character and
    /// attack. Update takes over again 1.5 s later; normalaction stays false from DoSpecialMove
    /// until then.
    /// </summary>
    IEnumerator SpecialMove()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("special", true);
        yield return new WaitForSeconds(9.5f);
        anim.SetBool("special", false);
        Facing((character.transform.position - transform.position).normalized);
        Attack();
        yield return new WaitForSeconds(1.5f);
        normalaction = true;
    }

    private void DoSpecialMove()
    {
        normalaction = false;
        Stay();
        StartCoroutine("SpecialMove");
    }

    void Start () {
        data = GetComponent<EnemyData>();
        anim = data.spriteRenderer.GetComponent<Animator>();
        healthBar = GameObject.Find("BossLife").transform.Find("LifeSlider").GetComponent<Slider>();
        healthText = GameObject.Find("BossLife").transform.Find("LifeText").GetComponent<Text>();
        healthBar.maxValue = data.maxHealth;
        healthBar.value = healthBar.maxValue;
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character");
        }
    }

    void Update () {

        // Disable runs once when self-destruction starts; after that Update does nothing.
        if ((data.IsSelfDestruction()) && (!disable_done))
        {
            disable_done = true;
            Disable();
        }
        else if(!data.IsSelfDestruction())
        {
            healthBar.value = data.currentHealth;
            // Health is shown rounded up, so 12.3 reads 13/maxHealth.
            healthText.text = Mathf.Ceil(data.currentHealth).ToString() + "/" + data.maxHealth.ToString();


            if (!character.GetComponent<CharaController>().isDead)
            {
                if (normalaction)
                {
                    float distance = (character.transform.position - transform.position).magnitude;
                    Vector3 heading = (character.transform.position - transform.position).normalized;

                    if (distance < data.eyeSight)
                    {
                        // In range and not attacking: stop, face the character and queue an Attack
                        // 0.5 s later unless one is pending.
                        if (distance < data.atkRange && !anim.GetBool("atk"))
                        {
                            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                            anim.SetBool("run", false);
                            Facing(heading);
                            if (!IsInvoking("Attack"))
                            {
                                Invoke("Attack", 0.5f);
                            }
                            
                        }
                        else if (distance > data.atkRange && anim.GetBool("interruptable"))
                        {
                            // Chasing resumes only when the animator allows interruption; at a
                            // distance exactly equal to atkRange, neither branch runs.
                            anim.SetBool("atk", false);
                            Move(heading);
                        }

                    }
                    else
                    {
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

    /// <summary>
    /// Starts the attack through animator flags; clearing interruptable blocks chasing in Update
    /// until the flag is set true again.
    /// </summary>
    void Attack()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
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
    /// Picks Dir from the dominant horizontal axis: 3 or 1 when |x| &gt;= |z| (positive or negative
    /// x), otherwise 4 or 2 (positive or negative z). Heading (-0.8, 0, 0.6) has ratio 1.33 and
    /// gives Dir 1.
    /// </summary>
    void Facing(Vector3 heading)
    {

        float tanvar = Mathf.Abs((heading.x / heading.z));
        if (tanvar == 1)
        {
            if (heading.x >= 0 && heading.z >= 0) //Right and up
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x >= 0 && heading.z <= 0) //Right and down
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x <= 0 && heading.z <= 0) //Left and down
            {
                anim.SetFloat("Dir", 1);
            }
            else if (heading.x <= 0 && heading.z >= 0) //Left and up
            {
                anim.SetFloat("Dir", 1);
            }
        }
        else if (tanvar.CompareTo(1) == 1)
        {
            if (heading.x >= 0 && heading.z >= 0) //Right and up
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x >= 0 && heading.z <= 0) //Right and down
            {
                anim.SetFloat("Dir", 3);
            }
            else if (heading.x <= 0 && heading.z <= 0) //Left and down
            {
                anim.SetFloat("Dir", 1);
            }
            else if (heading.x <= 0 && heading.z >= 0) //Left and up
            {
                anim.SetFloat("Dir", 1);
            }
        }
        else if (tanvar.CompareTo(1) == -1)
        {
            if (heading.x >= 0 && heading.z >= 0) //Right and up
            {
                anim.SetFloat("Dir", 4);
            }
            else if (heading.x >= 0 && heading.z <= 0) //Right and down
            {
                anim.SetFloat("Dir", 2);
            }
            else if (heading.x <= 0 && heading.z <= 0) //Left and down
            {
                anim.SetFloat("Dir", 2);
            }
            else if (heading.x <= 0 && heading.z >= 0) //Left and up
            {
                anim.SetFloat("Dir", 4);
            }
        }
    }

    /// <summary>
    /// Sets the new velocity only if nothing lies within one unit along the current velocity,
    /// probed from half a unit above the pivot.
    /// </summary>
    void Move(Vector3 dir)
    {
        Vector3 origin = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        if (!Physics.Raycast(origin, GetComponent<Rigidbody>().velocity, 1))
        {
            GetComponent<Rigidbody>().velocity = dir * data.currentSpd;
            anim.SetBool("run", true);
            Facing(dir);
        }
    }
}
