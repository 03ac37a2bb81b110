/*
 * Attack-side handlers for the third boss, working on the EnemyData found on this object or a
 * parent. They play sound cues for shield actions, stop and restore speed, and spawn a swing whose
 * aim AtkStart fixes before Damaging1 uses it. HealStart and HealEnd bracket a self-heal that
 * restores 1% of maxHealth each second; HealEnd also turns on the explosive effect.
 */
using UnityEngine;

public class Boss3AtkController : MonoBehaviour {

    private EnemyData data;
    private CharaController character;
    private Animator anim;
    private Vector3 dir;
    public GameObject swingEffect;
    public GameObject explosiveEffect;
    public GameObject healEffect;
    public AudioClip swingSound;
    public AudioClip healSound;
    public AudioClip smashSound;
    public AudioClip shieldSound;
    public AudioClip takeshieldSound;
    public AudioClip throwSound;

    void ThrowShield()
    {
        data.objSound.PlaySound(throwSound);
    }

    void TakeShield()
    {
        data.objSound.PlaySound(takeshieldSound);
    }

    void PauseStep()
    {
        data.currentSpd = 0;
    }

    void ResumeStep()
    {
        data.currentSpd = data.maxSpd;
    }

    // Use this for initialization
    void Awake () {
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void ShieldSlam()
    {
        data.objSound.PlaySound(shieldSound);
    }

    void SpecialEnd()
    {
        anim.SetBool("special_end", true);

    }

    public void HealEnd()
    {
        explosiveEffect.SetActive(true);
        healEffect.SetActive(false);
        CancelInvoke("SelfHeal");
    }

    void HealStart()
    {
        data.objSound.PlaySound(smashSound);
        SoundManager.instance.PlaySingleSFX(healSound);
        anim.SetBool("special_end", false);
        healEffect.SetActive(true);
        // The first heal tick comes one second after the start, then one every second until
        // HealEnd cancels it.
        InvokeRepeating("SelfHeal", 1, 1);
    }

    /// <summary>
    /// Adds 1% of maxHealth, clamped at maxHealth: with maxHealth 1000, a current 995 becomes 1000
    /// rather than 1005.
    /// </summary>
    void SelfHeal()
    {
        if(data.currentHealth + (data.maxHealth * 0.01f ) >= data.maxHealth)
        {
            data.currentHealth = data.maxHealth;
        }
        else
        {
            data.currentHealth += (data.maxHealth * 0.01f);
        }
    }

    void Damaging1()
    {
        data.objSound.PlaySound(swingSound);
        GameObject swingEff = Instantiate(swingEffect) as GameObject;
        // The swing appears 0.7 units ahead at the prefab's height, faces the aim and drifts
        // forward at 0.5 units per second, dealing atkDmg ±5%.
        swingEff.transform.localPosition = new Vector3(data.transform.position.x + dir.x * 0.7f, swingEff.transform.position.y, data.transform.position.z + dir.z * 0.7f);
        swingEff.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);
        float random_Dmg = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);
        swingEff.GetComponent<AttackDetectionSwing>().thisDamage = random_Dmg;
        swingEff.SetActive(true);
        swingEff.GetComponent<Rigidbody>().velocity = dir * 0.5f;
    }

    void AtkStart()
    {
        // The aim is fixed at the start of the attack and reused by Damaging1.
        dir = (character.transform.position - data.gameObject.transform.position).normalized;
    }

    void AtkEnd()
    {
        anim.SetBool("interruptable", true);
        anim.SetBool("atk", false);
    }
}
