/*
 * Resolves one melee swing of an enemy: AtkStart arms a single hit, and Damaging spends it either
 * as damage with a hit sound or as a miss sound, based on the range flag that Update refreshes
 * every frame. AtkEnd disarms the hit and sets the animator's interruptable flag back to true.
 */
using UnityEngine;

public class Enemy1AtkController : MonoBehaviour
{
    private EnemyData data;
    private CharaController character;
    private Animator anim;
    private bool doDamage;       //적 공격성공 판정과 관련
    private bool inRange = false;      //공격범위 체크
    public AudioClip atkSound;  //타격시 소리
    public AudioClip missSound; //공격시 소리
    void Damaging()  //타격시 호출
    {
        if (inRange == true && doDamage == true)
        {
            data.objSound.PlaySound(atkSound);
            // Cleared before damage is dealt, so a repeated Damaging call in the same swing does
            // nothing.
            doDamage = false;
            // Damage spreads ±5% around atkDmg, e.g. an atkDmg of 20 gives 19 to 21.
            float dmg = Random.Range(data.atkDmg*0.95f, data.atkDmg*1.05f);
            character.gotDamage(dmg);
        }
        else if (doDamage == true)
        {
            doDamage = false;
            data.objSound.PlaySound(missSound);
        }
    }

    void AtkStart()
    {
        doDamage = true;
    }
    void AtkEnd()
    {
        anim.SetBool("interruptable", true);
        doDamage = false;
    }

    void Awake()
    {
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void Update()
    {
        if (Vector3.Distance(gameObject.transform.position, character.gameObject.transform.position) < 1.2f)
            inRange = true;
        else
            inRange = false;
    }
}
