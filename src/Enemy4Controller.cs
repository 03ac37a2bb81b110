/*
 * Drives a caster enemy that wanders between random nearby waypoints and, once the player enters
 * its trigger, checks line of sight every 0.1 s so it can chase, sidestep obstacles or charge an
 * attack. Two repeating invokes carry the behaviour: Wandering starts in Start, and SpotEnemy
 * starts in OnTriggerEnter. SpotEnemy cancels Wandering when it sees the player and restarts it
 * when sight is lost. An attack is scheduled 2 s ahead, and Attack may schedule Shifting, which
 * for 1 s sends the enemy to a fresh waypoint instead of engaging. Disable cancels all of the
 * loops once data reports self-destruction.
 */
using UnityEngine;

public class Enemy4Controller : MonoBehaviour
{
    public EnemyData data;
    Vector3 wayPoint;
    GameObject character;
    float stayTime;

    /// <summary>
    /// Sign, ±1, applied to the sidestep direction in ChangeDirection.
    /// </summary>
    int dirTrigger = 1;

    /// <summary>
    /// isAtk is true from the moment an attack is scheduled until Attack runs or the schedule is
    /// cancelled. isShift is true for the 1 s after Shifting.
    /// </summary>
    bool isAtk;
    bool isShift;

    Rigidbody rigid;
    Animator anim;

    public GameObject buffSensor;
    public ParticleSystem castBuff;
    public GameObject spellEffect;

    /// <summary>
    /// Freezes the enemy by turning the animator off, stopping coroutines and every named invoke
    /// loop, and zeroing velocity. Cancelling Wandering and SpotEnemy here also stops the loop that
    /// called it.
    /// </summary>
    void Disable()
    {
        anim.enabled = false;

        StopAllCoroutines();

        if(IsInvoking("Wandering"))
        {
            CancelInvoke("Wandering");
        }

        if(IsInvoking("SpotEnemy"))
        {
            CancelInvoke("SpotEnemy");
        }

        if(IsInvoking("Attack"))
        {
            CancelInvoke("Attack");
        }

        CancelInvoke("ActiveBuffSensor");
        CancelInvoke("Shifting");

        rigid.velocity = Vector3.zero;
    }

	// Use this for initialization
	void Awake ()
    {
        // character stays null if no object named Character exists at Awake.
        if(GameObject.Find("Character"))
        {
            character = GameObject.Find("Character");
        }
	}

    /// <summary>
    /// data must already be assigned in the inspector, because the Rigidbody and Animator are taken
    /// from data's object and its spriteRenderer, not from this object.
    /// </summary>
    void Start()
    {
        rigid = data.GetComponent<Rigidbody>();
        anim = data.spriteRenderer.GetComponent<Animator>();

        CreateWayPoint();

        InvokeRepeating("Wandering",0f,0.1f);
        // The first call comes at once, then one every 10 s.
        InvokeRepeating("ActiveBuffSensor",0,10);
    }

    /// <summary>
    /// Draws a new waypoint, marks a 1 s shift and drops any pending attack, so the enemy
    /// repositions instead of casting. If CreateWayPoint's linecast is blocked, the old waypoint
    /// stays.
    /// </summary>
    void Shifting()
    {
        CreateWayPoint();
        isShift = true;
        Invoke("EndShift",1f);

        if(IsInvoking("Attack"))
        {
            CancelInvoke("Attack");
            isAtk = false;
        }
    }

    void EndShift()
    {
        isShift = false;
    }

    /// <summary>
    /// Runs every 0.1 s. When far from the waypoint it walks toward it, or redraws the waypoint if
    /// data reports it stuck; at the waypoint it idles and counts time.
    /// </summary>
    void Wandering()
    {
        if(data.IsSelfDestruction())
        {
            Disable();
        }
        else if((transform.position - wayPoint).magnitude > 0.1f)
        {
            if(data.isStucked)
            {
                CreateWayPoint();
            }
            else
            {
                Wander();
            }
        }
        else
        {
            Stay();

            // Each tick adds 0.1, so a new waypoint is drawn after just over 3 s (about 31 ticks)
            // of idling.
            stayTime += 0.1f;

            if(stayTime > 3)
            {
                CreateWayPoint();
                stayTime = 0;
            }
        }
    }

    void SpotEnemy()
    {
        if(data.IsSelfDestruction())
        {
            Disable();
        }
        else
        {
            float dist = (character.transform.position - transform.position).magnitude;
            Vector3 heading = (character.transform.position - transform.position).normalized;

            Vector3 start = new Vector3(transform.position.x,transform.position.y + 0.5f,transform.position.z);
            Vector3 end = new Vector3(character.transform.position.x,character.transform.position.y + 0.5f,character.transform.position.z);

            // During a shift the player is ignored: the enemy heads for the shift waypoint, and
            // once within 0.1 of it does nothing until EndShift clears the flag.
            if(isShift)
            {
                if((transform.position - wayPoint).magnitude > 0.1f)
                {
                    spellEffect.SetActive(false);
                    if(data.isStucked)
                    {
                        ChangeDirection();
                    }
                    else
                    {
                        Wander();
                    }
                }
            }
            else if(!isShift)
            {
                // Engages only with a clear line between points 0.5 above the enemy and the
                // player, and only while the player is alive.
                if(!Physics.Linecast(start,end) && !character.GetComponent<CharaController>().isDead)
                {
                    // Wandering is running only on the first tick of a sighting, so the spot sound
                    // plays once per sighting rather than every tick.
                    if(IsInvoking("Wandering"))
                    {
                        CancelInvoke("Wandering");
                        SoundManager.instance.PlaySingleSFX(data.spotSound);                
                    }

                    Facing(heading);

                    // In range with nothing pending, the enemy stops, shows the charge effect and
                    // schedules Attack 2 s later. Attack clears isAtk, so a player who stays in
                    // range draws a new attack roughly every 2 s.
                    if(dist < data.atkRange && !isAtk)
                    {
                        isAtk = true;
                        if(!IsInvoking("Attack"))
                        {
                            Invoke("Attack",2f);
                            spellEffect.SetActive(true);
                            rigid.velocity = new Vector3(0,0,0);
                            anim.SetBool("run",false);
                        }
                    }
                    else if(data.isStucked && !isAtk)
                    {
                        ChangeDirection();
                    }
                    else if(dist > data.atkRange && anim.GetBool("interruptable"))
                    {
                        // Reached only while the animator's interruptable flag is true; Attack
                        // sets it false, so chasing does not cut a cast short.
                        spellEffect.SetActive(false);

                        if(IsInvoking("Attack"))
                        {
                            CancelInvoke("Attack");
                            isAtk = false;
                        }

                        Move(heading);
                        // Setting the waypoint to the current spot means a resumed Wandering finds
                        // it already reached, so the enemy idles instead of walking back to an old
                        // target.
                        wayPoint = transform.position;
                    }
                }
                else if(Physics.Linecast(start,end) && !character.GetComponent<CharaController>().isDead)
                {
                    // With sight blocked, wandering restarts while SpotEnemy keeps polling, so the
                    // chase resumes as soon as sight returns.
                    if(!IsInvoking("Wandering"))
                    {
                        InvokeRepeating("Wandering",0f,0.1f);
                    }
                }
                else if(character.GetComponent<CharaController>().isDead && !IsInvoking("Wandering"))
                {
                    // Once the player is dead, the enemy goes back to wandering.
                    InvokeRepeating("Wandering",0f,0.1f);
                }
            }

        }

                
    }

    /// <summary>
    /// Hooks for other scripts to stop either loop; each does nothing if that loop isn't running.
    /// </summary>
    public void StopWander()
    {
        if(IsInvoking("Wandering"))
        {
            CancelInvoke("Wandering");
        }
    }

    public void StopChasing()
    {
        if(IsInvoking("SpotEnemy"))
        {
            CancelInvoke("SpotEnemy");
        }    
    }

    /// <summary>
    /// SpotEnemy starts only once, even if several colliders tagged Player enter.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player" && !IsInvoking("SpotEnemy"))
        {
            InvokeRepeating("SpotEnemy",0,0.1f);
        }
    } 

    void OnTriggerExit(Collider col)
    {
        if(col.tag == "Player")
        {
            CancelInvoke("SpotEnemy");

            if(!IsInvoking("Wandering"))
            {
                InvokeRepeating("Wandering",0,0.1f);
            }
        }
    }


    /// <summary>
    /// Turns the buff sensor's collider back on if it is off; with the 10 s repeat, this bounds how
    /// long it stays disabled.
    /// </summary>
    void ActiveBuffSensor()
    {
        if(!buffSensor.GetComponent<Collider>().enabled)
        {
            buffSensor.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Sidesteps around the obstacle stored in data.stuckObj. The sign of the vertical part of
    /// heading × (obstacle − position) picks the side, and sideDir is heading × up times that sign.
    /// </summary>
    void ChangeDirection()
    {
        Vector3 heading = (character.transform.position - transform.position).normalized;

        Vector3 curCross = Vector3.Cross(heading,data.stuckObj - transform.position).normalized;

        if(curCross.y < 0)
        {
            dirTrigger = -1;
        }
        else
        {
            dirTrigger = 1;
        }

        // For example, heading (0,0,1) gives heading × up = (−1,0,0), so dirTrigger 1 steps toward
        // −x and −1 toward +x.
        Vector3 sideDir = Vector3.Cross(heading,Vector3.up) * dirTrigger;

        // If something lies within 1 unit along the current velocity, the enemy stops for this
        // tick instead of moving.
        if(Physics.Raycast(transform.position,data.GetComponent<Rigidbody>().velocity,1))
        {
            rigid.velocity = new Vector3(0,0,0);
            anim.SetBool("atk",false);
        }
        else
        {
            anim.SetBool("run",true);
            anim.SetBool("atk",false);

            rigid.velocity = heading * data.currentSpd;
            // The resulting velocity is sideDir at 70% of currentSpd.
            rigid.velocity = sideDir * data.currentSpd * 0.7f;

            Facing(sideDir);
        }
    }

    /// <summary>
    /// Runs 2 s after being scheduled: hides the charge effect, stops the enemy, and switches the
    /// animator to attack with interruptable set false.
    /// </summary>
    void Attack()
    {
        spellEffect.SetActive(false);
        rigid.velocity = new Vector3(0,0,0);

        anim.SetBool("interruptable",false);
        anim.SetBool("run",false);
        anim.SetBool("atk",true);

        isAtk = false;

        // The integer Random.Range excludes 4, so 0 comes up one time in four; Shifting then
        // follows 1 s later unless one is already pending.
        if(Random.Range(0,4) == 0 && !IsInvoking("Shifting"))
        {
            Invoke("Shifting",1);
        }
        
    }

    /// <summary>
    /// Offsets x and z by up to ±2. The candidate is kept only if a linecast at height 0.5 reaches
    /// it unobstructed; otherwise wayPoint stays as it was. y is always set to 0.
    /// </summary>
    void CreateWayPoint()
    {
        float x = Random.Range(-2f,2f);
        float z = Random.Range(-2f,2f);

        if(!Physics.Linecast(new Vector3(transform.position.x,0.5f,transform.position.z),new Vector3(transform.position.x+x,0.5f,transform.position.z+z)))
        {
            wayPoint = new Vector3(transform.position.x+x,0,transform.position.z+z);
        }
    }

    void Wander()
    {
        Vector3 dir = wayPoint - transform.position;
        float dist = dir.magnitude;
        // Callers reach this only when the waypoint is more than 0.1 away, so dist is never zero
        // here.
        Vector3 heading = dir / dist;

        Move(heading);          
    }

    void Stay()
    {
        rigid.velocity = new Vector3(0,0,0);

        anim.SetBool("run",false);
        anim.SetBool("atk",false);
    }

    /// <summary>
    /// Maps a heading to the Dir parameter by its dominant axis: 3 for +x, 1 for −x, 4 for +z, 2
    /// for −z. For example, (0.8,0,−0.6) gives a slope of 1.33 &gt; 1 with x ≥ 0, so Dir is 3. When
    /// |x| equals |z| no branch matches and Dir keeps its value; z = 0 gives an infinite slope,
    /// which counts as x-dominant.
    /// </summary>
    void Facing(Vector3 heading)
    {
        float slope = Mathf.Abs(heading.x / heading.z);

        if(heading.x >= 0 && heading.z >= 0 && slope.CompareTo(1) == 1)
        {
            anim.SetFloat("Dir",3);
        }
        else if(heading.x >= 0 && heading.z >= 0 && slope.CompareTo(1) == -1)
        {
            anim.SetFloat("Dir",4);
        }
        else if(heading.x >= 0 && heading.z <= 0 && slope.CompareTo(1) == 1)
        {
            anim.SetFloat("Dir",3);
        }
        else if(heading.x >= 0 && heading.z <= 0 && slope.CompareTo(1) == -1)
        {
            anim.SetFloat("Dir",2);
        }
        else if(heading.x <= 0 && heading.z <= 0 && slope.CompareTo(1) == 1)
        {
            anim.SetFloat("Dir",1);
        }
        else if(heading.x <= 0 && heading.z <= 0 && slope.CompareTo(1) == -1)
        {
            anim.SetFloat("Dir",2);
        }
        else if(heading.x <= 0 && heading.z >= 0 && slope.CompareTo(1) == 1)
        {
            anim.SetFloat("Dir",1);
        }
        else if(heading.x <= 0 && heading.z >= 0 && slope.CompareTo(1) == -1)
        {
            anim.SetFloat("Dir",4);
        }
    }

    /// <summary>
    /// Probes 1 unit along the current velocity from half a unit up. If the path is clear, it sets
    /// the new velocity, run animation and facing; if blocked, it leaves velocity unchanged and
    /// draws a new waypoint.
    /// </summary>
    void Move(Vector3 dir)
    {
        Vector3 start = new Vector3(transform.position.x,transform.position.y + 0.5f,transform.position.z);

        if(!Physics.Raycast(start,rigid.velocity,1))
        {
            anim.SetBool("atk",false);

            rigid.velocity = dir * data.currentSpd;
            anim.SetBool("run",true);
                
            Facing(dir);
        }
        else
        {
            CreateWayPoint();
        }
    }
}
