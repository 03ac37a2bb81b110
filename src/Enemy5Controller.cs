/*
 * Drives a melee enemy with the same wander and chase loops as Enemy4Controller, but it attacks
 * the moment the player is in range instead of after a delay. Wandering runs every 0.1 s from
 * Start. SpotEnemy runs while the player is inside the trigger, cancelling Wandering on sight and
 * restarting it when sight is lost or the player is dead. isAtk is set on attacking and cleared
 * only once the player is out of range and interruptable is true again, so each approach yields
 * one attack.
 */
using UnityEngine;

public class Enemy5Controller : MonoBehaviour
{
    public EnemyData data;
    Vector3 colliObj;
    Vector3 wayPoint;
    GameObject character;
    float stayTime;

    int dirTrigger = 1;

    bool isAtk;

    Rigidbody rigid;
    Animator anim;

    /// <summary>
    /// Also turns off this object's collider, so trigger enter and exit no longer start or stop the
    /// loops.
    /// </summary>
    void Disable()
    {
        anim.enabled = false;

        GetComponent<Collider>().enabled = false;

        if(IsInvoking("Wandering"))
        {
            CancelInvoke("Wandering");
        }

        if(IsInvoking("SpotEnemy"))
        {
            CancelInvoke("SpotEnemy");
        }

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
    /// data must be assigned in the inspector, because the Rigidbody and Animator come from data's
    /// object and its spriteRenderer.
    /// </summary>
    void Start()
    {
        rigid = data.GetComponent<Rigidbody>();
        anim = data.spriteRenderer.GetComponent<Animator>();

        CreateWayPoint();

        InvokeRepeating("Wandering",0f,0.1f);
    }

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

            // At 0.1 s per tick, a new waypoint is drawn after just over 3 s of idling.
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

            // Line of sight is tested between points 0.5 above the enemy and the player, and only
            // while the player is alive.
            if(!Physics.Linecast(start,end) && !character.GetComponent<CharaController>().isDead)
            {
                // The spot sound plays only on the tick that switches wandering off.
                if(IsInvoking("Wandering"))
                {
                    CancelInvoke("Wandering");
                    SoundManager.instance.PlaySingleSFX(data.spotSound);
                }

                // Trace: the player steps into range, isAtk becomes true and Attack runs at once.
                // On later ticks in range no branch matches, so the enemy holds still with its
                // last facing until the player leaves range.
                if(dist < data.atkRange && !isAtk)
                {
                    isAtk = true;

                    Facing(heading);
                    Attack();
                }
                else if(data.isStucked && !isAtk)
                {
                    ChangeDirection();
                }
                else if(dist > data.atkRange && anim.GetBool("interruptable"))
                {
                    // Needs interruptable, which Attack sets false, so an attack is not abandoned
                    // midway to chase.
                    isAtk = false;
                    anim.SetBool("atk",false);

                    Move(heading);
                    // The waypoint is set to the current position so that resumed wandering idles
                    // in place.
                    wayPoint = transform.position;
                }
            }
            else if(Physics.Linecast(start,end) && !character.GetComponent<CharaController>().isDead)
            {
                // With sight blocked, wandering restarts while polling continues.
                if(!IsInvoking("Wandering"))
                {
                    InvokeRepeating("Wandering",0f,0.1f);
                }
            }
            else if(character.GetComponent<CharaController>().isDead && !IsInvoking("Wandering"))
            {
                InvokeRepeating("Wandering",0f,0.1f);
            }
        }
    }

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
    /// Polling starts once, even if several Player-tagged colliders enter.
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
        // Leaving the trigger stops polling and resumes wandering.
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
    /// Sidesteps around data.stuckObj. The vertical part of heading × (obstacle − position) picks
    /// the sign, and sideDir is heading × up times that sign; for example, heading (0,0,1) with
    /// dirTrigger 1 gives (−1,0,0).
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

        Vector3 sideDir = Vector3.Cross(heading,Vector3.up) * dirTrigger;

        // If blocked within 1 unit along the current velocity, the enemy stops instead.
        if(Physics.Raycast(transform.position,rigid.velocity,1))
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
    /// Only stops the enemy and sets animator flags, with interruptable false; it spawns nothing
    /// itself.
    /// </summary>
    void Attack()
    {
        rigid.velocity = new Vector3(0,0,0);

        anim.SetBool("interruptable",false);
        anim.SetBool("run",false);
        anim.SetBool("atk",true);      
    }

    /// <summary>
    /// Offsets by up to ±2 on x and z. The candidate is kept only if the linecast at height 0.5 is
    /// clear; otherwise the old waypoint stays.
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
        // Reached only when the waypoint is more than 0.1 away, so dist is not zero.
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
    /// Sets Dir by dominant axis: 3 for +x, 1 for −x, 4 for +z, 2 for −z. Equal |x| and |z| leaves
    /// Dir unchanged.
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
    /// Probes 1 unit along the current velocity. If clear, it moves and faces the new direction; if
    /// blocked, it keeps the current velocity and draws a new waypoint.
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
