/*
 * Drives a character's ranged attacks from UI button presses: holding to recharge energy, repeated
 * arrow shots, charged bolts, power shots and a channelled laser. Each press handler starts a
 * repeating invoke (ChargeEnergy, ArrowShoot, ChargeShoot or IsLasering), and each release handler
 * cancels it. The repeating methods only set state flags and animator parameters. CreateBolt reads
 * those flags to spawn the matching projectile, and AtkEnd steps the attack animation back down.
 * Energy lives in chara.currentEnergy and is shared with HerlEpiphany and with the buff pollers
 * enabled through the Enable methods. Start must have cached the Animator before any handler that
 * touches anim runs.
 */
using UnityEngine;

public class HerlAttackController : MonoBehaviour {

    /// <summary>
    /// Energy one charged bolt costs. It is also the slot size in EnergyDetectionMnS, and the
    /// laser's per-tick cost is derived from it as 50 * 0.5 / 1.5 ≈ 16.67.
    /// </summary>
    public float consumedEnergy = 50;

    /// <summary>
    /// Seconds needed to fill 50 energy at the base rate. currentchargeTime is recomputed from
    /// buffs on every ChargeEnergy tick.
    /// </summary>
    public float chargeTime = 1.5f;
    public float currentchargeTime = 1.5f;
    /// <summary>
    /// Cached on the first qualifying ChargeShoot tick and used by CreateBolt. CreateBolt then
    /// resets it to 0, so the next bolt reads the damage again.
    /// </summary>
    private float chargeatkDamage;

    public HerlSkillManager herlskill;

    public GameObject chargingBtnEffect;

    public ParticleSystem shootEffect1;
    public ParticleSystem shootEffect2;

    public GameObject skill3Effect;
    public GameObject skill4Effect;
    public GameObject chargeEffect;
    public GameObject laserEffect;

    public GameObject arrowExpEffect;

    public GameObject powershootEffect;

    public AudioClip arrowshootSound;
    public AudioClip chargeshootSound;
    public AudioClip chargeSound;
    public AudioClip laserSound;
    public AudioClip laserstartSound;

    public CharaController chara;
    private Animator anim;

    /// <summary>
    /// Attack animation step from 0 to 2. Shot starts raise it, capped at 2. AtkEnd and button
    /// releases lower it. It is mirrored into the "atkcount" animator integer, and Update treats 0
    /// as no attack in progress.
    /// </summary>
    private int count = 0;

    private bool isCharging;
    private bool isChargeShooting;
    private bool isLaser;
    private bool isArrow;

    /// <summary>
    /// Set only when rockmanLevel &gt; 0. It holds the spent energy as a multiple of consumedEnergy
    /// and scales the next bolt's damage once.
    /// </summary>
    private float consumedratio;

    /// <summary>
    /// powershootSwitch is toggled by HerlEpiphany.Epiphany11. isPowerShoot marks the next
    /// CreateBolt as a power shot.
    /// </summary>
    public bool powershootSwitch;
    public bool isPowerShoot;

    public AudioClip step1Sound;
    public AudioClip step2Sound;
    public AudioClip step3Sound;
    public AudioClip step4Sound;

    /// <summary>
    /// Plays a footstep only when the SoundManager's IdleCount is above 2. The integer overload of
    /// Random.Range(0, 2) returns 0 or 1, so step1Sound and step3Sound are picked evenly.
    /// </summary>
    void Step1()
    {
        if (SoundManager.instance.IdleCount() > 2)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    SoundManager.instance.PlaySingleSFX(step1Sound);
                    return;
                case 1:
                    SoundManager.instance.PlaySingleSFX(step3Sound);
                    return;
            }
        }
    }

    /// <summary>
    /// Same pattern as Step1, choosing between step2Sound and step4Sound.
    /// </summary>
    void Step2()
    {
        if (SoundManager.instance.IdleCount() > 2)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    SoundManager.instance.PlaySingleSFX(step2Sound);
                    return;
                case 1:
                    SoundManager.instance.PlaySingleSFX(step4Sound);
                    return;
            }
        }
    }

    

    public void StartCharge()
    {//Call from UI Button press down
        // Does nothing at full energy. An active laser is ended first because charging and
        // lasering are exclusive.
        if (chara.currentEnergy < chara.maxEnergy)
        {
            if (IsInvoking("IsLasering"))
            {
                FreeFromLaser();
            }

            // While ShenLongBuff is draining energy, charging is refused entirely.
            if (!chara.buffManager.BuffExist("ShenLongBuff"))
            {
                StopShootRepeat();
                StopChargeShoot();

                // The guard stops a repeated press from stacking a second repeating invoke.
                if (!IsInvoking("ChargeEnergy"))
                {
                    isCharging = true;
                    chargingBtnEffect.SetActive(true);
                    chargeEffect.SetActive(true);
                    SoundManager.instance.PlaySingleSFX(chargeSound);
                    // Ticks at the physics step, and ChargeEnergy scales by the same
                    // fixedDeltaTime, so the fill per second does not depend on the step length.
                    InvokeRepeating("ChargeEnergy", 0, Time.fixedDeltaTime);
                }
            }
        }
    }

    public void StopCharge()
    {//Call from UI Button Release;
        isCharging = false;
        chargeEffect.SetActive(false);
        chargingBtnEffect.SetActive(false);
        CancelInvoke("ChargeEnergy");
    }

    void ChargeEnergy()
    {
        // Only the first buff found applies, in this order: ArrownChargeBoost, AreaBoostCharge,
        // then ChargeBoost. For example, chargeTime 1.5 with 3 ArrownChargeBoost stacks gives 1.5
        // * (1 - 0.3) = 1.05 s.
        if (chara.buffManager.BuffExist("ArrownChargeBoost"))
        {
            currentchargeTime = chargeTime * (1 - chara.buffManager.GetCount("ArrownChargeBoost") * 0.1f);
        }
        else if (chara.buffManager.BuffExist("AreaBoostCharge"))
        {
            currentchargeTime = chargeTime * (1 - chara.buffManager.GetCount("AreaBoostCharge") * 0.1f);
        }
        else if (chara.buffManager.BuffExist("ChargeBoost"))
        {
            currentchargeTime = chargeTime * 0.7f;
        }
        else
        {
            currentchargeTime = chargeTime;
        }

        // Adds 50 energy per currentchargeTime seconds. With fixedDeltaTime 0.02 and
        // currentchargeTime 1.5, each tick adds about 0.667.
        float fillValue = 50 * Time.fixedDeltaTime / currentchargeTime;
        // An overshoot clamps to max and stops ticking. isCharging stays true until StopCharge
        // runs on release, so ArrowShoot keeps skipping until then.
        if (chara.currentEnergy + fillValue > chara.maxEnergy)
        {
            chara.currentEnergy = chara.maxEnergy;
            chargeEffect.SetActive(false);
            chargingBtnEffect.SetActive(false);
            CancelInvoke("ChargeEnergy");
        }
        else
        {
            chara.currentEnergy += fillValue;
        }
    }


    public void CancelAllAttack()
    {
        StopShootRepeat();
        StopCharge();
        FreeFromLaser();
    }

    public void ShootRepeat()
    {//call from UI button push press down
        if (IsInvoking("IsLasering"))
        {
            FreeFromLaser();
        }

        // Fires at once and then every 0.3 s. count is reset so the sequence starts from the first
        // attack step.
        if (!IsInvoking("ArrowShoot"))
        {
            count = 0;
            InvokeRepeating("ArrowShoot", 0f, 0.3f);
        }

        if (isCharging)
        {//If currently charging
            StopCharge();
        }
    }

    /// <summary>
    /// Release drops count by one only when it is above 1, so step 2 falls back to step 1. A
    /// remaining count of 1 is left for AtkEnd to clear.
    /// </summary>
    public void StopShootRepeat()
    {//call from UI button push release
        if (IsInvoking("ArrowShoot"))
        {
            if (count > 1)
            {
                count--;
                anim.SetInteger("atkcount", count);
            }
            CancelInvoke("ArrowShoot");
        }
    }

    /// <summary>
    /// Clears every attack flag and the step counter at once, unlike AtkEnd, which steps down by
    /// one.
    /// </summary>
    void ResetAtk()
    {
        anim.SetBool("atk", false);
        count = 0;
        anim.SetInteger("atkcount", count);
        isChargeShooting = false;
        isPowerShoot = false;
    }

    /// <summary>
    /// Only marks what to fire, and CreateBolt spawns it. With powershootSwitch on, a tick becomes
    /// a power shot when none is pending and energy is at least 10, the amount CreateBolt spends.
    /// Otherwise the tick is a plain arrow.
    /// </summary>
    void ArrowShoot()
    {
        if (!isCharging)
        {
            if (count < 2)
            {
                count++;
                anim.SetInteger("atkcount", count);
            }

            anim.SetBool("run", false);
            anim.SetBool("atk", true);

            chara.AtkRoot();

            if (powershootSwitch)
            {
                if (!isPowerShoot && chara.currentEnergy >= 10f)
                {
                    isPowerShoot = true;
                }
                else
                {
                    isArrow = true;
                }
            }
            else
            {
                isArrow = true;
            }
        }
        
    }

    void FreeFromShoot()
    {
        chara.AtkResume();
    }

    

    public void StartLaser()
    {
        // Clears a pending arrow so CreateBolt does not spawn it alongside the laser.
        isArrow = false;

        if (herlskill.laserChargeLevel > 0)
        {
            StopShootRepeat();

            // Requires energy for at least one laser tick (≈16.67 when consumedEnergy is 50), and
            // no charging, charged shot or active laser.
            if (!isCharging && !isChargeShooting && chara.currentEnergy >= ((consumedEnergy * 0.5f)/1.5f) && !isLaser)
            {
                SoundManager.instance.PlaySingleSFX(laserstartSound);
                SoundManager.instance.PlayLoopSFX(laserSound);

                chara.AtkRoot();
                isLaser = true;
                if (count < 2)
                {
                    count++;
                    anim.SetInteger("atkcount", count);
                }
                if (!IsInvoking("IsLasering"))
                {
                    // The first drain happens 0.2 s after start, then every 0.5 s.
                    InvokeRepeating("IsLasering", 0.2f, 0.5f);
                }
            }
        }

    }

    public void FreeFromLaser()
    {
        // Has no effect when laserChargeLevel is 0, so the calls from StartCharge and
        // CancelAllAttack change nothing for builds without the laser.
        if (herlskill.laserChargeLevel > 0)
        {
            if (IsInvoking("IsLasering"))
            {
                CancelInvoke("IsLasering");
            }
            
            SoundManager.instance.StopLoopSFX();
            laserEffect.SetActive(false);

            isLaser = false;
            anim.SetBool("atk", false);
            count = 0;
            anim.SetInteger("atkcount", count);
        }
    }

    /// <summary>
    /// Each tick costs the same amount as the StartLaser threshold. Mathf.Approximately lets energy
    /// equal to the cost still count and land exactly on 0. For example, 50 energy becomes 33.33,
    /// then 16.67, then 0, and the next tick ends the laser.
    /// </summary>
    void IsLasering()
    {
        float temp = (consumedEnergy * 0.5f) / 1.5f;

        if (chara.currentEnergy > temp || Mathf.Approximately(chara.currentEnergy, temp))
        {
            if (Mathf.Approximately(chara.currentEnergy, temp))
            {
                chara.currentEnergy = 0f;
            }
            else
            {
                chara.currentEnergy -= temp;
                // Snaps a drifted value back to exactly 50, so later comparisons against whole
                // consumedEnergy amounts see the round number.
                if (Mathf.Approximately(chara.currentEnergy, 50))
                {
                    chara.currentEnergy = 50;
                }

                if (chara.currentEnergy <= 0f)
                {
                    chara.currentEnergy = 0;
                }
            }

            anim.SetBool("atk", true);
            anim.SetBool("run", false);


            int level = herlskill.laserChargeLevel;
            // Damage grows 15% per level. At level 2 it is GetDamage(2) * 1.6.
            float damage = chara.GetDamage(2) * (1.3f + (level * 0.15f));

            if (!laserEffect.activeSelf)
            {
                laserEffect.SetActive(true);
            }

            // Rewritten every tick, so the laser always uses the current level and damage.
            laserEffect.GetComponent<AttackDetectionLaser>().thisDamage = damage;
            
        }
        else
        {
            FreeFromLaser();
        }
    }

    public void ChargeShootRepeat()
    {//call from UI button push press down
        if (!IsInvoking("ChargeShoot"))
        {
            // Attempts a charged shot every 0.3 s while held. ChargeShoot itself checks energy.
            InvokeRepeating("ChargeShoot", 0f, 0.3f);
        }
        
        if (isCharging)
        {//If currently charging
            StopCharge();
        }
    }

    public void StopChargeShoot()
    {//call from UI button push release
        
        // While the laser is active, releasing leaves the ChargeShoot repeat running.
        if (!isLaser && IsInvoking("ChargeShoot"))
        {
            if (count > 1)
            {
                count--;
                anim.SetInteger("atkcount", count);
            }

            CancelInvoke("ChargeShoot");
        }
    }


    public void ChargeShoot()
    {
        // Runs only without the laser power, so laser builds never fire charged bolts.
        if (herlskill.laserChargeLevel <= 0)
        {

            // Energy is checked here but spent in CreateBolt. Ticks that arrive before CreateBolt
            // runs only set the same flag again.
            if (!isCharging && !isArrow && chara.currentEnergy >= consumedEnergy)
            {
                if (chargeatkDamage == 0)
                {
                    chargeatkDamage = chara.GetChargeDamage();
                }

                if (count < 2)
                {
                    count++;
                    anim.SetInteger("atkcount", count);
                }

                chara.AtkRoot();
                isChargeShooting = true;
                anim.SetBool("atk", true);
                anim.SetBool("run", false);
            }
        }
    }

    /// <summary>
    /// Spawns one projectile for whichever flag is set, checked in this order: charged bolt, then
    /// power shot, then arrow. Each branch clears its own flag, so each flag yields one shot.
    /// </summary>
    void CreateBolt()
    {
        if (isChargeShooting)
        {
            // With rockmanLevel > 0, a bolt spends all energy and scales its damage by the ratio.
            // For example, 100 energy with consumedEnergy 50 gives a ratio of 2 and double damage.
            if (herlskill.rockmanLevel > 0)
            {
                consumedratio = chara.currentEnergy / consumedEnergy;
                chara.currentEnergy = 0;
            }
            else
            {
                chara.currentEnergy -= consumedEnergy;
            }

            isChargeShooting = false;
            shootEffect2.Play();
            GameObject temp;
            temp = Instantiate(skill4Effect);

            // Levels are written to the clone only when positive. Otherwise it keeps the values
            // copied from the skill4Effect template.
            if (herlskill.aoeChargeLevel > 0)
            {
                temp.GetComponent<AttackDetectionRangeAtk2>().aoeLevel = herlskill.aoeChargeLevel;
            }

            if (herlskill.pinballLevel > 0)
            {
                temp.GetComponent<AttackDetectionRangeAtk2>().pinLevel = herlskill.pinballLevel;
            }

            temp.GetComponent<AttackDetectionRangeAtk2>().thisDamage = chargeatkDamage;

            if (consumedratio > 0)
            {
                temp.GetComponent<AttackDetectionRangeAtk2>().thisDamage *= consumedratio;
                consumedratio = 0f;
            }


            // Instantiate is called without a parent, so the clone is a root object and its local
            // position and rotation equal the template's world values.
            temp.transform.localPosition = skill4Effect.transform.position;
            temp.transform.localRotation = skill4Effect.transform.rotation;
            temp.SetActive(true);
            // Moves the bolt along the clone's backward axis at speed 1.3. Arrows use speed 4.
            temp.GetComponent<Rigidbody>().velocity = temp.transform.forward * (-1.3f);
            SoundManager.instance.PlaySingleSFX(chargeshootSound);
            chargeatkDamage = 0;
        }
        else if (isPowerShoot)
        {
            chara.currentEnergy -= 10f;
            isPowerShoot = false;

            shootEffect2.Play();
            GameObject temp;
            temp = Instantiate(powershootEffect);
            temp.transform.localPosition = powershootEffect.transform.position;
            temp.transform.localRotation = powershootEffect.transform.rotation;
            // A power shot deals 1.25 times the arrow damage.
            temp.GetComponent<ADPowerShooting>().thisDamage = chara.GetArrowDamage() * 1.25f;
            temp.SetActive(true);
        }
        else if (isArrow)
        {
            isArrow = false;

            shootEffect1.Play();
            GameObject temp;
         
            temp = Instantiate(skill3Effect);
      

            

            temp.GetComponent<AttackDetectionRangeAtk1>().thisDamage = chara.GetArrowDamage();
            temp.transform.localPosition = skill3Effect.transform.position;
            temp.transform.localRotation = skill3Effect.transform.rotation;
            temp.SetActive(true);
            temp.GetComponent<Rigidbody>().velocity = temp.transform.forward * (-4);
            SoundManager.instance.PlaySingleSFX(arrowshootSound);
        }
    }

    void AtkEnd()
    {
        // Skipped while the laser is active, so the laser keeps its attack animation.
        if (!isLaser)
        {
            isChargeShooting = false;
            isPowerShoot = false;

            if (count > 0)
            {
                count--;
                anim.SetInteger("atkcount", count);
                if (count == 0)
                {
                    anim.SetBool("atk", false);
                }
            }
        }

    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void EnableSlowAtk()
    {
        // Changes the templates themselves, so every later clone of skill3Effect is slow as well.
        skill3Effect.GetComponent<AttackDetectionRangeAtk1>().isSlow = true;
        laserEffect.GetComponent<AttackDetectionLaser>().isSlow = true;
    }

    public void EnableMoonAndSun()
    {
        if (!IsInvoking("EnergyDetectionMnS"))
        {
            InvokeRepeating("EnergyDetectionMnS", 0.1f, 0.1f);
        }
    }

    void EnergyDetectionMnS()
    {
        // Divides energy into slots of consumedEnergy. With max 100 and consumedEnergy 50 there
        // are 2 slots. At 30 energy, filledSlots is ceil(0.6) = 1 and emptySlots is 1. At 60
        // energy, filledSlots is 2 and emptySlots is 0.
        int maxcount = (int) (chara.maxEnergy / consumedEnergy);
        int filledSlots = Mathf.CeilToInt(chara.currentEnergy / consumedEnergy);
        int emptySlots = maxcount - filledSlots;

        // SunBuff follows empty slots and MoonBuff follows filled slots. A new buff starts with 1
        // stack, and later ticks move the stacks by the difference, with a value of 1 + 0.1 per
        // slot.
        if (emptySlots > 0 && !chara.buffManager.BuffExist("SunBuff"))
        {
            chara.buffManager.GainBuff(1, "SunBuff", 0, 1.1f, 1);
        }
        else if (emptySlots >= 0 && emptySlots - chara.buffManager.GetCount("SunBuff") != 0)
        {
            int sunStacks = chara.buffManager.GetCount("SunBuff");
            // The last argument is the change in stacks, so the stack count converges to
            // emptySlots.
            chara.buffManager.RefreshBuff("SunBuff", false, 1 + (emptySlots * 0.1f), emptySlots - sunStacks);
        }

        if (filledSlots > 0 && !chara.buffManager.BuffExist("MoonBuff"))
        {
            chara.buffManager.GainBuff(2, "MoonBuff", 0, 1.05f, 1);
        }
        else if (filledSlots >= 0 && filledSlots - chara.buffManager.GetCount("MoonBuff") != 0)
        {
            int moonStacks = chara.buffManager.GetCount("MoonBuff");
            chara.buffManager.RefreshBuff("MoonBuff", false, 1 + (filledSlots * 0.1f), filledSlots - moonStacks);
        }
    }

    public void EnableArrowBoost()
    {
        InvokeRepeating("EnergyDetection", 0.1f, 0.1f);
    }

    void EnergyDetection()
    {
        // The exact comparison means the boost starts only when energy sits exactly at max.
        if (chara.currentEnergy == chara.maxEnergy && !IsInvoking("GainArrowBoost"))
        {
            InvokeRepeating("GainArrowBoost", 1, 1);
        }
    }

    /// <summary>
    /// Adds 2 stacks per second up to 10. From 9 stacks it adds 1, and at 10 it adds nothing. The
    /// timer stops once energy falls below max.
    /// </summary>
    void GainArrowBoost()
    {
        if (!chara.buffManager.BuffExist("ArrowBoost"))
        {
            chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "ArrowBoost", 0, 0, 2);
        }
        else
        {
            if (chara.buffManager.GetCount("ArrowBoost") + 2 <= 10)
            {
                chara.buffManager.RefreshBuff("ArrowBoost", false, 0, 2);
            }
            else
            {
                if (chara.buffManager.GetCount("ArrowBoost") < 10)
                {
                    chara.buffManager.RefreshBuff("ArrowBoost", false, 0, 1);
                }
            }
        }

        if(chara.currentEnergy < chara.maxEnergy)
        {
            CancelInvoke("GainArrowBoost");
        }
        
    }

    void Update()    
    {
        // Calls AtkResume while at most one touch is active and no attack step is running. It also
        // calls it every frame while charging.
        if (Input.touchCount <= 1 && count <= 0)
        {
            chara.AtkResume();
        }
        else if (isCharging)
        {
            chara.AtkResume();
        }
    }

    public void EnableChargeBoost()
    {
        InvokeRepeating("ChargeBoost", 0.1f, 0.1f);
    }

    /// <summary>
    /// Polled every 0.1 s. For laser builds, ChargeBoost is granted or refreshed whenever energy is
    /// below one laser tick. Otherwise it happens only at exactly 0. ChargeEnergy turns this buff
    /// into a 30% shorter charge time.
    /// </summary>
    void ChargeBoost()
    {
        if (herlskill.laserChargeLevel > 0)
        {
            if (chara.currentEnergy < (consumedEnergy * 0.5f) / 1.5f)
            {
                if (!chara.buffManager.BuffExist("ChargeBoost"))
                {
                    chara.buffManager.GainBuff(4, "ChargeBoost", 5, 0, 0);
                }
                else
                {
                    chara.buffManager.RefreshBuff("ChargeBoost", true, 0, 0);
                }
            }
        }
        else
        {
            if (chara.currentEnergy == 0)
            {
                if (!chara.buffManager.BuffExist("ChargeBoost"))
                {
                    chara.buffManager.GainBuff(4, "ChargeBoost", 5, 0, 0);
                }
                else
                {
                    chara.buffManager.RefreshBuff("ChargeBoost", true, 0, 0);
                }
            }
        }
        
    }
}
