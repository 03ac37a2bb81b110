using UnityEngine;

/// <summary>
/// Ranged enemy. It uses the same wander and chase ticks as the melee enemy, adds a dodge that
/// backs away once the player is within 1 unit, and fires after a delay.
/// </summary>
public class Enemy2Controller : MonoBehaviour
{
    public EnemyData data;
    private Vector3 wayPoint; //목적지 좌표
    private GameObject character;//캐릭터 게임오브젝트
    private float stayTime;         //정지 시간 체크
    private bool isAtk;//공격 중인지 아닌지
    private bool isDodge;
    private Rigidbody rigid;
    private Animator anim;
    private int dirTrigger = 1;//횡 이동 방향 결정

    void Disable() //이 적이 소환물일 때 부모 적이 죽으면 HP가 0이 된 상태로 경로가 빠짐. 경로이탈 방지로 움직임 정지
    {
        anim.enabled = false; //더는 진행 X
        GetComponent<Collider>().enabled = false;
        // Cancelling Attack here means no pending shot starts after the enemy stops.
        if (IsInvoking("Attack"))
            CancelInvoke("Attack");
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");

        rigid.velocity = Vector3.zero; //걸음 멈춤.
    }

    ////보스 패턴에 쓰일 기능들
    public void DoSacrifice()
    {
        if (IsInvoking("Attack"))
            CancelInvoke("Attack");
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
        rigid.velocity = Vector3.zero;
        // Repeats every 0.1 s until stopped elsewhere. The string must match the method name below
        // exactly.
        InvokeRepeating("WalkToTarget", 0, 0.1f);         //대상을 향해 점점 근접
    }

    void WalkToTarget()
    {
        Vector3 dir = (data.sacrificeTarger.transform.position - transform.position).normalized;
        Move(dir);
    }

    ////기본 이동 함수들
    void Awake()
    {
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character");
        }
    }
    void Start()
    {
        rigid = data.GetComponent<Rigidbody>();
        anim = data.spriteRenderer.GetComponent<Animator>();
        
        CreateWayPoint();

        InvokeRepeating("Wandering", 0, 0.1f);                  //배회함수 필드 밖에서 발동
    }

    void Wandering()                                    //적 배회 기능
    {
        if (data.IsSelfDestruction())
            Disable();                                  //서브 적이 자폭한 경우
        else if ((transform.position - wayPoint).magnitude > 0.1f) //배회지점 까지의 거리계산
        {
            if (data.isStucked) //길 막힌경우
                CreateWayPoint();//새로운 배회지점 생성
            else
                Wander();   //배회지점으로 이동
        }
        else
        {
            Stay();        //길찾기를 위해 jump 대신 일정시간 정지
            stayTime += 0.1f;
            if (stayTime > 3.0f)
            {
                CreateWayPoint();
                stayTime = 0;
            }
        }
    }

    void SpotEnemy()//발견시 최대한 가까이 감
    {
        if (data.IsSelfDestruction())
            Disable();
        else
        {
            float distance = (character.transform.position - transform.position).magnitude; //캐릭터와의 거리
            Vector3 dir = (character.transform.position - transform.position).normalized;   //캐릭터방향 단위벡터
            //레이 쏠 위치
            Vector3 selfPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            Vector3 victimPos = new Vector3(character.transform.position.x, character.transform.position.y + 0.5f, character.transform.position.z);
            //도망
            if (isDodge)
            {
                // The dodge ends beyond 2 units, or when a wall is within 1 unit behind; speed
                // goes back to maxSpd.
                if (distance > 2.0f || Physics.Raycast(selfPos, -dir, 1.0f))//멀어지면 원래대로
                {
                    data.currentSpd = data.maxSpd; //원래 속도로
                    Stay();
                    isDodge = false;
                }
                else if(data.isStucked)//벽이 맞닿으면 옆으로 돌아감
                {
                    ChangeDirection();
                }
                else
                    Move(-dir);// 벽 맞닿기 전까지 거리 벌리기

            }
            //레이히트 없음 && 캐릭터 생존 중 && 도망중 아님
            else if (!isDodge)
            {
                if (!Physics.Linecast(selfPos, victimPos) && !character.GetComponent<CharaController>().isDead)
                {
                    if (this.IsInvoking("Wandering")) //배회 함수를 false , 정지
                    {
                        this.CancelInvoke("Wandering");

                        if (!data.isSummoned)
                            SoundManager.instance.PlaySingleSFX(data.spotSound);
                    }
                    Facing(dir);
                    //마법 사정거리에 들어옴 && 도망중이 아님 && 벽없음
                    if (distance < 1.0f && !isDodge && !Physics.Raycast(selfPos, -dir, 1.0f))
                    {
                        if (!this.IsInvoking("Dodging"))
                            Invoke("Dodging", 2.0f);//도망2초 후 시작
                    }
                    //다가왓는데 벽x 속도0
                    else if (distance < data.atkRange && !isAtk)
                    {
                        // isAtk blocks rescheduling until Attack or Dodging clears it. The shot
                        // starts 1.5 s after entering range.
                        isAtk = true;
                        if (!this.IsInvoking("Attack"))
                            this.Invoke("Attack", 1.5f);
                        rigid.velocity = new Vector3(0, 0, 0);
                        anim.SetBool("run", false);
                    }    //딱 공격사정거리 점에서(1.5)에서 공격 모션 바로 시작은 아니고 0.5초 이펙트 후에 나가는 장면이므로
    
                    //공격이 아닌 상황에서, 벽에 막힘
                    else if (data.isStucked && !this.IsInvoking("Attack"))
                        ChangeDirection();
                    //멀리 있는 경우
                    else if (distance > data.atkRange && anim.GetBool("interruptable"))
                    {
                        if (this.IsInvoking("Attack"))
                        {
                            // Leaving range before the delayed shot cancels it and allows a new
                            // one.
                            this.CancelInvoke("Attack");
                            isAtk = false;
                        }
                        Move(dir);
                        wayPoint = transform.position; //맨 처음 방향설정은 일단 계속 앞으로
                    }
                }
                //레이히트 있음 && 캐릭터 생존 중
                else if (Physics.Linecast(selfPos, victimPos) && !character.GetComponent<CharaController>().isDead)
                {
                    // There is no block here. With a wall in between it falls back to wandering
                    // while SpotEnemy keeps ticking.
                    if (!this.IsInvoking("Wandering"))
                    {
                        this.InvokeRepeating("Wandering", 0, 0.1f);
                    }
                }
                else if (character.GetComponent<CharaController>().isDead)
                {
                    if (!IsInvoking("Wandering"))
                    {
                        InvokeRepeating("Wandering", 0, 0.1f);
                    }
                }
            }
        }
    }
    //보스 기능
    public void StopWander()
    {
        // Stops only the wander tick; the chase tick, if running, continues.
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");

    }
    public void StopChasing()
    {
        // Stops only the chase tick; wandering is not restarted here.
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !this.IsInvoking("SpotEnemy") && !IsInvoking("WalkToTarget"))
        {
            InvokeRepeating("SpotEnemy", 0, 0.1f);            //캐릭터 발견시 추적함수
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player") && !IsInvoking("WalkToTarget"))
        {
            this.CancelInvoke("SpotEnemy");
            // A dodge, pending or running, ends with the chase tick that would have ended it.
            this.CancelInvoke("Dodging");
            if (isDodge)
            {
                data.currentSpd = data.maxSpd;
                isDodge = false;
            }
            if (!IsInvoking("Wandering"))
            {
                InvokeRepeating("Wandering", 0, 0.1f);
            }
        }
    }

    void Dodging()
    {
        // Dodges at 1.3× max speed: maxSpd 4 gives 5.2. SpotEnemy restores maxSpd when the dodge
        // ends.
        data.currentSpd = data.maxSpd * 1.3f;
        // A pending shot is dropped, so the enemy does not stop to fire mid-dodge.
        if (this.IsInvoking("Attack")) 
            this.CancelInvoke("Attack");
        isAtk = false;
        isDodge=true;
        anim.SetBool("atk", false);
    }
    void ChangeDirection()
    {
        //캐릭터를 바라보는 벡터
        Vector3 dirToTarget = (character.transform.position - transform.position).normalized;        //장애물과 캐릭터 사이의 벡터와 cross해서
        //x, y, z축에 대해 내가 방향을 틀었을 때 y축의 위아래를 이용해서 방향 틀 방향을 지정.
        Vector3 crossDir = Vector3.Cross(dirToTarget, data.stuckObj - transform.position).normalized;
        if (crossDir.y < 0.0f)
            dirTrigger = -1;
        else
            dirTrigger = 1;
        //에너미가 보는 방향에서 게임 월드의 윗방향 up을 계산해서 위쪽 방향을 사용하여
        //상대적인 옆 방향을 구하고 dirTrigger를 곱해서 이동 방향을 결정
        Vector3 sideDir = Vector3.Cross(dirToTarget, Vector3.up) * dirTrigger;
        if (Physics.Raycast(transform.position, rigid.velocity, 1.0f))
        {
            rigid.velocity = new Vector3(0, 0, 0);
            anim.SetBool("atk", false);
        }        //다시 본래 경로에서 방향을 돌리는 것 방지
        else
        {
            anim.SetBool("run", true);
            anim.SetBool("atk", false);
            rigid.velocity = dirToTarget * data.currentSpd;
            rigid.velocity = sideDir * data.currentSpd * 0.7f;
            Facing(sideDir);
        }
    }
    /// <summary>
    /// Mirrors the waypoint through the current position: standing at (0,0,0), a waypoint at
    /// (1,0,2) becomes (-1,0,-2).
    /// </summary>
    void ReverseWayPoint()
    {
        Vector3 walkToWayPoint = wayPoint - transform.position;
        wayPoint = transform.position - walkToWayPoint;
    }

    ////공격 기능
    void Attack()
    {
        rigid.velocity = new Vector3(0, 0, 0);
        // interruptable is set back by Enemy2AtkController.AtkEnd after the arrow spawns.
        anim.SetBool("interruptable", false);
        anim.SetBool("run", false);
        anim.SetBool("atk", true);
        // Clearing isAtk here lets SpotEnemy schedule the next shot while this one plays.
        isAtk = false;
    }

    ////배회 기능
    void CreateWayPoint()
    {
        float randomX = Random.Range(-2f, 2f);
        float randomZ = Random.Range(-2f, 2f);
        // The candidate lies within ±2 on x and z, and is kept only if no wall lies between at
        // height 0.5.
        if (!Physics.Linecast(new Vector3(transform.position.x, 0.5f, transform.position.z),
            new Vector3(transform.position.x + randomX, 0.5f, transform.position.z + randomZ)))
            wayPoint = new Vector3(transform.position.x + randomX, 0.0f, transform.position.z + randomZ);
    }

    void Wander()
    {
        Vector3 moveDir = wayPoint - transform.position;
        float distance = moveDir.magnitude;
        Vector3 dir = moveDir / distance;
        Move(dir);
    }

    void Stay()
    {
        rigid.velocity = new Vector3(0, 0, 0);
        anim.SetBool("run", false);
        anim.SetBool("atk", false);
    }

    ////몸체 기능
    void Facing(Vector3 heading)
    {
        // A ratio |x/z| above 1 picks Dir 3 or 1 for x; otherwise 4 or 2 for z. A ratio of exactly
        // 1 leaves Dir unchanged.
        float slope = Mathf.Abs(heading.x / heading.z);

        //1사분면
        if (heading.x >= 0 && heading.z >= 0 && slope.CompareTo(1) == 1) //x축에 가까운 경우
            anim.SetFloat("Dir", 3);
        else if (heading.x >= 0 && heading.z >= 0 && slope.CompareTo(1) == -1) //z축에 가까운 경우
            anim.SetFloat("Dir", 4);


        //4사분면
        else if (heading.x >= 0 && heading.z <= 0 && slope.CompareTo(1) == 1) //x축에 가까운 경우
            anim.SetFloat("Dir", 3);
        else if (heading.x >= 0 && heading.z <= 0 && slope.CompareTo(1) == -1) //z축에 가까운 경우
            anim.SetFloat("Dir", 2);


        //3사분면
        else if (heading.x <= 0 && heading.z <= 0 && slope.CompareTo(1) == 1) //x축에 가까운 경우
            anim.SetFloat("Dir", 1);
        else if (heading.x <= 0 && heading.z <= 0 && slope.CompareTo(1) == -1) //z축에 가까운 경우
            anim.SetFloat("Dir", 2);

        //2사분면
        else if (heading.x <= 0 && heading.z >= 0 && slope.CompareTo(1) == 1) //x축에 가까운 경우
            anim.SetFloat("Dir", 1);
        else if (heading.x <= 0 && heading.z >= 0 && slope.CompareTo(1) == -1) //z축에 가까운 경우
            anim.SetFloat("Dir", 4);
    }

    void Move(Vector3 dir)
    {
        //얘는 속도유지를 위해서 방해가 없으면 앞으로 계속
        Vector3 checkPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        // The probe follows the last velocity. On a hit it picks a new waypoint and keeps the
        // current velocity.
        if (!Physics.Raycast(checkPos, rigid.velocity, 1.0f)) //break가 아닌 경우
        {
            rigid.velocity = dir * data.currentSpd;
            anim.SetBool("atk", false);
            anim.SetBool("run", true);
            Facing(dir);
        }

        else//브레이크 인경우
        {
            CreateWayPoint();
        }
    }
}
