/*
 * Applies character 1's three chosen powers from the DataHolder at Awake. Each choice and its
 * level become switches and multipliers on the CharaController and the attack detection, and the
 * might icons are tinted to match. The class then runs the timed effects these choices enable:
 * regeneration every 3 seconds, a stacking aura that ticks once a second, a shield earned from
 * damage taken in quick succession, and a heal-over-time that spreads part of each heal over five
 * ticks. Callers outside this class drive AuraOn, IncreseDamageAmount and GainHeal. All of them
 * share the CharaController on the same object and the BuffManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LufaSkillManager : MonoBehaviour {

    public AttackDetection lufaAtk;
    public BuffManager buffManager;

    private CharaController chara;

    public int punchBonusLevel;
    public int punchDOTLevel;
    public int punchAOELevel;
    public int punchRangeLevel;

    public int aoeBonusLevel;
    public int aoeDOTLevel;
    public int aoeAuraLevel;
    public int aoeSkill1BunusLevel;
    public int aoeRangeLevel;


    /// <summary>
    /// Damage taken since the window was last cleared; it resets to 0 when a shield is granted or
    /// when 2 seconds pass without a hit.
    /// </summary>
    public float dmgAmount;
    public int lufahealLevel;
    public int lufashieldLevel;
    public int lufaHOTLevel;
    /// <summary>
    /// Healing still owed by the heal-over-time; each tick subtracts hotTic from it.
    /// </summary>
    private float hotAmount;
    private float hotTic;
    private int hotCount;
    public int lufaEnHealLevel;
    public float enhealCounter;


    private float lufaRecoverRatio;
    public int lufaRecoverLevel;


    public GameObject skill2Effect;

    public GameObject auraEffect;
    public GameObject auraCollider;


    public Image might1;
    public Image might2;
    public Image epi_might1;
    public Image epi_might2;

    /// <summary>
    /// Aura ticks remaining, capped at 5.
    /// </summary>
    private int auracount;

    /// <summary>
    /// Each of the three switches reads powerLevel at the index equal to the chosen option, so the
    /// array must hold indices 1 to 5; options outside 1 to 5 apply nothing.
    /// </summary>
    private void SetLufaSkill()
    {
        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.activePower1) {

            case 1:
                chara.skill1EN += 5.0f;
                punchBonusLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[1];
                might1.color = new Color(1.0f, 0.1f, 0.1f, 1.0f);
                epi_might1.color = new Color(1.0f, 0.1f, 0.1f, 1.0f);
                break;
            case 2:
                lufaAtk.isDot = true;
                punchDOTLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[2];
                might1.color = new Color(1.0f, 1.0f, 0, 1.0f);
                epi_might1.color = new Color(1.0f, 1.0f, 0, 1.0f);
                break;
            case 3:
                lufaAtk.punchAoESwitch = true;
                punchAOELevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[3];
                // The splash ratio grows by 0.05 per level, so level 2 gives 0.35.
                lufaAtk.punchaoeRatio = 0.25f + (punchAOELevel * 0.05f);
                might1.color = new Color(0, 1.0f, 0, 1.0f);
                epi_might1.color = new Color(0, 1.0f, 0, 1.0f);
                break;
            case 4:
                // Option 4 sets the skill cost to zero and sets skill2Bonus to 0.2 + 0.05 × level,
                // for example 0.3 at level 2.
                chara.skill1EN = 0;
                lufaAtk.isDebuff = true;
                int level = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[4];
                chara.skill2Bonus = 0.2f + (level * 0.05f);
                might1.color = new Color(0, 0.3f, 1.0f, 1.0f);
                epi_might1.color = new Color(0, 0.3f, 1.0f, 1.0f);
                break;
            case 5:
                punchRangeLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[5];
                might1.color = new Color(1.0f, 0.1f, 1.0f, 1.0f);
                epi_might1.color = new Color(1.0f, 0.1f, 1.0f, 1.0f);
                break;
        }

        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.activePower2)
        {

            case 1:                
                aoeBonusLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[1];
                might2.color = new Color(1.0f, 0.1f, 0.1f, 1.0f);
                epi_might2.color = new Color(1.0f, 0.1f, 0.1f, 1.0f);
                break;
            case 2:
                skill2Effect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                aoeDOTLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[2];
                might2.color = new Color(1.0f, 1.0f, 0, 1.0f);
                epi_might2.color = new Color(1.0f, 1.0f, 0, 1.0f);
                break;
            case 3:
                aoeAuraLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[3];
                might2.color = new Color(0, 1.0f, 0, 1.0f);
                epi_might2.color = new Color(0, 1.0f, 0, 1.0f);
                break;
            case 4:
                aoeSkill1BunusLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[4];
                // Multiplies the existing bonus, so level 3 scales it by 1.3.
                chara.skill1Bonus = chara.skill1Bonus * (1 + aoeSkill1BunusLevel * 0.1f);
                might2.color = new Color(0, 0.3f, 1.0f, 1.0f);
                epi_might2.color = new Color(0, 0.3f, 1.0f, 1.0f);
                break;
            case 5:
                aoeRangeLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[5];
                might2.color = new Color(1.0f, 0.1f, 1.0f, 1.0f);
                epi_might2.color = new Color(1.0f, 0.1f, 1.0f, 1.0f);
                break;
        }


        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.activePower3) {

            case 1:
                lufahealLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[1];
                // Both heal ratios are multiplied by the same factor, so level 2 scales them by
                // 1.3.
                chara.basichealRatio = chara.basichealRatio*(1.2f + lufahealLevel*0.05f);
                chara.maxhealRatio = chara.maxhealRatio*(1.2f + lufahealLevel*0.05f);
                break;
            case 2:
                // Options 2 to 5 only store a level; Awake, GainHeal and IncreseDamageAmount check
                // lufaRecoverLevel, lufaHOTLevel and lufashieldLevel.
                lufaRecoverLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[2];
                break;
            case 3:
                lufaHOTLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[3];
                break;
            case 4:
                lufaEnHealLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[4];
                break;
            case 5:
                lufashieldLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.powerLevel[5];
                break;

        }
    }

    void RecoveryHot()
    {
        if (chara.currentHealth < chara.maxHealth && chara.currentHealth > 0)
        {
            // Heals floor(ratio × max) unless that would overshoot, in which case it heals only up
            // to max, and reports the amount actually healed to SealManagment. For example, with
            // ratio 0.02, max 1000 and current 990, a 20 heal would overshoot, so 10 is healed.
            if (chara.currentHealth + Mathf.FloorToInt(lufaRecoverRatio * chara.maxHealth) <= chara.maxHealth)
            {
                gameObject.GetComponent<SealManagment>().GainHeal(Mathf.FloorToInt(lufaRecoverRatio * chara.maxHealth));
                chara.currentHealth += Mathf.FloorToInt(lufaRecoverRatio * chara.maxHealth);
            }
            else if (chara.currentHealth + Mathf.FloorToInt(lufaRecoverRatio * chara.maxHealth) > chara.maxHealth)
            {
                gameObject.GetComponent<SealManagment>().GainHeal(chara.maxHealth - chara.currentHealth);
                chara.currentHealth = chara.maxHealth;
            }
        }
    }

    public void AuraOn(int count)
    {
        int actualCount = 0;
        // Caps the stacks at 5, and actualCount records how many were really added: with 4 stacks,
        // adding 3 adds 1 and leaves 5.
        if (auracount + count > 5)
        {
            actualCount = 5 - auracount;
            auracount = 5;
        }
        else
        {
            auracount += count;
            actualCount = count;
        }

        // Starts the one-second ticks only if they aren't already running, switching the collider
        // off first.
        if (!IsInvoking("ActiveAura"))
        {
            auraCollider.SetActive(false);
            auraEffect.SetActive(true);
            InvokeRepeating("ActiveAura", 1.0f, 1.0f);
        }

        // A refill during the half-second wind-down cancels the pending AuraOff, so the aura
        // continues.
        if (IsInvoking("AuraOff"))
        {
            CancelInvoke("AuraOff");
        }

        if (!buffManager.BuffExist("SOJAura"))
        {
            // A new buff starts at the full stack count, while an existing one only receives the
            // stacks actually added.
            buffManager.GainBuff(3, "SOJAura", 0, 0, auracount);
        }
        else
        {
            buffManager.RefreshBuff("SOJAura", false, 0, actualCount);
        }
     

    }

    void ActiveAura()
    {
        auraCollider.SetActive(true);
        // Each tick enables the collider and takes one stack off both the buff and auracount.
        buffManager.RefreshBuff("SOJAura", false, 0, -1);
        auracount--;
        if (auracount == 0)
        {
        
            // AuraOff runs half a second after the last tick, before the next one-second tick
            // would fire.
            Invoke("AuraOff", 0.5f);
        }
    }

    void AuraOff()
    {
        // Leaves auraCollider as it is; AuraOn switches it off before the next run of ticks.
        auraEffect.SetActive(false);
        CancelInvoke("ActiveAura");
    }

    public void IncreseDamageAmount(float dmg)
    {
        // Only counts damage while a shield level is set and no Shield buff exists.
        if(lufashieldLevel>0 && !buffManager.BuffExist("Shield"))
        {
            dmgAmount += dmg;
            if (dmgAmount >= chara.maxHealth * 0.2f && chara.currentHealth > 0)
            {
                // Level 2 gives 0.16 × max health, which is 160 when max health is 1000.
                chara.shieldAmount = (0.1f + lufashieldLevel * 0.03f) * chara.maxHealth;
                dmgAmount = 0.0f;
            }
            else if (!IsInvoking("CleanDamageAmount"))
            {
                Invoke("CleanDamageAmount", 2.0f);
            }
            else if (IsInvoking("CleanDamageAmount"))
            {
                CancelInvoke("CleanDamageAmount");
                Invoke("CleanDamageAmount", 2.0f);
            }
        }
    }

    void CleanDamageAmount()
    {
        dmgAmount = 0;
    }

	void Awake () {
        chara = GetComponent<CharaController>();
        if (GameObject.Find("DataHolder") && GameObject.Find("DataHolder").GetComponent<CharacterData>().GetActiveCharacter() == 1)
        {
            SetLufaSkill();
        }

        // This check comes after SetLufaSkill, so a level read there applies. Level 2 gives a
        // ratio of 0.02, healing every 3 seconds from the 3-second mark.
        if(lufaRecoverLevel>0)
        {
            lufaRecoverRatio = 0.01f + 0.005f * (lufaRecoverLevel);
            InvokeRepeating("RecoveryHot", 3.0f, 3.0f);
            buffManager.GainBuff(5, "LufaRecovery", 0, 0, 0);
        }
    }
	
    /// <summary>
    /// Each second spends one tick: it heals hotTic capped at max health but reports the full
    /// hotTic to SealManagment, and stops once the count reaches 0.
    /// </summary>
    void StartHot()
    {
        hotCount--;
        hotAmount -= hotTic;
        if (chara.currentHealth + hotTic > chara.maxHealth)
        {
            chara.currentHealth = chara.maxHealth;
        }
        else
        {
            chara.currentHealth += hotTic;
        }
        gameObject.GetComponent<SealManagment>().GainHeal(hotTic);

        if(hotCount==0)
        {
            CancelInvoke("StartHot");
        }
    }

    public void GainHeal(float amount)
    {
        if(lufaHOTLevel>0)
        {
            // Adds (0.3 + 0.05 × level) of the heal to the pool and spreads it over 5 ticks: at
            // level 2, a heal of 100 adds 40, so each tick gives floor(40 / 5) = 8. A new heal
            // during a running HOT recomputes the tick from the remaining pool and resets the
            // count to 5.
            hotAmount += amount * (0.3f + lufaHOTLevel * 0.05f);
            hotTic = Mathf.FloorToInt(hotAmount / 5);
            // The LufaHot buff is started with the first tick and only refreshed by later heals.
            if (!IsInvoking("StartHot") && buffManager.BuffExist("LufaHot") == false)
            {
                InvokeRepeating("StartHot", 1.0f, 1.0f);
                buffManager.GainBuff(5, "LufaHot", 5, 0, 0);
            }
            else
            {
                buffManager.RefreshBuff("LufaHot", true, 0, 0);
            }
            hotCount = 5;
        }
    }
}
