/*
 * Boss melee attack sequence. AtkStart aims at the player and plays charge cues before a bash,
 * Damaging spawns a swing hitbox, and AtkEnd reopens the animator to interruption. atkcount counts
 * normal swings; after three of them, or whenever isgrip is set, the next swing is a bash with
 * triple damage, knockback, a 1.5s lifetime and speed 8, and the count resets. PauseStep and
 * ResumeStep zero and restore the parent EnemyData speed.
 */
using UnityEngine;

public class Boss1AtkController : MonoBehaviour {
    private EnemyData data;
    private CharaController character;
    private Animator anim;
    public AudioClip swingSound;
    public AudioClip chargeSound;
    public ParticleSystem chargeEffect;
    public GameObject swingEffect;
    private Vector3 dir;
    private int atkcount = 0;
    public bool isgrip;

    void PauseStep()
    {
        data.currentSpd = 0;
    }

    void ResumeStep()
    {
        data.currentSpd = data.maxSpd;
    }

    void Awake()
    {
        // EnemyData sits on a parent object, and swings are placed relative to its transform.
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();

        // AtkStart needs character, so an object named Character must exist when Awake runs.
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void AtkEnd()
    {
        anim.SetBool("interruptable", true);
        anim.SetBool("atk", false);
    }

    void AtkStart() //播放揮擊中當需要bash播放特效聲音
    {
        // dir is kept for the following Damaging call, so AtkStart must run first in each swing.
        dir = (character.transform.position - data.gameObject.transform.position).normalized;
        // atkcount is 3 after three normal swings, so the charge sound and effect announce that
        // this swing is a bash.
        if (atkcount == 3)
        {
            data.objSound.PlaySound(chargeSound);
            chargeEffect.Play();
        }
    }

    void Damaging()
    {
        GameObject effect = GameObject.Instantiate(swingEffect);
        // The effect spawns half a unit from the boss along the aimed direction and keeps the
        // prefab's own height.
        effect.transform.localPosition = new Vector3(data.transform.position.x + (dir.x * 0.5f), effect.transform.position.y, data.transform.position.z + (dir.z * 0.5f));
        effect.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);
        // Damage varies within ±5% of atkDmg; atkDmg 20 gives 19 to 21, and a bash triples that to
        // 57 to 63.
        float dmg = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);
        if (atkcount == 3 || isgrip)
        {
            isgrip = false;
            atkcount = 0;
            dmg = dmg * 3;
            effect.GetComponent<AttackDetectionSwing>().isbash = true;
            effect.GetComponent<AttackDetectionSwing>().exsistTime = 1.5f;
            // A bash moves at 8 along dir; a normal swing moves at dir itself, speed 1, which
            // still gives a positive dot for a player in front.
            effect.GetComponent<Rigidbody>().velocity = dir * 8;

        }
        else
        {
            atkcount++;
            effect.GetComponent<Rigidbody>().velocity = dir;
        }

        effect.GetComponent<AttackDetectionSwing>().thisDamage = dmg;
        effect.SetActive(true);
		data.objSound.PlaySound(swingSound);
    }
}
