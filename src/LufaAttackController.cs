/*
 * Drives Lufa's melee combo and charged blast. While input is held it repeats attack or blast
 * ticks, steps the Animator combo state, and toggles the hit collider and static damage flags
 * around each swing. One pressing flag serves both repeats, so while one runs the other cannot
 * start. Attacking raises count up to 2, and AttackCount or StopAttack lower it, ending the combo
 * and resuming the character at zero. Explode spends energy through CharaController and spawns one
 * of three blast variants chosen by LufaSkillManager levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LufaAttackController : MonoBehaviour
{
    LufaSkillManager lufaskill;
    LufaEpiphany lufaepiphany;

    public ParticleSystem skill1Effect;
    public GameObject skill1RangeEffect;
    public GameObject skill2Effect;
    public GameObject skill2AuraEffect;
    public AttackDetectionAOE aoe;
    public GameObject skill2MeterEffect;
    public CharaController chara;
    public AttackDetection atk;


    public AudioClip swingSound, skill2hitSound, skill1hitSound;
    public AudioClip step1Sound, step2Sound, step3Sound, step4Sound;
    Animator anim;
    /// <summary>
    /// This is the number of queued swings in the current combo, 0 to 2, mirrored into the
    /// Animator's atkcount.
    /// </summary>
    int count = 0;
    /// <summary>
    /// These flags are static, so every instance shares them instead of each character having its
    /// own.
    /// </summary>
    public static bool doDamage;
    public static bool doDamage2;
    private bool pressing = false;

    void Step1()
    {
        // Footstep sounds play only when IdleCount reports more than 2. Integer Random.Range
        // excludes 2, so the two sounds are equally likely.
        if (SoundManager.instance.IdleCount() > 2)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    SoundManager.instance.PlaySingleSFX(step1Sound);
                    break;
                case 1:
                    SoundManager.instance.PlaySingleSFX(step3Sound);
                    break;
            }
        }
    }
    void Step2()
    {
        if (SoundManager.instance.IdleCount() > 2)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    SoundManager.instance.PlaySingleSFX(step2Sound);
                    break;
                case 1:
                    SoundManager.instance.PlaySingleSFX(step4Sound);
                    break;
            }
        }
    }
    public void AttackRepeat()
    {
        // The repeat fires at once and then every 0.2 s, and the pressing check blocks it while a
        // blast repeat is held.
        if (!IsInvoking("Attacking") && !pressing)
        {
            pressing = true;
            InvokeRepeating("Attacking", 0, 0.2f);
        }
    }

    public void StopAttackRepeat()
    {
        if (IsInvoking("Attacking") && pressing)
        {
            count = 0;
            pressing = false;
            CancelInvoke("Attacking");
        }
    }

    void AtkStart()
    {
        anim.SetBool("atk", true);
    }
    void Attacking()
    {
        // Holding input queues at most two swings; further ticks only keep the character rooted
        // and the run animation off.
        if (count < 2)
        {          
            count++;
            anim.SetInteger("atkcount", count);
        }
        anim.SetBool("run", false);
        chara.AtkRoot();
    }

    void AttackCount()
    {
        // Ends one swing. With one still queued the Animator moves to atktwice; otherwise count is
        // clamped at 0 and the character resumes. The atk detection flags are cleared so the next
        // swing can hit and heal again.
        count--;
        
        if (count > 0)
        {
            anim.SetBool("atktwice", true); 
            anim.SetBool("atkloop", false);

        }
        else
        {
            count = 0;
            anim.SetBool("atk", false);
            anim.SetBool("atktwice", false);
            anim.SetBool("atkloop", false);
            chara.AtkResume();
        }
        anim.SetInteger("atkcount", count);

        atk.isAoe = false;
        atk.isHealed = false;
        atk.isHit = false;
    }
    void StopAttack()
    {
        count--;
        // This is the same countdown as AttackCount but selects atkloop. It also shuts the
        // collider and damage flags through StopDamaging.
        if (count > 0)
        {
            anim.SetBool("atkloop", true);
            anim.SetBool("atktwice", false);
        }
        else
        {
            count = 0;
            anim.SetBool("atk", false);
            anim.SetBool("atktwice", false);
            anim.SetBool("atkloop", false);
            
            chara.AtkResume();
        }
        anim.SetInteger("atkcount", count);
        atk.isHit = false;
        StopDamaging();
    }

    void Damaging()
    {
        // A pending LufaEpiphany shockwave consumes this hit entirely: the flag is cleared, and no
        // collider, sound or energy use happens.
        if (lufaepiphany.useShockWave)
        {
            lufaepiphany.useShockWave = false;
        }
        else
        {
            if (chara.currentEnergy >= chara.skill1EN)
            {
                skill1Effect.Play();
                SoundManager.instance.PlaySingleSFX(skill1hitSound);
                if (lufaskill.punchRangeLevel > 0)
                {
                    GameObject effect = Instantiate(skill1RangeEffect, Vector3.zero, Quaternion.identity) as GameObject;
                    // Without a parent, localPosition is the world position, so the clone appears
                    // where the template sits.
                    effect.transform.localPosition = skill1RangeEffect.transform.position;
                    effect.transform.rotation = skill1RangeEffect.transform.rotation;
                    // Range punch damage is a fraction of skill 1 damage; at level 2 it is 0.25 +
                    // 0.3 = 0.55 of GetDamage(1).
                    effect.GetComponent<AttackDetectionPunchRange>().thisDamage = chara.GetDamage(1) * (0.25f + lufaskill.punchRangeLevel * 0.15f);
                    effect.SetActive(true);
                }
            }
            else
            {
                SoundManager.instance.PlaySingleSFX(swingSound);
            }
            atk.GetComponent<Collider>().enabled = true;
            doDamage = true;
            chara.LufaUseSkill1();
        }
    }

    void Damaging2()
    {
        if (chara.currentEnergy < chara.skill1EN)
        {
            SoundManager.instance.PlaySingleSFX(swingSound);
        }
        atk.GetComponent<Collider>().enabled = true;
        doDamage2 = true;
    }
    void StopDamaging()
    {
        atk.GetComponent<Collider>().enabled = false;
        doDamage = false;
        doDamage2 = false;
    }

    public void ExplodeRepeat()
    {
        if (!IsInvoking("Explode") && !pressing)
        {
            pressing = true;
            InvokeRepeating("Explode", 0, 0.5f);
        }
        
    }

    public void StopExplode()
    {
        if (IsInvoking("Explode") && pressing)
        {
            pressing = false;
            CancelInvoke("Explode");
        }
    }
    public void Explode()
    { 
        // LufaUseSkill2 returns the energy spent, and nothing happens at 0 or below. The range
        // launcher takes precedence over the aura, and the aura over the plain blast.
        float value = chara.LufaUseSkill2();
        if (value > 0)
        {
            if(chara.GetComponent<LufaSkillManager>().aoeRangeLevel > 0)
            {
                GameObject skillMeter;
                skillMeter = Instantiate(skill2MeterEffect, Vector3.zero, Quaternion.Euler(0, 270, 0)) as GameObject;
                // There is one launch per started 10 energy, so 35 energy gives CeilToInt(3.5) =
                // 4.
                skillMeter.GetComponent<AttackDetectionRangeLuncher>().count = Mathf.CeilToInt(value / 10.0f);
                skillMeter.GetComponent<AttackDetectionRangeLuncher>().thisDamege = chara.GetDamage(2);
                skillMeter.GetComponent<AttackDetectionRangeLuncher>().level = lufaskill.aoeRangeLevel;
                skillMeter.transform.localPosition = new Vector3(skill2Effect.transform.position.x, 0, skill2Effect.transform.position.z);

                skillMeter.SetActive(true);
            }
            else if(chara.GetComponent<LufaSkillManager>().aoeAuraLevel > 0)
            {
                Invoke("Skill2HitSound", 0.4f);

                GameObject aura = Instantiate(skill2AuraEffect, Vector3.zero, Quaternion.Euler(0, 270, 0)) as GameObject;
                aura.transform.SetParent(chara.transform);
                aura.transform.localPosition = Vector3.zero;
                aura.SetActive(true);
                StartCoroutine(AddAura(value));
            }
            else
            {
                Invoke("Skill2HitSound", 0.4f);
                // Damage and energy go onto the aoe component before the blast is cloned.
                aoe.thisDamage = chara.GetAOEDamage();
                aoe.thisEnergy = value;
                GameObject aoeeffect = Instantiate(skill2Effect, Vector3.zero, Quaternion.Euler(0, 270, 0)) as GameObject;
                aoeeffect.transform.localPosition = skill2Effect.transform.position;
                
                aoeeffect.SetActive(true);
            }
        }
    }

    IEnumerator AddAura(float energy)
    {
        
        // This delays the aura buff by 0.4 s, the same delay Explode uses for the hit sound.
        yield return new WaitForSeconds(0.4f);
        lufaskill.AuraOn(Mathf.CeilToInt(energy / 10.0f));
    }

    void Skill2HitSound()
    {
        SoundManager.instance.PlaySingleSFX(skill2hitSound);
    }

    void Start () {
        lufaskill = chara.GetComponent<LufaSkillManager>();
        lufaepiphany = chara.GetComponent<LufaEpiphany>();
        anim = GetComponent<Animator>();

        // Start relies on chara being assigned beforehand. DOT is switched on once here and not
        // checked again.
        if (lufaskill.aoeDOTLevel > 0)
        {
            aoe.isDot = true;
        }
	}
}
