/*
 * Holds the player character's stats (speed, health, energy, damage, shield) and is the component
 * other scripts call to apply damage, heals, energy, slows and crowd control, and to ask for the
 * damage of each attack. Awake reads ScenarioData and CharacterData from a "DataHolder" object
 * when one exists, picks which of the two sprites is active, and scales damage, speed, health and
 * per-hit exp from challenge mode, creed and power levels; the other methods read these scaled
 * fields, so Awake must run first. Damage getters multiply a base value by BuffManager factors and
 * power and seal levels, then roll ±5% and floor. Timed effects use string-named Invoke calls and
 * coroutines whose callbacks restore state when they fire, and Update mirrors health and shield
 * into the UI each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fetches LufaSkillManager, HerlSkillManager, Rigidbody, SealManagment and Collider from its own
/// GameObject with GetComponent, so those components must sit beside it.
/// </summary>
public class CharaController : MonoBehaviour {
    public SubCharacterController subcharacter;
    /// <summary>
    /// scenarioData and charaData stay null when Awake finds no DataHolder; activeMight is then
    /// false, which keeps the damage getters from reading charaData.
    /// </summary>
    ScenarioData scenarioData;
    CharacterData charaData;
    LufaSkillManager lufaskill;
    HerlSkillManager herlskill;
    public BuffManager buffManager;
    Rigidbody rigid;
    /// <summary>
    /// currentSpd is the speed that movement actually uses; Root, Slow and DecreseSpd lower it, and
    /// Free and CancelImmortal set it back to maxSpd.
    /// </summary>
    public float maxSpd, currentSpd;
    public float maxHealth, currentHealth;
    /// <summary>
    /// GainEnergy clamps currentEnergy at maxEnergy, but skill costs subtract from it directly.
    /// </summary>
    public float maxEnergy, currentEnergy;
    public float damage, aoeDamage;
    public float eyesight;
    public float basichealRatio;
    /// <summary>
    /// Energy cost of skill 1. A negative value makes LufaUseSkill1 grant that much energy instead
    /// of spending it.
    /// </summary>
    public float skill1EN = 5f;
    public float skill1Bonus = 0.5f;
    /// <summary>
    /// Caps a single gotHeal call as a fraction of maxHealth; 0.1 allows at most 100 health on a
    /// 1000 maxHealth character.
    /// </summary>
    public float maxhealRatio = 0.1f;
    /// <summary>
    /// Absorbs incoming damage before health in gotDamage; Update adds or removes the "Shield" buff
    /// and its effect from this value.
    /// </summary>
    public float shieldAmount;

    /// <summary>
    /// Running total of damage that feeds the DamageOnHit buff; gotDamage caps it at 30% of
    /// maxHealth.
    /// </summary>
    float damageTaken;

    public bool shockwaveSwitch, punchTriggerAoe, encostDown, thornEnSwitch, freeAoeSwitch, atkTriggerPunch, singleAtkMode;
    /// <summary>
    /// Energy spent while electroSensor is active; each time it reaches 50, 50 is taken off and
    /// ElectroOn fires once.
    /// </summary>
    public float energyConsumed;
    /// <summary>
    /// Energy spent by paid punches while freeAoeSwitch is on; every 50 turns into FreeAoe charges
    /// in Skill1Hit.
    /// </summary>
    float skill1EnConsumed;
    public int atkCount;
    public bool skill1Consumed;
    public float skill2Bonus;
    /// <summary>
    /// While set, ReceiveDir ignores movement input; FreeFromCC clears it 0.5 s after
    /// GotCrowdControl.
    /// </summary>
    bool isCced;
    float moveX, moveZ; 

    /// <summary>
    /// Damage value saved before the justice buff is applied, written back by CancelJusticeBuff.
    /// </summary>
    float tempDamage;
    /// <summary>
    /// Flat damage added by each FervorUp; Awake scales it for challenge mode or creed[8] and
    /// multiplies it by fervorLevel to rebuild damage.
    /// </summary>
    float feverAtk = 2f;
    public bool isDead;
    /// <summary>
    /// When set in Awake, gotDamage cuts every hit by 15%.
    /// </summary>
    bool defBonus;
    /// <summary>
    /// Once set by EndMissionImmortal, gotDamage and gotThornDamage do nothing; Awake starts it as
    /// false.
    /// </summary>
    bool immortal; 
    /// <summary>
    /// Doubles incoming damage, but each damaging hit then grants 2 s of immortalEffect and a 1.25x
    /// speed boost.
    /// </summary>
    public bool immortalSwitch;

    /// <summary>
    /// √2/2 ≈ 0.707, used by ReceiveDir to rotate pad input 45 degrees onto the world X/Z axes.
    /// </summary>
    float diagonal = Mathf.Sqrt(2) / 2;
    float negDiagonal = -Mathf.Sqrt(2) / 2;
    Vector3 destinate;
    int dir;
    /// <summary>
    /// Exp passed to scenarioData.GainExp on each hit that gets through; Awake scales it for
    /// challenge mode or creed[2].
    /// </summary>
    float fervor_on_hit = 5f;

    /// <summary>
    /// While true, ReceiveDir stops the character instead of moving it; AtkRoot sets it and
    /// AtkResume clears it.
    /// </summary>
    bool rooting;
    /// <summary>
    /// Gates every power-level multiplier on damage and health; Awake clears it when there is no
    /// DataHolder, or in an uncompleted room with MapID 2 outside challenge mode.
    /// </summary>
    bool activeMight = true;

    public Animator charaAnim, startAnim;
    public Slider healthBar;
    public Text healthText;
    public GameObject selfShadow;
    public GameObject lufaSprite, herlSprite, startLufa, startHerl, lufaHead, herlHead;
    public GameObject spritedeadSum, lufaBtnSum, herlBtnSum;
    public GameObject wireSum, chargeSum;
    public GameObject emotionFrame;
    public GameObject dark, electroSensor;
    public ParticleSystem levelupEffect;
    public GameObject levelupTextEffect;
    public ParticleSystem damageEffect;
    public GameObject shieldEffect, immortalEffect, thornexplosionEffect;
    public AudioClip levelSound, deadSound, fallenSound;
    public GameObject justiceBuffEffect;
    public GameObject hudCanvas;

    public void EndMissionImmortal()
    {
        immortal = true;
    }

    public void ShowEmotion(int i)
    {
        emotionFrame.GetComponent<Emotion>().emotionNum = i;
        emotionFrame.SetActive(true);
    }
    /// <summary>
    /// Does nothing once energy is at max, so the Lufa energy-heal counter also stops filling.
    /// Below max, energy rises by e but never past maxEnergy.
    /// </summary>
    public void GainEnergy(float e)
    {
        if (currentEnergy < maxEnergy)
        {
            if (currentEnergy + e > maxEnergy)
            {
                currentEnergy = maxEnergy;
            }
            else
            {
                currentEnergy = currentEnergy + e;
            }
            if (lufaskill.lufaEnHealLevel > 0)
            {

                // The counter grows by the full e even when the gain was clamped; at 95/100
                // energy, gaining 10 adds 10 to the counter but only 5 energy.
                lufaskill.enhealCounter += e;
                // Fires only when strictly above 50 and keeps the remainder, so one call yields at
                // most one heal even if e exceeds 100.
                if (lufaskill.enhealCounter > 50)
                {
                    lufaskill.enhealCounter -= 50;
                    // With maxHealth 1000 and lufaEnHealLevel 2: floor(1000 × 0.035) = 35 health.
                    float heal = Mathf.FloorToInt(maxHealth * (0.025f + 0.005f * lufaskill.lufaEnHealLevel));
                    // Clamped so the amount reported to SealManagment matches the health actually
                    // restored.
                    if (currentHealth + heal > maxHealth)
                    {
                        heal = maxHealth - currentHealth;
                    }
                    currentHealth += heal;
                    GetComponent<SealManagment>().GainHeal(heal);
                }
            }
        }
    }
    /// <summary>
    /// Zeroes velocity only on the first call; after that ReceiveDir keeps the character still
    /// until AtkResume.
    /// </summary>
    public void AtkRoot()
    {
        if (!rooting)
        {
            rooting = true;
            rigid.velocity = Vector3.zero;
        }
    }

    public void AtkResume()
    {
        rooting = false;
    }

    /// <summary>
    /// Unlike Slow, this does not cancel a pending Free, so whichever scheduled Free fires first
    /// restores maxSpd.
    /// </summary>
    public void Root(float t)
    {
        currentSpd = 0;
        Invoke("Free", t);
    }

    public void SlowInTime(float t)
    {
        StartCoroutine(DecreseSpd(t));
    }
    /// <summary>
    /// Each frame, Lerp(currentSpd, 0, deltaTime) shrinks speed by the deltaTime fraction; after t
    /// seconds speed is forced to 0 and Free is scheduled 0.5 s later. Yielding a float waits one
    /// frame.
    /// </summary>
    IEnumerator DecreseSpd(float t)
    {
        float startTime = Time.time;
        while (Time.time < startTime + t)
        {
            currentSpd = Mathf.Lerp(currentSpd, 0, Time.deltaTime);
            yield return Time.deltaTime;
        }
        currentSpd = 0;
        // Both branches schedule Free in 0.5 s; cancelling first leaves only this call pending.
        if (IsInvoking("Free"))
        {
            CancelInvoke("Free");
            Invoke("Free", 0.5f);
        }
        else
        {
            Invoke("Free", 0.5f);
        }
    }

    /// <summary>
    /// Halves speed relative to maxSpd rather than current speed, and replaces any pending Free so
    /// the latest slow's duration decides when speed returns.
    /// </summary>
    public void Slow(float t)
    {
        currentSpd = maxSpd * 0.5f;
        if (IsInvoking("Free"))
        {
            CancelInvoke("Free");
            Invoke("Free", t);
        }
        else
        {
            Invoke("Free", t);
        }
    }

    /// <summary>
    /// Restores full speed no matter which effect scheduled it.
    /// </summary>
    void Free()
    {
        currentSpd = maxSpd;
    }
    /// <summary>
    /// Refreshes the buff to 5 s if it already exists, otherwise adds it; the same pattern is
    /// repeated for each essential below.
    /// </summary>
    public void GainValorEssential()
    {
        if (buffManager.BuffExist("ValorEssential"))
        {
            buffManager.RefreshBuff("ValorEssential",5);
        }
        else
        {
            buffManager.GainBuff(1, "ValorEssential", 5f, 1.1f, 0);
        }
    }
    public void GainJusticeEssential()
    {
        if (buffManager.BuffExist("JusticeEssential"))
        {
            buffManager.RefreshBuff("JusticeEssential", 5f);
        }
        else
        {
            buffManager.GainBuff(2, "JusticeEssential", 5f, 1.1f, 0);
        }
    }
    int essentialHeal;
    /// <summary>
    /// Each refresh adds 5 more heal ticks, but InvokeRepeating starts only on the first gain.
    /// Gained, then refreshed after 2 ticks, the counter goes 5 → 3 → 8, for 10 ticks in total.
    /// Ticks run on their own counter, not the buff's duration.
    /// </summary>
    public void GainFortitudeEssential()
    {
        if (buffManager.BuffExist("FortitudeEssential"))
        {
            buffManager.RefreshBuff("FortitudeEssential", 5f);
            essentialHeal += 5;
        }
        else
        {
            essentialHeal = 5;
            buffManager.GainBuff(5, "FortitudeEssential", 5f, 0, 0);
            //heal 1% every 1 sec for 5 sec
            InvokeRepeating("EssentialHeal", 1, 1);
        }
    }
    float essentialEnergy;
    /// <summary>
    /// Same pattern as Fortitude with energy: each gain or refresh adds 25, drained 5 per
    /// one-second tick, so one gain gives 5 ticks.
    /// </summary>
    public void GainWisdomEssnetial()
    {
        if (buffManager.BuffExist("WisdomEssential"))
        {
            buffManager.RefreshBuff("WisdomEssential", 5);
            essentialEnergy += 25;
        }
        else
        {
            essentialEnergy = 25;
            buffManager.GainBuff(4, "WisdomEssential", 5f, 0, 0);
            //gain 5 energy every 1 sec for 5 sec
            InvokeRepeating("EssentialGainEnergy", 1, 1);
        }
    }
    public void GainHopeEssential()
    {
        if (buffManager.BuffExist("HopeEssential"))
        {
            buffManager.RefreshBuff("HopeEssential", 5f);
        }
        else
        {
            buffManager.GainBuff(6, "HopeEssential", 5f, 0, 0);
            //take 10% less damage
        }
    }
    /// <summary>
    /// Each tick heals 1% of maxHealth, clamped to max, and stops the repeat when the tick counter
    /// reaches exactly zero.
    /// </summary>
    void EssentialHeal()
    {
        essentialHeal--;
        if (currentHealth + (maxHealth * 0.01f) >= maxHealth)
        {
            currentHealth = maxHealth;
        }
        else
        {
            currentHealth += (maxHealth * 0.01f);
        }
        if(essentialHeal == 0)
        {
            CancelInvoke("EssentialHeal");
        }
    }
    void EssentialGainEnergy()
    {
        // The counter only moves in steps of 5 from multiples of 25, so the exact float comparison
        // with 0 is reached.
        essentialEnergy -= 5;
        GainEnergy(5);
        if(essentialEnergy == 0)
        {
            CancelInvoke("EssentialGainEnergy");
        }
    }
    /// <summary>
    /// Base multiplier is 1.25; powerArrowLevel replaces it, and dmgArrowLevel, checked later,
    /// overrides both. With damage 10, buff factors 1 and dmgArrowLevel 2: 1.4 × 10 = 14.
    /// powerLevel[4] 5 at half energy with seal 0 gives × 1.05 = 14.7, then the roll and floor give
    /// 13 to 15.
    /// </summary>
    public float GetArrowDamage()
    {
        float totalDamage = 1.25f * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill1Amount();
        if (herlskill.powerArrowLevel > 0)
        {
            totalDamage = (1.5f + herlskill.powerArrowLevel * 0.05f) * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill1Amount();
        }
        if (herlskill.dmgArrowLevel > 0)
        {
            totalDamage = (1.3f + herlskill.dmgArrowLevel * 0.05f) * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill1Amount();
        }
        float ratio = currentEnergy / maxEnergy;
        if (activeMight)
        {
            // powerLevel[4] scales with the current energy ratio, while powerLevel[1] below is
            // flat; each is strengthened 10% per matching seal level.
            totalDamage *= (1f + charaData.currentHerl.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
            totalDamage *= (1f + charaData.currentHerl.powerLevel[1] * 0.02f * (1 + charaData.currentSeal[0] * 0.1f));
        }
        if (buffManager.BuffExist("ArrowBoost"))
        {
            // Each arrow spends one ArrowBoost count, passed as a count change of -1, for 1.5x
            // damage.
            buffManager.RefreshBuff("ArrowBoost",false,0,-1);
            totalDamage *= 1.5f;
        }
        // An arrow spends one ReloadSystem count for 1.15x damage, and only when at least one is
        // available.
        if (buffManager.BuffExist("ReloadSystem")&&buffManager.GetCount("ReloadSystem")>=1)
        {
            buffManager.RefreshBuff("ReloadSystem", false, 0, -1);
            totalDamage *= 1.15f;
        }
        // Rolls uniformly within ±5% and floors, so the result is a whole number.
        totalDamage = Mathf.Floor(Random.Range(totalDamage * 0.95f, totalDamage * 1.05f));

        return totalDamage;
    }

    /// <summary>
    /// Base multiplier is 4. dmgChargeLevel takes priority over rockmanLevel because of the
    /// else-if; dmgChargeLevel 3 gives 4.8x.
    /// </summary>
    public float GetChargeDamage()
    {
        float totalDamage = 4 * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill2Amount();
        if (herlskill.dmgChargeLevel > 0)
        {
            totalDamage = (4.5f+ 0.1f * herlskill.dmgChargeLevel) * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill2Amount();
        }
        else if (herlskill.rockmanLevel > 0)
        {
            totalDamage = (4 + 0.1f * herlskill.rockmanLevel) * damage * buffManager.GetAllDamageAmount() * buffManager.GetSkill2Amount();
        }
        float ratio = currentEnergy / maxEnergy;
        if (activeMight)
        {
            totalDamage *= (1f + charaData.currentHerl.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
            totalDamage *= (1f + charaData.currentHerl.powerLevel[2] * 0.02f * (1 + charaData.currentSeal[1] * 0.1f));
        }
        // A charge needs 3 ReloadSystem counts, or 1 with laserChargeLevel; with fewer, nothing is
        // spent and no bonus applies.
        if (buffManager.BuffExist("ReloadSystem"))
        {
            int c = 3;
            if (herlskill.laserChargeLevel > 0)
            {
                c = 1;
            }
            if (buffManager.GetCount("ReloadSystem") >= c )
            {
                buffManager.RefreshBuff("ReloadSystem", false, 0, -c);
                totalDamage *= 1.15f;
            }
        }
        totalDamage = Mathf.Floor(Random.Range(totalDamage * 0.95f, totalDamage * 1.05f));

        return totalDamage;
    }

    /// <summary>
    /// The energy check runs on current energy, so callers must ask before paying the cost. With
    /// damage 10, enough energy, marktype 1, skill1Bonus 0.5 and punchBonusLevel 1: 10 × 1.5 = 15,
    /// × 1.5 = 22.5, plus 10 × 0.3 = 25.5 before buffs.
    /// </summary>
    public float GetPunchDamage(int marktype)
    {
        float totalDamage = damage;
        if (currentEnergy > skill1EN)
        {
            totalDamage *= 1.5f;
            if (marktype == 1)
            {
                totalDamage *= (1 + skill1Bonus);
            }
            if (lufaskill.punchBonusLevel > 0)
            {
                // The level bonus is added from base damage, so the mark multiplier does not grow
                // it.
                totalDamage += damage * (0.2f + lufaskill.punchBonusLevel * 0.1f);
            }
        }
        totalDamage = totalDamage * buffManager.GetAllDamageAmount() * buffManager.GetSkill1Amount();
        float ratio = currentEnergy / maxEnergy;
        if (activeMight)
        {
            totalDamage *= (1f + charaData.currentLufa.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
            totalDamage *= (1f + charaData.currentLufa.powerLevel[1] * 0.02f * (1 + charaData.currentSeal[0] * 0.1f));
        }
        if (buffManager.BuffExist("EnRecoveryAura"))
        {
            // 1.1x for the first count plus 0.02 for each extra; a count of 3 gives 1.14x.
            totalDamage *= (1.1f + (buffManager.GetCount("EnRecoveryAura")-1) * 0.02f);
        }
        totalDamage = Mathf.Floor(Random.Range(totalDamage * 0.95f, totalDamage * 1.05f));

        return totalDamage;
    }

    /// <summary>
    /// Builds on aoeDamage, which LufaUseSkill2 sets from the energy spent, so it must be read
    /// after that call.
    /// </summary>
    public float GetAOEDamage()
    {
        float totalDamage = aoeDamage * buffManager.GetAllDamageAmount() * buffManager.GetSkill2Amount();
        float ratio = currentEnergy / maxEnergy;
        if (activeMight)
        {
            totalDamage *= (1f + charaData.currentLufa.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
            totalDamage *= (1f + charaData.currentLufa.powerLevel[2] * 0.02f * (1 + charaData.currentSeal[1] * 0.1f));
        }
        if (lufaskill.aoeBonusLevel > 0)
        {
            totalDamage *= (1.2f + lufaskill.aoeBonusLevel * 0.1f);
        }
        if (buffManager.BuffExist("EnRecoveryAura"))
        {
            totalDamage *= (1.1f + (buffManager.GetCount("EnRecoveryAura") - 1) * 0.02f);
        }
        totalDamage = Mathf.Floor(Random.Range(totalDamage * 0.95f, totalDamage * 1.05f));

        return totalDamage;
    }
    /// <summary>
    /// Same as GetDamage but with no random roll or floor. Only the energy-ratio power term
    /// applies, taken from whichever sprite is active. Skill 0 applies no skill factor.
    /// </summary>
    public float GetAvargeDamage(int skill) //for effect
    {
        float totalDamage = damage * buffManager.GetAllDamageAmount();
        float ratio = currentEnergy / maxEnergy;
        if (lufaSprite.activeSelf && activeMight)
        {
            totalDamage *= (1f + charaData.currentLufa.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
        }
        else if(herlSprite.activeSelf && activeMight)
        {
            totalDamage *= (1f + charaData.currentHerl.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
        }
        if (buffManager.BuffExist("EnRecoveryAura"))
        {
            totalDamage *= (1.1f + (buffManager.GetCount("EnRecoveryAura") - 1) * 0.02f);
        }
        if (skill == 1)
        {
            totalDamage *= buffManager.GetSkill1Amount();
        }
        else if (skill == 2)
        {
            totalDamage *= buffManager.GetSkill2Amount();
        }
        return totalDamage;
    }

    public float GetDamage(int skill)
    {
        float totalDamage = damage * buffManager.GetAllDamageAmount();
        float ratio = currentEnergy / maxEnergy;
        if (lufaSprite.activeSelf && activeMight)
        {
            totalDamage *= (1f + charaData.currentLufa.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
        }
        else if (herlSprite.activeSelf && activeMight)
        {
            totalDamage *= (1f + charaData.currentHerl.powerLevel[4] * 0.02f * ratio * (1 + charaData.currentSeal[3] * 0.1f));
        }
        if (buffManager.BuffExist("EnRecoveryAura"))
        {
            totalDamage *= (1.1f + (buffManager.GetCount("EnRecoveryAura") - 1) * 0.02f);
        }
        if (skill == 1)
        {
            totalDamage *= buffManager.GetSkill1Amount();
        }
        else if (skill == 2)
        {
            totalDamage *= buffManager.GetSkill2Amount();
        }
        totalDamage = Mathf.Floor(Random.Range(totalDamage * 0.95f, totalDamage * 1.05f));

        return totalDamage;
    }

    public void GainJusticeBuff(float ratio)
    {
        justiceBuffEffect.SetActive(true);
        // Restarts the scale pulse by coroutine name each time the buff is gained.
        StartCoroutine("ShowJusticeBuff");
        // Saves the unbuffed damage for CancelJusticeBuff to restore after 15 seconds; a buff still
        // running is ended first, so a second one refreshes it. A FervorUp that lands during those
        // 15 seconds adds to the buffed value, and that increase is lost when the saved value is
        // written back.
        if (IsInvoking("CancelJusticeBuff"))
        {
            CancelInvoke("CancelJusticeBuff");
            damage = tempDamage;
        }
        tempDamage = damage;
        // Ratio 0.2 on damage 50 gives 60 for 15 s, after which 50 is written back.
        damage *= 1 + ratio;
        Invoke("CancelJusticeBuff", 15f);
    }
    /// <summary>
    /// Scales the effect from 1 to 1.2 over 0.2 s and back over 0.3 s, then sets exactly 1, because
    /// the last frame's lerp can stop short.
    /// </summary>
    IEnumerator ShowJusticeBuff()
    {
        float startTime = Time.time;

        while (Time.time < startTime + 0.2f)
        {
            justiceBuffEffect.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.2f, 1.2f, 1.2f), (Time.time - startTime) / 0.2f);
            yield return null;
        }
        startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            justiceBuffEffect.transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), Vector3.one, (Time.time - startTime) / 0.3f);
            yield return null;
        }
        justiceBuffEffect.transform.localScale = Vector3.one;
    }
    void CancelJusticeBuff()
    {
        justiceBuffEffect.SetActive(false);
        damage = tempDamage;
    }
    /// <summary>
    /// Fully heals and permanently adds feverAtk to damage. The text switches to red "Climax!" only
    /// when fervorLevel is exactly 10.
    /// </summary>
    public void FervorUp()
    {
        if (scenarioData.fervorLevel == 10f)
        {
            levelupTextEffect.GetComponent<Text>().text = "Climax!";
            levelupTextEffect.GetComponent<Text>().color = new Color(1f, 0, 0, 1);
        }
        SoundManager.instance.PlaySingleSFX(levelSound);
        levelupTextEffect.SetActive(true);
        levelupEffect.Play();
        damage += feverAtk;
        currentHealth = maxHealth;
    }
    /// <summary>
    /// Returns the energy amount the AoE is treated as using, and sets aoeDamage for GetAOEDamage.
    /// With the FreeAoe buff it reports 50 without touching energy. A count is spent and aoeDamage
    /// set to full damage only when the count is above 0; otherwise aoeDamage keeps its previous
    /// value.
    /// </summary>
    public float LufaUseSkill2()
    {
        float consumed = 0;
        if (buffManager.BuffExist("FreeAoe"))
        {
            consumed = 50f;
            if(buffManager.GetCount("FreeAoe") > 0)
            {
                buffManager.RefreshBuff("FreeAoe",false,0,-1);
                aoeDamage = damage;
            }
        }
        else if(currentEnergy > 0)
        {
            // With encostDown the AoE counts as a full 50 at full damage, but takes only 25
            // energy, or whatever remains below 25.
            if (encostDown)
            {
                consumed = 50f;
                aoeDamage = damage; 
                if(currentEnergy >= 25f)
                {
                    currentEnergy -= 25f;
                }
                else
                {
                    currentEnergy -= currentEnergy;
                }
            }
            else
            {
                // Spends the remainder above the last multiple of 50: at 120 energy it spends 20
                // and, without aoeRangeLevel, deals 0.4 × damage. At 100 the remainder is 0, so it
                // spends a full 50.
                consumed = currentEnergy % 50f;
                if(consumed == 0)
                {
                    consumed = 50f;
                }
                if (lufaskill.aoeRangeLevel > 0)
                {
                    aoeDamage = damage;
                }
                else
                {
                    aoeDamage = damage * (consumed / 50);
                }
                currentEnergy -= consumed;
                // ThornEnRecovery is added only when absent; an existing one is not refreshed
                // here.
                if(thornEnSwitch && !buffManager.BuffExist("ThornEnRecovery") )
                {
                    buffManager.GainBuff(4, "ThornEnRecovery", 5, 0, 0);
                }
            }
            // Adds the reported consumption, so the encostDown path counts 50 here; at most one
            // ElectroOn per call.
            if (electroSensor.activeSelf)
            {
                energyConsumed += consumed;
                if(energyConsumed >= 50)
                {
                    energyConsumed -= 50;
                    electroSensor.GetComponent<ElectroSensor>().ElectroOn();
                }
            }
        }
        else
        {
            consumed = 0;
        }
        return consumed;
    }
    /// <summary>
    /// Acts only when the preceding LufaUseSkill1 paid its cost; the caller must run LufaUseSkill1
    /// before this. Each paid hit first heals through gotHeal(5).
    /// </summary>
    public void Skill1Hit()
    {
        //punch triggered things
        if (skill1Consumed)
        {
            gotHeal(5);
            if (shockwaveSwitch)
            {
                if (!buffManager.BuffExist("ShockWaveStack"))
                {
                    // ShockWaveStack starts at 1 and gains one per paid hit up to 15.
                    buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "ShockWaveStack", 0, 0, 1);
                }
                else if (buffManager.GetCount("ShockWaveStack") < 15)
                {
                    buffManager.RefreshBuff("ShockWaveStack", false, 0, +1);
                }
            }
            if (freeAoeSwitch)
            {
                // Each 50 energy spent by punches grants FreeAoe charges: 2 on a new buff, +2
                // below 5, +1 at 5, and none at 6. The 50 is used up even at the cap.
                skill1EnConsumed += skill1EN;
                if(skill1EnConsumed >= 50)
                {
                    skill1EnConsumed -= 50;
                    if (!buffManager.BuffExist("FreeAoe"))
                    {
                        buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "FreeAoe", 0, 0, 2);
                    }
                    else if (buffManager.GetCount("FreeAoe") < 6)
                    {
                        if (buffManager.GetCount("FreeAoe") == 5)
                        {
                            buffManager.RefreshBuff("FreeAoe", false, 0, +1);
                        }
                        else
                        {
                            buffManager.RefreshBuff("FreeAoe", false, 0, +2);
                        }
                    } 
                }
            }
            if (punchTriggerAoe)
            {
                if (!buffManager.BuffExist("AoeEnhence"))
                {
                    // AoeEnhence starts at 1.05x with count 1. Each later hit below count 5 sets
                    // amount 1 + 0.05 × (c + 1) and adds one, so count 2 becomes 1.15x with count
                    // 3. At 5 it is refreshed with 0 and 0 passed.
                    buffManager.GainBuff(2, "AoeEnhence", 10, 1.05f, 1);
                }
                else if (buffManager.BuffExist("AoeEnhence") )
                {
                    int c = buffManager.GetCount("AoeEnhence");
                    if (c < 5)
                    {
                        buffManager.RefreshBuff("AoeEnhence",true, 1 + (0.05f *(c + 1)), 1);
                    }
                    else if (c == 5)
                    {
                        buffManager.RefreshBuff("AoeEnhence", true, 0, 0);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets skill1Consumed, which Skill1Hit reads. A negative cost grants energy; too little energy
    /// marks the punch as unpaid.
    /// </summary>
    public void LufaUseSkill1()
    {
        if(skill1EN < 0)
        {
            skill1Consumed = true;
            GainEnergy(-skill1EN);
        }
        else if (currentEnergy >= skill1EN)
        {
            skill1Consumed = true;
            currentEnergy -= skill1EN;
            // Electro sensor progress counts only energy actually spent, not energy granted by a
            // negative cost.
            if (electroSensor.activeSelf)
            {
                energyConsumed += skill1EN;
                if (energyConsumed >= 50)
                {
                    energyConsumed -= 50;
                    electroSensor.GetComponent<ElectroSensor>().ElectroOn();
                }
            }
        }
        else
        {
            skill1Consumed = false;
        }
    }

    /// <summary>
    /// Hides both sprites by alpha instead of deactivating them, so Awake's choice of active sprite
    /// stays intact; ShowCharacter sets alpha back to 1.
    /// </summary>
    public void FirstRoomSituation()
    {
        lufaSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        herlSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        selfShadow.SetActive(false);
    }

    public void StartingAnim()
    {
        Invoke("PlayFallenSound", 0.75f);
        startAnim.gameObject.SetActive(true);
    }

    void PlayFallenSound()
    { 
        SoundManager.instance.PlaySingleUISFX(fallenSound);
        SoundManager.instance.PlaySingleUISFX(fallenSound);
    }

    public void ShowCharacter()
    {
        lufaSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        herlSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        selfShadow.SetActive(true);
        startAnim.gameObject.SetActive(false);
    }
    /// <summary>
    /// Fully heals, clears the shield and stops the active sprite's attacks; gotDamage also calls
    /// it on death.
    /// </summary>
    public void StopAttack()
    {
        currentHealth = maxHealth;
        shieldAmount = 0;
        if (lufaSprite.activeSelf)
        {
            lufaSprite.GetComponent<LufaAttackController>().StopAttackRepeat();
        }
        else if (herlSprite.activeSelf)
        {
            herlSprite.GetComponent<HerlAttackController>().CancelAllAttack();
        }
    }
    private void Awake()
    {
        immortal = false;
        startAnim.gameObject.SetActive(false);
        // Creed[0] widens the dark overlay and eyesight: level 3 gives scale 1.3 and eyesight 3.9.
        if (GameObject.Find("DataHolder"))
        {
            scenarioData = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
            charaData = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            dark.transform.localScale = new Vector3(1 + 0.1f * charaData.currentCreed[0], 1 + 0.1f * charaData.currentCreed[0],1);
            eyesight = 3f * (1 + 0.1f * charaData.currentCreed[0]);
            if (charaData.GetActiveCharacter() == 1)
            {
                lufaSprite.SetActive(true);
                herlSprite.SetActive(false);
            }
            else
            {
                lufaSprite.SetActive(false);
                herlSprite.SetActive(true);
            }
            // Applies only outside challenge mode.
            if(!scenarioData.isChallenge && GameObject.Find("DataHolder").GetComponent<MapList>().GetCurrentRoom().MapID == 2 &&
                !GameObject.Find("DataHolder").GetComponent<MapList>().GetCurrentRoom().Completed)
            {
                //활성 근황 비활성화
                activeMight = false;
            }
            // Challenge mode applies its own fixed multipliers in place of all creed bonuses
            // below.
            if(scenarioData.isChallenge)
            {
                damage *= 1.15f;
                maxSpd *= 1.15f;
                currentSpd = maxSpd;
                defBonus = true;
                maxHealth *= 1.25f;
                fervor_on_hit *= 1.3f;
                feverAtk = Mathf.Ceil(feverAtk * 1.3f);
            }
            else
            {
                if (charaData.currentCreed[0] == 5)
                {
                    damage *= 1.15f;
                }
                if (charaData.currentCreed[2] > 0)
                {
                    fervor_on_hit *= 1.05f + 0.05f * charaData.currentCreed[2];
                    if (charaData.currentCreed[2] == 5)
                    {
                        maxHealth *= 1.25f;
                    }
                }

                if (charaData.currentCreed[6] == 5)
                {
                    defBonus = true;
                }
                if (charaData.currentCreed[8] > 0)
                {
                    // Rounded up: creed[8] at 2 gives 2 × 1.15 = 2.3, so 3. Challenge mode gives 2
                    // × 1.3 = 2.6, also 3.
                    feverAtk = Mathf.Ceil(feverAtk * (1.05f + 0.05f * charaData.currentCreed[8]));
                    if (charaData.currentCreed[8] == 5)
                    {
                        maxSpd *= 1.15f;
                        currentSpd = maxSpd;
                    }
                }
            }
            // Rebuilds the damage earned from fervor levels once at least one map is completed,
            // using the already scaled feverAtk.
            if(scenarioData.completedMap >0)
            {
                damage += scenarioData.fervorLevel * feverAtk;
            }
            // powerLevel[3] raises maxHealth by 2% per level, strengthened by seal[2], and is
            // floored to a whole number.
            if (activeMight)
            {
                if (charaData.GetActiveCharacter() == 1)
                {
                    maxHealth *= (1f + charaData.currentLufa.powerLevel[3] * 0.02f * (1 + charaData.currentSeal[2] * 0.1f));
                    maxHealth = Mathf.Floor(maxHealth);
                }
                else if (charaData.GetActiveCharacter() == 2)
                {
                    maxHealth *= (1f + charaData.currentHerl.powerLevel[3] * 0.02f * (1 + charaData.currentSeal[2] * 0.1f));
                    maxHealth = Mathf.Floor(maxHealth);
                }
            }
        }
        else
        {
            activeMight = false;
        }
        // Runs even without a DataHolder, using whichever sprite is active in the scene.
        if (lufaSprite.activeSelf)
        {
            subcharacter.SetSubCharacter(2);
            charaAnim = lufaSprite.GetComponent<Animator>();
            lufaHead.SetActive(true);
            herlHead.SetActive(false);
            lufaBtnSum.SetActive(true);
            herlBtnSum.SetActive(false);
            startLufa.SetActive(true);
            startHerl.SetActive(false);
            spritedeadSum.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(herlSprite.activeSelf)
        {
            subcharacter.SetSubCharacter(1);
            // Herl trades health for speed: 1000 maxHealth becomes 800, and speed is raised 10%.
            maxSpd *= 1.1f;
            maxHealth *= 0.8f;
            maxHealth = Mathf.Floor(maxHealth);
            charaAnim = herlSprite.GetComponent<Animator>();
            lufaHead.SetActive(false);
            herlHead.SetActive(true);
            herlBtnSum.SetActive(true);
            lufaBtnSum.SetActive(false);
            startLufa.SetActive(false);
            startHerl.SetActive(true);
            wireSum.SetActive(false);
            chargeSum.SetActive(true);
            spritedeadSum.transform.GetChild(1).gameObject.SetActive(true);
        }
        // Components are fetched only here, and current speed and health are set from the maxima
        // after every scaling step above.
        lufaskill = GetComponent<LufaSkillManager>();
        herlskill = GetComponent<HerlSkillManager>();
        rigid = GetComponent<Rigidbody>();
        currentSpd = maxSpd;
        currentHealth = maxHealth;
        healthBar.maxValue = maxHealth;
    }
    /// <summary>
    /// Ends the post-hit immortality and resets speed to maxSpd, which also drops any slow active
    /// at that moment.
    /// </summary>
    void CancelImmortal()
    {
        immortalEffect.SetActive(false);
        currentSpd = maxSpd;
    }
    /// <summary>
    /// Grants 10 energy and spawns a copy of the explosion template at the template's position,
    /// carrying the unrolled GetAvargeDamage(0) value.
    /// </summary>
    void CreateExplosion()
    {
        GainEnergy(10f);
        GameObject obj = Instantiate(thornexplosionEffect);
        obj.transform.localPosition = thornexplosionEffect.transform.position;
        obj.transform.localRotation = thornexplosionEffect.transform.rotation;
        obj.GetComponent<ADThrornExplosion>().thisDamage = GetAvargeDamage(0);
        obj.SetActive(true);
        
    }
    /// <summary>
    /// Takes 2% of current rather than max health, so each tick hurts less as health falls. Its
    /// death path, unlike gotDamage's, neither calls Stay nor StopAttack.
    /// </summary>
    public void gotThornDamage ()
    {
        if (!immortal && !isDead && !immortalEffect.activeSelf)
        {
            currentHealth -= currentHealth * 0.02f;
            if (currentHealth <= 0 && !isDead)
            {
                isDead = true;
                currentHealth = 0;
                GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().uiCanvas.SetActive(false);
                GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().atkArrow.SetActive(false);
                GetComponent<Collider>().isTrigger = true;
                SoundManager.instance.PlaySingleSFX(deadSound);
                StartCoroutine("Dying");
                if (lufaSprite.activeSelf)
                {
                    lufaSprite.GetComponent<LufaAttackController>().StopAttackRepeat();
                }
                else if (herlSprite.activeSelf)
                {
                    herlSprite.GetComponent<HerlAttackController>().StopShootRepeat();
                }
            }
        }
    }
    /// <summary>
    /// The local damage hides the damage field. Reductions apply in order: power[5], HopeEssential,
    /// defBonus, immortalSwitch, Boss2Buff, then shield. 100 with power[5] 5 and seal 0 gives 90;
    /// Hope brings it to 81, defBonus to 68.85, and a 50 shield leaves 18.85.
    /// </summary>
    public void gotDamage(float dmg)
    {
        float damage = dmg;
        if (!immortal && !isDead && !immortalEffect.activeSelf)
        {
            if (lufaSprite.activeSelf&&charaData!=null )
            {
                damage *= (1-charaData.currentLufa.powerLevel[5] * 0.02f *(1 + charaData.currentSeal[4] * 0.1f));
            }
            else if (herlSprite.activeSelf&&charaData != null )
            {
                damage *= (1 - charaData.currentHerl.powerLevel[5] * 0.02f * (1 + charaData.currentSeal[4] * 0.1f));
            }
            if(buffManager.BuffExist("HopeEssential"))
            {
                damage *= 0.9f;
            }
            if (defBonus)
            {
                damage *= 0.85f;
            }
            if (immortalSwitch)
            {
                damage *= 2f;
            }
            if (buffManager.BuffExist("Boss2Buff"))
            {
                damage *= 0.5f;
            }
            // A shield that covers the hit absorbs it fully; otherwise it is used up and the rest
            // goes through.
            if(shieldAmount > 0)
            {
                if(shieldAmount >= damage)
                {
                    shieldAmount -= damage;
                    damage = 0;
                    FloatingNumberManager.instance.PopNumber("ABSORB!", transform.position, true, false, false);
                }
                else if(shieldAmount < damage)
                {
                    damage -= shieldAmount;
                    shieldAmount =0;
                }
            }
            // Exp, effects and buffs trigger only for damage that got past the shield.
            if(damage > 0)
            {
                if (GameObject.Find("DataHolder"))
                {
                    scenarioData.GainExp(fervor_on_hit, false);
                }
                // After the doubled hit, immortalEffect blocks further damage for 2 s and speed is
                // raised 1.25x until CancelImmortal.
                if (immortalSwitch)
                {
                    immortalEffect.SetActive(true);
                    Invoke("CancelImmortal", 2f);
                    buffManager.GainBuff(6, "RunSpeed", 2f, 0, 0);
                    currentSpd *= 1.25f;
                }
                damageEffect.Play();
                currentHealth -= damage;
                FloatingNumberManager.instance.PopNumber(Mathf.Floor(damage).ToString(), transform.position, false, false, true);
                //buff managment
                if (buffManager.BuffExist("ThornEnRecovery") && !IsInvoking("CreateExplosion"))
                {
                    // At most one explosion is pending at a time, fired 0.5 s after the hit.
                    Invoke("CreateExplosion",0.5f);
                }
                // DamageOnHit's amount is 1 plus the fraction of maxHealth taken, and its count is
                // that percentage rounded up. With maxHealth 1000, a 120 hit gives 1.12 and count
                // 12. A following 250 hit brings the total to 370, capped at 300, giving 1.3 and
                // count 30, so 18 is added.
                if (buffManager.BuffExist("GainDamageOnHit"))
                {
                    //refresh buff
                    if (!buffManager.BuffExist("DamageOnHit"))
                    {
                        //just first
                        damageTaken = 0;
                        damageTaken += damage;
                        if (damageTaken >= maxHealth * 0.3f)
                        {
                            damageTaken = maxHealth * 0.3f;
                        }
                        int cntchange = Mathf.CeilToInt(damageTaken / maxHealth * 100);
                        buffManager.GainBuff(0, "DamageOnHit", 5f, 1 + damageTaken / maxHealth, cntchange);
                    }
                    else
                    {
                        int beforecount = buffManager.GetCount("DamageOnHit");
                        damageTaken += damage;
                        if (damageTaken >= maxHealth * 0.3f)
                        {
                            damageTaken = maxHealth * 0.3f;
                        }
                        int cntchange = Mathf.CeilToInt(damageTaken / maxHealth * 100);
                        buffManager.RefreshBuff("DamageOnHit", true, 1 + damageTaken / maxHealth, cntchange - beforecount);
                    }
                }
                lufaskill.IncreseDamageAmount(damage);
                transform.gameObject.GetComponent<SealManagment>().GainValor(damage);
            }
            // Checked even when a shield took the whole hit.
            if (currentHealth <= 0 && !isDead)
            {
                isDead = true;
                Stay();
                currentHealth = 0;
                GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().uiCanvas.SetActive(false);
                GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().atkArrow.SetActive(false);
                rigid.isKinematic = true;
                GetComponent<Collider>().isTrigger = true;
                // The death sound is skipped in challenge mode.
                if(scenarioData == null || !scenarioData.isChallenge)
                {
                    SoundManager.instance.PlaySingleUISFX(deadSound);
                }
                StartCoroutine("Dying");
                StopAttack();
            }
        }
    }
    /// <summary>
    /// After 0.5 s fades the active sprite and shows the dead panel, whose child was switched on in
    /// Awake.
    /// </summary>
    IEnumerator Dying()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("FadeOut", charaAnim.GetComponent<SpriteRenderer>());
        spritedeadSum.SetActive(true);
    }
    /// <summary>
    /// Each frame lerps from the sprite's current colour, so the fade speeds up as it goes.
    /// </summary>
    IEnumerator FadeOut(SpriteRenderer sprite)
    {
        float fadeTime = 0.5f;
        float startTime = Time.time;

        while (Time.time < startTime + fadeTime)
        {
            sprite.color = Color.Lerp(sprite.color, new Color(1f, 1f, 1f, 0f), (Time.time - startTime) / fadeTime);
            yield return null;
        }
    }
    /// <summary>
    /// Restores ratio × maxHealth, clamped to max, but reports the unclamped amount raised by
    /// lufahealLevel. With ratio 0.1, maxHealth 500 and level 2, it heals 50 and reports 65.
    /// </summary>
    public void gotNormalHeal(float ratio)
    {
        float heal = ratio * maxHealth;
        if (currentHealth + heal >= maxHealth)
        {
            currentHealth = maxHealth;
        }
        else
        {
            currentHealth += heal;
        }
        if (lufaskill.lufahealLevel > 0)
        {
            heal *= 1.2f + lufaskill.lufahealLevel * 0.05f;
        }
        lufaskill.GainHeal(heal);
        GetComponent<SealManagment>().GainHeal(heal);
    }
    /// <summary>
    /// en / 5 × maxHealth × basichealRatio, floored, then capped by maxhealRatio and by missing
    /// health. With en 5, maxHealth 1000 and ratio 0.02, it heals 20.
    /// </summary>
    public void gotHeal(float en)
    {
        float heal = Mathf.FloorToInt(en/ 5 * maxHealth * basichealRatio);
        if(heal > maxHealth * maxhealRatio)
        {
            heal = maxHealth * maxhealRatio;
        }
        if (currentHealth + heal > maxHealth)
        {
            heal = maxHealth - currentHealth;
        }
        currentHealth += heal;
        lufaskill.GainHeal(heal);
        GetComponent<SealManagment>().GainHeal(heal);
    }



    /// <summary>
    /// Stops running and attacks, and blocks movement for 0.5 s; a repeat while FreeFromCC is
    /// pending does not extend it.
    /// </summary>
    public void GotCrowdControl()
    {
        isCced = true;
        charaAnim.SetBool("run", false);
        if(lufaSprite.activeSelf)
        {
            lufaSprite.GetComponent<LufaAttackController>().StopAttackRepeat();
        }
        else if(herlSprite.activeSelf)
        {
            herlSprite.GetComponent<HerlAttackController>().StopShootRepeat();
        }
        if(!IsInvoking("FreeFromCC"))
        {
            Invoke("FreeFromCC", 0.5f);
        }
    }
    void FreeFromCC()
    {
        isCced = false;
    }
    /// <summary>
    /// dir only sets the animator facing; velocity comes from LeftPad.atkDirRatio rotated 45
    /// degrees. Input (1, 0) at speed 3 gives (4.24, 0, -4.24).
    /// </summary>
    public void ReceiveDir(int dir)
    {
        if (!isCced)
        {
            if (dir == 0)
            {
                Stay();
            }
            else
            {
                ChangeDirection(dir);
                if (!rooting)
                {
                    charaAnim.SetBool("run", true);
                    rigid.velocity = new Vector3((LeftPad.atkDirRatio.x * diagonal + LeftPad.atkDirRatio.y * diagonal) * 2 * currentSpd, 0,
                        (LeftPad.atkDirRatio.x * negDiagonal + LeftPad.atkDirRatio.y*diagonal) * 2 * currentSpd);
                }
                else
                {
                    Stay();
                }
            }
        }
       
    }

    /// <summary>
    /// Each frame pushes health to the bar and text, and keeps the "Shield" buff and effect in step
    /// with shieldAmount.
    /// </summary>
    void Update()
    {
        healthBar.value = currentHealth;
        healthText.text = Mathf.Ceil(currentHealth).ToString() + "/" + maxHealth.ToString();
        if (shieldAmount > 0)
        {
            if(!buffManager.BuffExist("Shield"))
            {
                buffManager.GainBuff(6, "Shield", 0, 0, 0);
            }
            shieldEffect.SetActive(true);
        }
        else
        {
            if (buffManager.BuffExist("Shield"))
            {
                buffManager.RemoveBuff("Shield");
            }
            shieldEffect.SetActive(false);
        }
    }
    void Stay()
    {
        rigid.velocity = Vector3.zero;
        charaAnim.SetBool("run", false);
    }

    /// <summary>
    /// Maps eight directions to fixed X/Z steps with 0.7 on diagonals; dir 2 gives (-0.7, -0.7),
    /// and any other value stops the movement.
    /// </summary>
    void Move(int dir)
    {
        switch (dir)
        {
            case 1:
                moveX = -1;
                moveZ = 0;
                break;
            case 2:
                moveX = -0.7f;
                moveZ = -0.7f;
                break;
            case 3:
                moveX = 0;
                moveZ = -1;
                break;
            case 4:
                moveX = 0.7f;
                moveZ = -0.7f;
                break;
            case 5:
                moveX = 1;
                moveZ = 0;
                break;
            case 6:
                moveX = 0.7f;
                moveZ = 0.7f;
                break;
            case 7:
                moveX = 0;
                moveZ = 1;
                break;
            case 8:
                moveX = -0.7f;
                moveZ = 0.7f;
                break;
            default:
                moveX = 0;
                moveZ = 0;
                break;
        }

        charaAnim.SetBool("run", true);
        rigid.velocity = new Vector3(moveX * 2 * currentSpd, 0, moveZ * 2 * currentSpd);
    }
    public void ChangeDirection(int dir)
    {
        charaAnim.SetFloat("Dir", dir);
    }
}
