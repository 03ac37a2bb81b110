/*
 * Drives the first boss: each frame Update mirrors health to the boss UI and, while normalaction
 * is true, chases the character, faces it and queues melee attacks. Timed Invoke calls add a grip
 * pull and a periodic special move. The special move teleports the boss to the world origin and
 * spins a whirlwind. It then either spirals outward dropping bombs or, after GainBuff has switched
 * on phase 2, holds still with the vacuum and throws bombs around the origin. normalaction is the
 * lock between these paths: SpecialMove and Disable clear it, and Resume sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Boss1Controller: MonoBehaviour
{
    private Animator anim;
    private Slider healthBar;
    private Text healthText;
    public ParticleSystem gripeffect;
    public Boss1AtkController attackcontroller;
    public GameObject valorbomb;
    public ADVacuum vacuum;
    public GhostEffect ghostEffect;
    public ParticleSystem teleportEffect;
    public GameObject whirlwindEffect;
    public ParticleSystem buffEffect;
    public AudioClip levelupSound;
    public AudioClip teleportSound;
    public AudioClip putbombSound;
    public AudioClip gripSound;

    /// <summary>
    /// Damage taken since the start, or since phase 2 began; it drives both the phase switch and
    /// the vacuum strength.
    /// </summary>
    private float damage_amount;

    private EnemyData data;
    private GameObject character;
    /// <summary>
    /// Sprite colour captured by FadeOut so FadeIn can restore it, which means FadeIn relies on
    /// FadeOut having run first.
    /// </summary>
    private Color tempColor;
    /// <summary>
    /// Update steers the boss only while this is true; special moves and Disable clear it so Update
    /// does not override their movement.
    /// </summary>
    private bool normalaction = true;
    /// <summary>
    /// Makes Update call Disable a single time once self-destruction begins.
    /// </summary>
    private bool disable_done;
    /// <summary>
    /// Angle step factor for AngularForce. Start sets it to PI and phase 2 sets it to 0, and
    /// EndSpecialMove reads it to tell which bomb invoke to cancel.
    /// </summary>
    private float wwSpd = 1f;
    /// <summary>
    /// Spiral state for AngularForce, reset at the start of each phase 1 whirlwind.
    /// </summary>
    private float angular;
    private float radius;
    private bool activePhase2 = false;


    /// <summary>
    /// Removes every burning ground and valor bomb in the scene, then flags the EnemyData so it can
    /// be destroyed.
    /// </summary>
    public void CleanAllEffect()
    {
        foreach (ADBoss1BurningGround o in GameObject.FindObjectsOfType<ADBoss1BurningGround>())
            Destroy(o.gameObject);

        foreach (ADBoss1ValorBomb o in GameObject.FindObjectsOfType<ADBoss1ValorBomb>())
            Destroy(o.gameObject);

        data.readtodestroy = true;
    }

    public void GainBuff(float amount)
    {
        // After phase 2 starts, further damage no longer raises atkDmg; the counter, reset at the
        // change, goes on growing for the vacuum's pull.
        damage_amount += amount;
        if(activePhase2 == false)
        {
            // Attack damage scales with missing health: at full health it equals maxDmg, at half
            // health it is 1.5 times maxDmg, and it approaches twice maxDmg near zero.
            data.atkDmg = data.maxDmg * (2 - data.currentHealth / data.maxHealth);
            // Phase 2 triggers once accumulated damage reaches half of maxHealth; with maxHealth
            // 1000, that is after 500 damage spread over any number of hits.
            if(damage_amount >= (data.maxHealth * 0.5f))
            {
                activePhase2 = true;
                data.objSound.PlaySound(levelupSound);
                damage_amount = 0;
                buffEffect.Play();
            }
        }
    }

    /// <summary>
    /// Freezes the boss: the animator is turned off, steering stops, and every pending Invoke and
    /// coroutine of this component is cancelled, including the repeating special move.
    /// </summary>
    void Disable()
    {
        anim.enabled = false;
        normalaction = false;
        Stay();
        CancelInvoke();
        StopAllCoroutines();
    }

    void OnEnable()
    {
        // The first special move comes after 15 seconds, then one every 40 seconds. The grip is
        // scheduled only if none is pending, so enabling again does not stack it.
        InvokeRepeating("DoSpecialMove", 15, 40);
        if (!IsInvoking("GripMove"))
        {
            Invoke("GripMove", 10);
        }
    }

    void GripMove()
    {
        data.objSound.PlaySound(gripSound);
        gripeffect.Play();
        // Direction is taken once at the start of the grip, so the boss faces where the character
        // stood when the grip began.
        Vector3 gripdir = (character.transform.position - transform.position).normalized;
        StartCoroutine("GripForce");
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        anim.SetBool("run", false);
        attackcontroller.isgrip = true;
        Facing(gripdir);
        Attack();
    }

    /// <summary>
    /// For 0.5 seconds, each frame pushes the character along the line toward the boss with
    /// acceleration 15, recomputing that line as both move. The character is put under crowd
    /// control first.
    /// </summary>
    IEnumerator GripForce()
    {
        character.GetComponent<CharaController>().GotCrowdControl();
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            Vector3 direction = (character.transform.position - transform.position).normalized;
            character.GetComponent<Rigidbody>().AddForce(-direction * 15f, ForceMode.Acceleration);
            yield return null;
        }
    }

    /// <summary>
    /// wwSpd tells which phase the running special move used: a positive value means phase 1 bombs,
    /// zero means phase 2 throws. Movement stops at once, and the boss regains collisions and
    /// control only later, through StopWhirlWind and Resume.
    /// </summary>
    private void EndSpecialMove()
    {
        if (wwSpd > 0)
        {
            CancelInvoke("PutBomb");
        }
        else if (wwSpd == 0)
        {
            CancelInvoke("ThrowBomb");
        }
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        CancelInvoke("AngularForce");
        // The whirlwind state lasts one more second before StopWhirlWind clears it.
        Invoke("StopWhirlWind", 1.0f);
        ghostEffect.DisableGhost();
    }

    void StopWhirlWind()
    {
        // Restores solid collisions and the animator state, then waits another half second before
        // Resume hands control back to Update.
        data.GetComponent<Collider>().isTrigger = false;
        anim.SetFloat("Dir", 1);
        anim.SetBool("interruptable", true);
        anim.SetBool("special", false);
        Invoke("Resume", 0.5f);
    }

    void Resume()
    {
        normalaction = true;
        // Rescheduling here restores the 10-second grip timer that SpecialMove cancelled.
        if (!IsInvoking("GripMove"))
        {
            Invoke("GripMove", 10);
        }
    }

    /// <summary>
    /// Lerps the sprite from its current colour to fully transparent over 0.5 seconds. The final
    /// assignment snaps to clear in case the last frame stopped short of t = 1.
    /// </summary>
    IEnumerator FadeOut()
    {
        tempColor = data.spriteRenderer.color;
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {

            data.spriteRenderer.color = Color.Lerp(tempColor, Color.clear, (Time.time - startTime) / 0.5f);

            yield return null;
        }
        data.spriteRenderer.color = Color.clear;
    }

    /// <summary>
    /// Mirror of FadeOut, returning to the colour FadeOut stored.
    /// </summary>
    IEnumerator FadeIn()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {

            data.spriteRenderer.color = Color.Lerp(Color.clear, tempColor, (Time.time - startTime) / 0.5f);

            yield return null;
        }
        data.spriteRenderer.color = tempColor;
    }

    /// <summary>
    /// Timeline: stop and cancel the pending grip, wait 1 s, fade out over 0.5 s, jump to the world
    /// origin facing Dir 1, and fade in. After 1 s the boss becomes a trigger and the whirlwind
    /// starts; after 1 s more, 8 to 12 s of bombing run before EndSpecialMove.
    /// </summary>
    IEnumerator SpecialMove()
    {
        Stay();
        normalaction = false;
        if (IsInvoking("GripMove"))
        {
            CancelInvoke("GripMove");
        }
        yield return new WaitForSeconds(1);
        data.objSound.PlaySound(teleportSound);
        teleportEffect.Play();
        StartCoroutine("FadeOut");
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.position = new Vector3(0, 0, 0);
        anim.SetFloat("Dir",1);
        data.objSound.PlaySound(teleportSound);
        teleportEffect.Play();
        StartCoroutine("FadeIn");
        yield return new WaitForSeconds(1);
        // As a trigger the boss passes through the character and other colliders while the
        // whirlwind is active.
        data.GetComponent<Collider>().isTrigger = true;
        ghostEffect.ActiveGhost();
        whirlwindEffect.GetComponent<ADWhirlWind>().thisDamage = data.atkDmg;
        whirlwindEffect.SetActive(true);
        anim.SetBool("special", true);
        yield return new WaitForSeconds(1);
        // The end time is drawn once per special move; a draw of 10.3 ends the whirlwind about
        // 10.3 s after this point.
        float presisttime = Random.Range(8f, 12f);
        Invoke("EndSpecialMove", presisttime);
        if (!activePhase2)
        {
            // Phase 1: bombs come every 2 s after a random 1 to 3 s delay, and the spiral restarts
            // from radius 0.
            float starttime = Random.Range(1f, 3f);
            InvokeRepeating("PutBomb", starttime, 2);
            radius = 0;
            angular = 0;
            InvokeRepeating("AngularForce", 0, Time.fixedDeltaTime);
        }
        else if (activePhase2)
        {
            // Phase 2: wwSpd 0 marks the phase for EndSpecialMove. The boss stays at the origin
            // while the vacuum pulls and bombs are thrown every 0.5 s.
            wwSpd = 0;
            vacuum.gameObject.SetActive(true);
            InvokeRepeating("ThrowBomb", 1, 0.5f);
        }

    }

    void PutBomb()
    {
        data.objSound.PlaySound(putbombSound);
        // The bomb lands at ground level within 2 units of the boss in the horizontal plane.
        Vector2 putpos = Random.insideUnitCircle * 2;
        // The damage is written to the prefab before Instantiate so the new copy carries the
        // current atkDmg.
        valorbomb.GetComponent<ADBoss1ValorBomb>().thisDamage = data.atkDmg;
        Instantiate(valorbomb, new Vector3(transform.position.x + putpos.x, 0, transform.position.z + putpos.y), Quaternion.Euler(0f, 0f, 0f));
    }

    void ThrowBomb()
    {
        data.objSound.PlaySound(putbombSound);
        // Only x and z of a point on a radius-5 sphere are used, so bombs land within 5 units of
        // the world origin rather than around the boss.
        Vector3 putpos = Random.onUnitSphere * 5;
        valorbomb.GetComponent<ADBoss1ValorBomb>().thisDamage = data.atkDmg;
        Instantiate(valorbomb, new Vector3(putpos.x, 0, putpos.z), Quaternion.Euler(0f, 0f, 0f));
    }

    /// <summary>
    /// Turns the velocity a little each call while its length grows by 1.25 per second, so the boss
    /// circles outward in a widening spiral. With a 0.02 s step, radius climbs 0.025 per call and
    /// stops growing after about 240 calls; because the check comes before the increment, it can
    /// end one step past 6.
    /// </summary>
    void AngularForce()
    {
        angular += wwSpd * Time.fixedDeltaTime * 0.8f;
        if(radius < 6)
        {
             radius += Time.fixedDeltaTime * 1.25f;
        }

        Vector3 newVelocity = new Vector3(Mathf.Cos(angular) * radius, 0, Mathf.Sin(angular) * radius);
        GetComponent<Rigidbody>().velocity = newVelocity;
    }

    private void DoSpecialMove()
    {
        // Vacuum pull grows with damage taken: -75 with none, and -75 * 1.2 = -90 after damage
        // equal to 40% of maxHealth. In phase 2 it counts only the damage taken since the phase
        // began.
        vacuum.vacuumforce = -75 * (1 + (damage_amount/data.maxHealth)*0.5f);
        StartCoroutine("SpecialMove");
    }


    // Use this for initialization
    void Start ()
    {
        wwSpd = Mathf.PI;
        data = GetComponent<EnemyData>();
        anim = data.spriteRenderer.GetComponent<Animator>();
        // Both lookups require a BossLife object with LifeSlider and LifeText children in the
        // scene.
        healthBar = GameObject.Find("BossLife").transform.Find("LifeSlider").GetComponent<Slider>();
        healthText = GameObject.Find("BossLife").transform.Find("LifeText").GetComponent<Text>();
        healthBar.maxValue = data.maxHealth;
        healthBar.value = healthBar.maxValue;
        // character is only assigned when an object named Character exists, and Update reads it
        // every frame, so that object must be present at start.
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character");
        }
    }

    // Update is called once per frame
    void Update () {

        // Disable runs once when self-destruction starts; after that Update does nothing.
        if ((data.IsSelfDestruction()) && !disable_done)
        {
            disable_done = true;
            Disable();
        }
        else if (!data.IsSelfDestruction())
        {
            healthBar.value = data.currentHealth;
            // Current health is rounded up for display, so 12.3 shows as 13/maxHealth.
            healthText.text = Mathf.Ceil(data.currentHealth).ToString() + "/" + data.maxHealth.ToString();

            if (!character.GetComponent<CharaController>().isDead)
            {
                if (normalaction)
                {
                    float distance = (character.transform.position - transform.position).magnitude;
                    Vector3 heading = (character.transform.position - transform.position).normalized;

                    if (distance < data.eyeSight)
                    {
                        // In range and not already attacking: stop, face the character and queue
                        // an Attack half a second later unless one is already queued.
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
                            // Chasing resumes only when the animator marks the current action as
                            // interruptable. If the distance equals atkRange exactly, neither
                            // branch runs and the velocity is kept.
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
    /// Starts the attack through animator flags. Clearing interruptable blocks chasing in Update
    /// until the flag is set again, and a pending grip is moved to 5 seconds from now.
    /// </summary>
    void Attack()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        anim.SetBool("interruptable", false);
        anim.SetBool("run", false);
        anim.SetBool("atk", true);
        if (IsInvoking("GripMove"))
        {
            CancelInvoke("GripMove");
            Invoke("GripMove", 5);
        }
    }

    void Stay()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        anim.SetBool("run", false);
        anim.SetBool("atk", false);
    }

    /// <summary>
    /// Chooses Dir from the dominant horizontal axis: when |x| &gt;= |z| it is 3 for positive x and
    /// 1 for negative x, otherwise 4 for positive z and 2 for negative z. Heading (0.6, 0, 0.8)
    /// gives ratio 0.75 and so Dir 4; with z = 0 the ratio is infinite and a side direction is
    /// chosen.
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
    /// Probes one unit ahead along the current velocity from half a unit above the pivot. If
    /// something is hit, the velocity is left unchanged this frame; otherwise it becomes the new
    /// heading at currentSpd.
    /// </summary>
    void Move(Vector3 dir)
    {
        Vector3 origin = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        if (!Physics.Raycast(origin, GetComponent<Rigidbody>().velocity, 1))
        {
            anim.SetBool("atk", false);
            GetComponent<Rigidbody>().velocity = dir * data.currentSpd;
            anim.SetBool("run", true);
            Facing(dir);
        }
    }
}
