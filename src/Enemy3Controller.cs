using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Charging enemy. It wanders, then on noticing the player circles sideways and charges in a
/// straight line for 2 s. Touching it hurts and slows in any state.
/// </summary>
public class Enemy3Controller : MonoBehaviour
{
    public GhostEffect ghostEffect;
    public EnemyData data;
    ////////공격준비용////////
    private float changeTimer;
    private Vector3 wayPoint; //목적지 좌표
    private GameObject character;//캐릭터 게임오브젝트
    private float stayTime;         //정지 시간 체크
    private bool isAtk;    //연속 사용 방지 용
    private bool isChasing;    //보고있으면 false
    private float activeTime;        //실제 발동 시간 난수로.
    private Rigidbody rigid;
    private Animator anim;
    public AudioClip atkSound;  //공격시 소리
    ////////도는 방향/////////
    private int dirTrigger = 1;//횡 이동 방향 결정

    public void Disable() //이 적이 소환물일 때 부모 적이 죽으면 hp가 0이 된 상태로 경로가 빠짐. 경로이탈 방지로 움직임 정지
    {
        anim.enabled = false; //더는 진행 X
        ghostEffect.DisableGhost();
        // The running charge coroutine is stopped too, or it would keep setting the velocity.
        StopAllCoroutines();
        GetComponent<Collider>().enabled = false;
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
        if (IsInvoking("Attack"))
            this.CancelInvoke("Attack");
        this.CancelInvoke("Damaging");
        rigid.velocity = Vector3.zero; //걸음 멈춤.
    }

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

        // Contact damage ticks every 0.5 s from Start onward, separate from the charge.
        InvokeRepeating("Damaging", 0, 0.5f);                  //접촉 피해 판정
        // Half of these enemies start circling the other way.
        int randomNum = Random.Range(0, 2);
        if (randomNum == 0)
            dirTrigger *= -1;
    }

    void Wandering()                                    //적 배회 기능
    {
        if (data.IsSelfDestruction())
            Disable();                                  //서브 적이 자폭한 경우
        else if ((transform.position - wayPoint).magnitude > 0.2f) //배회지점 까지의 거리계산
        {
            // There is no stuck check or wall test here. Waypoints can lie past walls, and Stay
            // begins only within 0.2 of the point.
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
            Vector3 dir = (character.transform.position - transform.position).normalized;   //캐릭터방향 단위벡터
            //캐릭터 생존 중
            if (!character.GetComponent<CharaController>().isDead)
            {
                // isChasing is false after each charge, so one tick passes with a fresh activeTime
                // before the next wind-up.
                if (isChasing)//보고 있을때 
                {
                    if (this.IsInvoking("Wandering")) //배회 함수를 false , 정지
                    {
                        this.CancelInvoke("Wandering");
                        data.objSound.PlaySound(data.spotSound);
                    }

                    Facing(dir);

                    if (!isAtk)
                    {
                        anim.SetBool("run", false);
                        isAtk = true;
                        // The charge delay is 2 s plus activeTime in [-1,1), so 1 to 3 s.
                        // Meanwhile AttackPrepare circles the player each tick.
                        Invoke("Attack", 2f + activeTime);
                    }

                    else
                        AttackPrepare(dir);
                }
                else if (!isChasing && !isAtk)
                {
                    isChasing = true;
                    activeTime = Random.Range(-1.0f, 1.0f);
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
    //보스 기능
    public void StopWander()
    {
        if (IsInvoking("Wandering"))
            this.CancelInvoke("Wandering");
    }
    public void StopChasing()
    {
        if (IsInvoking("SpotEnemy"))
            this.CancelInvoke("SpotEnemy");
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !this.IsInvoking("SpotEnemy"))
        {
            InvokeRepeating("SpotEnemy", 0, 0.1f);            //캐릭터 발견시 추적함수
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            // Both flags are cleared so a re-entry starts a new wind-up.
            isChasing = false;
            isAtk = false;
            rigid.velocity = new Vector3(0, 0, 0);

            if (IsInvoking("Attack"))
            { CancelInvoke("Attack"); }
            // A charge under way ends too, so it does not drive the wandering body.
            StopCoroutine("AttackProcess");
            ghostEffect.DisableGhost();
            CancelInvoke("SpotEnemy");
            if (!IsInvoking("Wandering"))
            {
                InvokeRepeating("Wandering", 0, 0.1f);
            }
        }
    }

    void AttackPrepare(Vector3 dir)
    {
        // Strafes across the player at half maxSpd. Past 1.0 (10 ticks) it stops for one tick and
        // flips direction with a 50% chance.
        Vector3 sideDir = Vector3.Cross(dir, Vector3.up) * dirTrigger;
        if (changeTimer > 1.0f)
        {
            int randomNum = Random.Range(0, 2);
            if (randomNum == 0)
                dirTrigger *= -1;
            changeTimer = 0;
            rigid.velocity = Vector3.zero;
        }
        else
        {
            changeTimer += 0.1f;
            rigid.velocity = sideDir * data.maxSpd * 0.5f; //앞뒤 패턴 벗어남.
        }
    }

    void Damaging()  //0.5초마다 호출
    {
        // Within 1 unit, every 0.5 s: full atkDmg with no random spread, plus Slow(1.5f).
        if ((character.transform.position - transform.position).magnitude < 1.0f)
        {
            character.GetComponent<CharaController>().gotDamage(data.atkDmg);
            character.GetComponent<CharaController>().Slow(1.5f);
        }
    }

    ////공격 기능
    void Attack()
    {
        isChasing = false;
        data.objSound.PlaySound(atkSound);
        // Started by name, so StopCoroutine("AttackProcess") can end it.
        StartCoroutine("AttackProcess");
    }
    IEnumerator AttackProcess()
    {
        ghostEffect.ActiveGhost();

        float startTime = Time.time;
        // The direction is fixed at the start, so the charge does not follow the player.
        Vector3 dir = (character.transform.position - transform.position).normalized;
        // Calls Move every frame for 2 s at currentSpd.
        while (Time.time < startTime + 2.0f)
        {
            Move(dir);
            yield return null;
        }
        // Clearing isAtk lets SpotEnemy schedule the next wind-up.
        isAtk = false;
        isChasing = false;
        rigid.velocity = new Vector3(0, 0, 0);
        anim.SetBool("run", false);
        // 다시 놓쳐버림
        ghostEffect.DisableGhost();
        yield return new WaitForSeconds(0.5f);
    }

    ////배회 기능
    void CreateWayPoint()
    {
        float randomX = Random.Range(-2f, 2f);
        float randomZ = Random.Range(-2f, 2f);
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
    }

    ////몸체 기능
    void Facing(Vector3 heading)
    {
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
        // Unlike the other enemies, there is no wall probe, so the velocity is always set.
        rigid.velocity = dir * data.currentSpd;
        anim.SetBool("run", true);
        Facing(dir);
    }
}
