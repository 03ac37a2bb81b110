using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Melee enemy run by repeating invokes on a 0.1 s tick: Wandering while idle, SpotEnemy while the
/// player is inside the trigger, WalkToTarget once sacrificed. Block repeats alongside the chase.
/// </summary>
public class Enemy1Controller : MonoBehaviour
{
    public AudioClip blockSound;
    public GameObject blockEffect;
    public EnemyData data;
    private Vector3 wayPoint; //목적지 좌표
    private GameObject character;//캐릭터 게임오브젝트
    private float stayTime;         //정지 시간 체크
    private Rigidbody rigid;
    private Animator anim;
    private int dirTrigger = 1;//횡 이동 방향 결정
    
    /// <summary>
    /// Reached from Wandering or SpotEnemy when data reports self destruction; stops animation,
    /// collisions and every movement tick so the body stays where it is.
    /// </summary>
    void Disable()
    {
        anim.enabled = false;
        GetComponent<Collider>().enabled = false;
        if (IsInvoking("Block"))
            CancelInvoke("Block");
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
        rigid.velocity = Vector3.zero;
    }

    ////보스 패턴에 쓰일 기능들
    public void DoSacrifice()
    {
        // All of this enemy's timers are stopped before the walk starts, so nothing else writes
        // the velocity.
        if (IsInvoking("Block"))
            CancelInvoke("Block");
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
        rigid.velocity = Vector3.zero;

        // Repeats every 0.1 s with no stop condition here; it keeps stepping toward
        // data.sacrificeTarger until something else ends it.
        InvokeRepeating("WalkToTarget", 0, 0.1f);         //대상을 향해 점점 근접
    }

    void WalkToTarget()
    {
        Vector3 dir = ( data.sacrificeTarger.transform.position - transform.position).normalized;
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

    /// <summary>
    /// Rigidbody and Animator are reached through data, so data must be assigned before Start.
    /// </summary>
    void Start()
    {
        rigid = data.GetComponent<Rigidbody>();
        anim = data.spriteRenderer.GetComponent<Animator>();

        CreateWayPoint();

        InvokeRepeating("Wandering", 0, 0.1f);                  //배회함수 필드 밖에서 발동
    }

    void Block()
    {
        data.objSound.PlaySound(blockSound);
        blockEffect.SetActive(true);
        data.isBlock = true;
        // The guard keeps repeated Block calls from stacking timers. A block always ends 5 s after
        // it starts; with the 15 s repeat it is down for 10 s between blocks.
        if (!IsInvoking("CancelBlock"))
            Invoke("CancelBlock", 5.0f);  //방어 5초만 발동
    }
    void CancelBlock()
    {
        data.isBlock = false;
        blockEffect.SetActive(false);
    }

    void Wandering()                                    //적 배회 기능
    {
        if (data.IsSelfDestruction())
            Disable();                                  //서브 적이 자폭한 경우
        else if ((transform.position - wayPoint).magnitude > 0.1f) //배회지점 까지의 거리계산
        {
            // Being stuck only picks a new point; movement resumes on a later tick.
            if (data.isStucked) //길 막힌경우
                CreateWayPoint();//새로운 배회지점 생성
            else
                Wander();   //배회지점으로 이동
        }
        else
        {
            Stay();        //길찾기를 위해 jump 대신 일정시간 정지
            // Counts 0.1 s ticks. After just over 3 s (about 30 ticks) at the waypoint, a new one
            // is chosen.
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
            //레이히트 없음 && 캐릭터 생존 중
            if (!Physics.Linecast(selfPos, victimPos) && !character.GetComponent<CharaController>().isDead)
            {
                // Only the first tick after spotting cancels Wandering, so the block timer and the
                // spot sound start once per sighting.
                if (this.IsInvoking("Wandering")) 
                {
                    this.CancelInvoke("Wandering");             //배회 함수를 false, 정지
                    if (!IsInvoking("Block"))
                        InvokeRepeating("Block", 5.0f, 15.0f); //5초 후 BLOCK, 15초마다 반복
                    //소환된 적이 아니면 지정음 출력
                    if (!data.isSummoned)
                        data.objSound.PlaySound(data.spotSound);
                }
                // Inside atkRange the enemy stops and turns toward the player each tick.
                if (distance < data.atkRange) //캐릭터가 공격거리에 들어오면 접근 중단, 공격
                {
                    Facing(dir);
                    Attack();
                }
                else if (data.isStucked && anim.GetBool("interruptable")) //막히면
                    ChangeDirection(); //방향계산
                else if (distance > data.atkRange && anim.GetBool("interruptable"))
                {
                    anim.SetBool("atk", false);
                    Move(dir);
                    // The waypoint is set to the current position, so if wandering resumes it
                    // counts as arrived and rests instead of walking back to an old point.
                    wayPoint = transform.position; //맨 처음 방향설정은 일단 계속 앞으로
                }
            }
            //사이에 벽 있고 캐릭터 생존 중
            else if (Physics.Linecast(selfPos, victimPos) && !character.GetComponent<CharaController>().isDead)
            {
                // With a wall in between it falls back to wandering, but SpotEnemy keeps ticking,
                // so a clear line of sight resumes the chase.
                if (!this.IsInvoking("Wandering"))
                {
                    this.InvokeRepeating("Wandering", 0, 0.1f);
                }
                if (this.IsInvoking("Block"))
                    this.CancelInvoke("Block");
            }
            else if (character.GetComponent<CharaController>().isDead)
            {
                if (!IsInvoking("Wandering"))
                {
                    InvokeRepeating("Wandering", 0, 0.1f);
                }
                if (IsInvoking("Block"))
                    CancelInvoke("Block");
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // The trigger collider is the notice radius. The IsInvoking checks stop a re-entry from
        // adding a second chase timer, and the player from turning a sacrifice walk into a chase.
        if (col.CompareTag("Player") && !this.IsInvoking("SpotEnemy") && !IsInvoking("WalkToTarget"))
        {        
            InvokeRepeating("SpotEnemy", 0, 0.1f);            //캐릭터 발견시 추적함수
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player") && !IsInvoking("WalkToTarget"))
        {
            // Leaving the radius drops the chase and the block timer, and wandering restarts at
            // once.
            this.CancelInvoke("SpotEnemy");
            if (!IsInvoking("Wandering"))
            {
                InvokeRepeating("Wandering", 0, 0.1f);
            }
            if (this.IsInvoking("Block"))
                this.CancelInvoke("Block");
        }
    }

    private void ChangeDirection()
    {
        //캐릭터를 바라보는 벡터
        Vector3 dirToTarget = (character.transform.position - transform.position).normalized;

        //장애물과 캐릭터 사이의 벡터와 cross해서
        //x, y, z축에 대해 내가 방향을 틀었을 때 y축의 위아래를 이용해서 방향 틀 방향을 지정.
        Vector3 crossDir = Vector3.Cross(dirToTarget, data.stuckObj - transform.position).normalized;
        // The sign of the cross product's y picks the side step. With target direction (0,0,1) and
        // the obstacle at +x, y is 1, so sideDir is (-1,0,0), away from the obstacle.
        if (crossDir.y < 0.0f)
            dirTrigger = -1;
        else
            dirTrigger = 1;
        //에너미가 보는 방향에서 게임 월드의 윗방향 up을 계산해서 위쪽 방향을 사용하여
        //상대적인 옆 방향을 구하고 dirTrigger를 곱해서 이동 방향을 결정
        Vector3 sideDir = Vector3.Cross(dirToTarget, Vector3.up) * dirTrigger;
        // A hit within 1 unit along the current velocity halts the enemy instead of sidestepping.
        if (Physics.Raycast(transform.position, data.GetComponent<Rigidbody>().velocity, 1.0f))
        {
            rigid.velocity = new Vector3(0, 0, 0);
            data.spriteRenderer.GetComponent<Animator>().SetBool("atk", false);
        }        //다시 본래 경로에서 방향을 돌리는 것 방지
        else
        {
            anim.SetBool("run", true);
            anim.SetBool("atk", false);
            rigid.velocity = dirToTarget * data.currentSpd;
            rigid.velocity = sideDir * data.currentSpd*0.7f;
            Facing(sideDir);
        }
    }

    ////공격 기능
    void Attack()
    {
        rigid.velocity = new Vector3(0, 0, 0);
        // interruptable stays false until AtkEnd sets it, which keeps the chase branches from
        // moving the enemy mid-swing.
        anim.SetBool("interruptable", false);
        anim.SetBool("run", false);
        anim.SetBool("atk", true);
    }

    ////배회 기능
    void CreateWayPoint()
    {
        // The candidate lies within ±2 on x and z. If a wall lies between at height 0.5 it is
        // rejected, the old waypoint stays, and a later tick tries again.
        float randomX = Random.Range(-2f, 2f);
        float randomZ = Random.Range(-2f, 2f);
        if (!Physics.Linecast(new Vector3(transform.position.x, 0.5f, transform.position.z),
            new Vector3(transform.position.x + randomX, 0.5f, transform.position.z + randomZ)))
            wayPoint = new Vector3(transform.position.x + randomX, 0.0f, transform.position.z + randomZ);
    }
    void Wander()
    {
        Vector3 moveDir = wayPoint - transform.position;
        float distance = moveDir.magnitude;
        // Wandering only calls this when farther than 0.1 from the waypoint, so distance is not
        // zero.
        Vector3 dir = moveDir / distance;
        Move(dir);
    }

    void Stay()
    {
        rigid.velocity = Vector3.zero;
        anim.SetBool("run", false);
        anim.SetBool("atk", false);
    }

    ////몸체 기능
    void Facing(Vector3 heading)
    {
        // A ratio |x/z| above 1 means the heading is nearer the x axis: Dir 3 for +x, 1 for -x;
        // otherwise 4 for +z, 2 for -z. A ratio of exactly 1 matches no branch and leaves Dir
        // unchanged.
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
        Vector3 checkPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        // The probe follows the current velocity, not dir, so it looks 1 unit along the last
        // movement. On a hit it picks a new waypoint and keeps the velocity.
        if (!Physics.Raycast(checkPos, rigid.velocity, 1.0f)) //break가 아닌 경우
        {
            anim.SetBool("atk", false);
            rigid.velocity = dir * data.currentSpd;
            anim.SetBool("run", true);
            Facing(dir);
        }
        else//브레이크 인경우
        {
            CreateWayPoint();
        }
    }
}
