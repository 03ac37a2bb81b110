/*
 * Sets up Herl's three chosen powers from the DataHolder's CharacterData, then runs a repeating
 * self-heal shaped by them. Start first calls SetHerlSkill when DataHolder exists and its active
 * character is 2. That call stores per-power levels in the public fields and retunes the attack
 * effects and UI tints. Only after that does Start read speedHotLevel and schedule HerlSelfHeal
 * through InvokeRepeating. Each heal tick reads and writes health, energy, shield and buffs on the
 * sibling CharaController, so the levels set at startup decide every later tick.
 */
using UnityEngine;
using UnityEngine.UI;
public class HerlSkillManager : MonoBehaviour
{
    CharaController chara;
    public BuffManager buffManager;
    public int powerArrowLevel = 0;
    public int dotArrowLevel = 0;
    public int aoeArrowLevel = 0;
    public int dmgArrowLevel = 0;
    public int dmgChargeLevel = 0;
    public int aoeChargeLevel = 0;
    public int pinballLevel = 0;
    public int rockmanLevel = 0;
    public int laserChargeLevel = 0;

    /// <summary>
    /// These are the heal-over-time fields. hotRatio is the fraction of maxHealth restored per tick
    /// and hotTimer is the seconds between ticks; Start reads both once, when it schedules the
    /// repeat.
    /// </summary>
    public int empowerHotLevel = 0;
    public float hotRatio = 0.1f;
    public int hotTimer = 3;
    public int shieldHotLevel = 0;
    public int emgHotLevel = 0;
    public int chargeHotLevel = 0;
    public int speedHotLevel = 0;

    public GameObject explosiveEffect;
    public GameObject atk1Effect;
    public GameObject atk2Effect;
    public GameObject inrangeSensor; 
    public int enemyinrange = 0;

    float healAmount, dmgAmount;

    public Image might1, might2 , epi_might1, epi_might2;

    /// <summary>
    /// Each switch reads one active power slot and copies powerLevel at that same index into the
    /// matching level field. Slot values outside 1 to 5 leave every default untouched, and the
    /// level fields of powers not chosen stay 0.
    /// </summary>
    void SetHerlSkill()
    {
        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.activePower1)
        {
            // Slot 1 modifies the normal shot. Its flags or timings go onto the
            // AttackDetectionRangeAtk1 of atk1Effect, and might1 and epi_might1 get one colour per
            // power.
            case 1:
                powerArrowLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[1];
                atk1Effect.GetComponent<AttackDetectionRangeAtk1>().isDecrese = true;
                might1.color = new Color(1, 0.1f, 0.1f, 1f);
                epi_might1.color = new Color(1, 0.1f, 0.1f, 1f);
                break;
            case 2:
                dotArrowLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[2];
                atk1Effect.GetComponent<AttackDetectionRangeAtk1>().isDot = true;
                might1.color = new Color(1, 1, 0, 1f);
                epi_might1.color = new Color(1, 1, 0, 1f);
                break;
            case 3:
                atk1Effect.GetComponent<AttackDetectionRangeAtk1>().isAoe = true;
                aoeArrowLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[3];
                might1.color = new Color(0, 1, 0, 1f);
                epi_might1.color = new Color(0, 1, 0, 1f);
                break;
            case 4:
                int level = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[4];
                GetComponentInChildren<HerlAttackController>().consumedEnergy = 25.0f;
                // Scales whatever chargeTime already holds, so running this twice compounds it. At
                // level 4 the factor is 1.5 - 0.2 = 1.3, a 30% longer charge; only above level 10
                // does it shorten the charge.
                GetComponentInChildren<HerlAttackController>().chargeTime *= (1.5f - 0.05f*level);
                // ChargeEnergy sets currentchargeTime again from chargeTime on every tick.
                GetComponentInChildren<HerlAttackController>().currentchargeTime = GetComponentInChildren<HerlAttackController>().chargeTime;
                might1.color = new Color(0, 0.3f, 1, 1f);
                epi_might1.color = new Color(0, 0.3f, 1, 1f);
                break;
            case 5:
                atk1Effect.GetComponent<AttackDetectionRangeAtk1>().exsistTime = 0.78f;
                dmgArrowLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[5];
                might1.color = new Color(1, 0.1f, 1, 1f);
                epi_might1.color = new Color(1, 0.1f, 1, 1f);
                break;
            default:
                break;
        }

        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.activePower2)
        {
            // In slot 2 only power 1 also changes effects: atk2Effect lifetime and a 1.3 scale on
            // explosiveEffect. The other powers just record their level.
            case 1:
                dmgChargeLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[1];
                atk2Effect.GetComponent<AttackDetectionRangeAtk2>().exsistTime = 1f;
                explosiveEffect.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
                might2.color = new Color(1, 0.1f, 0.1f, 1f);
                epi_might2.color = new Color(1, 0.1f, 0.1f, 1f);
                break;
            case 2:
                aoeChargeLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[2];
                might2.color = new Color(1, 1, 0, 1f);
                epi_might2.color = new Color(1, 1, 0, 1f);
                break;
            case 3:
                pinballLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[3];
                might2.color = new Color(0, 1, 0, 1f);
                epi_might2.color = new Color(0, 1, 0, 1f);
                break;
            case 4:
                rockmanLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[4];
                might2.color = new Color(0, 0.3f, 1, 1f);
                epi_might2.color = new Color(0, 0.3f, 1, 1f);
                break;
            case 5:
                laserChargeLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[5];
                might2.color = new Color(1, 0.1f, 1, 1f);
                epi_might2.color = new Color(1, 0.1f, 1, 1f);
                break;
            default:
                break;
        }

        switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.activePower3)
        {
            case 1:
                // Only this option activates inrangeSensor, and HerlSelfHeal's empower step
                // depends on an InRangeBuff being present.
                inrangeSensor.SetActive(true);
                empowerHotLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[1];
                break;
            case 2:
                speedHotLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[2];
                break;
            case 3:
                emgHotLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[3];
                break;
            case 4:
                chargeHotLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[4];
                break;
            case 5:
                shieldHotLevel = GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.powerLevel[5];
                break;
            default:
                break;
        }
    }
    void Start()
    {
        chara = GetComponent<CharaController>();
        //do herl skill 
        if (GameObject.Find("DataHolder") && GameObject.Find("DataHolder").GetComponent<CharacterData>().GetActiveCharacter() == 2)
        {
            SetHerlSkill();
        }


        // Self-heal is scheduled only while the Herl sprite is active. The speed check must follow
        // SetHerlSkill, because that is where speedHotLevel is set. With speed level 5 a tick
        // comes every 1 s at 0.03 + 0.01 = 4% of maxHealth, instead of 10% every 3 s.
        if (chara.herlSprite.activeSelf)
        {
            if (speedHotLevel > 0)
            {
                hotTimer = 1;
                hotRatio = 0.03f + 0.002f * speedHotLevel;
            }
            InvokeRepeating("HerlSelfHeal", hotTimer, hotTimer);
        }

    }

    void HerlSelfHeal()
    {
        // The multipliers below stack by multiplication and are applied before the clamp to
        // missing health. At full health the tick does nothing, shield gain included.
        if (chara.currentHealth < chara.maxHealth)
        {
            float heal = chara.maxHealth * hotRatio;
            if (emgHotLevel > 0 && chara.currentHealth < chara.maxHealth * 0.5f)
            {
                // The emergency boost applies under half health; at level 2 the factor is 1.4 +
                // 0.1 = 1.5.
                heal *= (1.4f + emgHotLevel * 0.05f);
            }
            if (chara.buffManager.BuffExist("InRangeBuff"))
            {
                enemyinrange = chara.buffManager.GetCount("InRangeBuff");
                
                // Each extra enemy in range adds 0.2: empower level 2 with 3 enemies gives 1.2 +
                // 0.4 + 0.4 = 2.0, and the ratio is capped at 3. The buff is removed afterwards,
                // so a later tick gets this bonus only if the buff is present again.
                float ratio = 1.2f + empowerHotLevel * 0.2f + (enemyinrange - 1) * 0.2f;
                if (ratio > 3)
                {
                    ratio = 3;
                }
                heal *= ratio;
                enemyinrange = 0;
                chara.buffManager.RemoveBuff("InRangeBuff");
            }

            if (chargeHotLevel > 0)
            {
                // This scales with how full the energy is: half energy at level 2 gives 0.5 × 0.5
                // = 0.25, a 1.25 multiplier, and empty energy adds nothing.
                float amount = (chara.currentEnergy / chara.maxEnergy) * (0.3f + chargeHotLevel * 0.1f);
                if (amount > 0)
                {
                    heal *= (1 + amount);
                }
            }

            if (chara.currentHealth + heal > chara.maxHealth)
            {
                heal = chara.maxHealth - chara.currentHealth;
            }

            chara.currentHealth += heal;
            // healAmount keeps a running total of the health actually restored, counted after the
            // clamp.
            healAmount += heal;
            GetComponent<SealManagment>().GainHeal(heal);

            if (shieldHotLevel > 0)
            {
                // Half the clamped heal becomes shield, capped at (0.1 + 0.025 × level) of
                // maxHealth, so 15% at level 2. Because the clamp runs first, a tick near full
                // health yields little shield.
                heal *= 0.5f;
                float maxShield = (0.1f + 0.025f * shieldHotLevel) * chara.maxHealth;
                if (chara.shieldAmount < maxShield)
                {
                    if (chara.shieldAmount + heal > maxShield)
                    {
                        heal = maxShield - chara.shieldAmount;
                    }
                    chara.shieldAmount += heal;
                }
            }
        }
    }
}
