/*
 * Applies the single epiphany selected for the active character. In Awake, if a DataHolder object
 * exists and its active character is 2, activeEpiphany chooses either a passive change or binds
 * one Epiphany method to buttonC's PointerDown. Passive changes go to HerlAttackController, an
 * attack template or chara. The button abilities trade chara.currentEnergy, which is shared with
 * HerlAttackController, for buffs, spawned effects or toggles. Update keeps the thunderstorm
 * effect in step with uicanvas visibility when that epiphany is chosen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HerlEpiphany : MonoBehaviour {

    public HerlAttackController herlatk;

    public BuffManager buffManager;

    private CharaController chara;

    public GameObject buttonC;


    public GameObject slowaoeEffect;

    public GameObject turretEffect;
    /// <summary>
    /// Live turret count. Epiphany14 raises it and refuses at 3, and TurretDestroyed lowers it.
    /// </summary>
    private int turretCount = 0;

    public GameObject acsEffect;

    public GameObject haaEffect;

    public GameObject thunderstromEffect;

    public GameObject rangeatk1Effect;

    public ParticleSystem buffEffect;
    public AudioClip buffSound;


    public GameObject uicanvas;
    /// <summary>
    /// Set only by epiphany 15 and read every frame in Update.
    /// </summary>
    private bool activethunder;

    void Awake()
    {
        chara = GameObject.Find("Character").GetComponent<CharaController>();

        if (GameObject.Find("DataHolder"))
        {
            // The button is hidden first, and only the button-based cases show it again. Values
            // not listed leave it hidden with nothing bound.
            buttonC.SetActive(false);

            if (GameObject.Find("DataHolder").GetComponent<CharacterData>().GetActiveCharacter() == 2)
            {
                switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentHerl.activeEpiphany)
                {
                    case 1:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany35, EventTriggerType.PointerDown);
                        break;
                    case 2:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany33, EventTriggerType.PointerDown);
                        break;
                    case 3:
                        // These cases reach the HerlAttackController through chara's children
                        // rather than the herlatk field.
                        chara.GetComponentInChildren<HerlAttackController>().EnableSlowAtk();
                        break;
                    case 4:
                        chara.GetComponentInChildren<HerlAttackController>().EnableArrowBoost();
                        break;
                    case 5:
                        chara.GetComponentInChildren<HerlAttackController>().EnableChargeBoost();
                        break;
                    case 6:
                        rangeatk1Effect.GetComponent<AttackDetectionRangeAtk1>().isHitBoost = true;
                        break;
                    case 7:
                        chara.GetComponentInChildren<HerlAttackController>().EnableMoonAndSun();
                        break;
                    case 8:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany23, EventTriggerType.PointerDown);
                        break;
                    case 9:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany25, EventTriggerType.PointerDown);
                        break;
                    case 10:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany14, EventTriggerType.PointerDown);
                        break;
                    case 11:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany24, EventTriggerType.PointerDown);
                        break;
                    case 12:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany12, EventTriggerType.PointerDown);
                        break;
                    case 13:
                        chara.immortalSwitch = true;
                        break;
                    case 14:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany11, EventTriggerType.PointerDown);
                        break;
                    case 15:
                        activethunder = true;
                        break;
                }

            }
        }
    }

    /// <summary>
    /// ChargeEnergy shortens the charge time by 10% per stack of this buff. The first call adds 1
    /// stack with value 1.1.
    /// </summary>
    public void ArrowAndChargeBoost()
    {
        if (!chara.buffManager.BuffExist("ArrownChargeBoost"))
        {
            chara.buffManager.GainBuff(1, "ArrownChargeBoost", 5, 1.1f, 1);
        }
        else
        {
            if (chara.buffManager.GetCount("ArrownChargeBoost") < 3)
            {
                int currentCount = chara.buffManager.GetCount("ArrownChargeBoost") + 1;
                // Stacks are capped at 3. The value is 1 + 0.1 per stack, so after refreshing
                // from 1 to 2 stacks the value is 1.2.
                chara.buffManager.RefreshBuff("ArrownChargeBoost", true, 1 + (currentCount * 0.1f), 1);
            }
            else
            {
                // At 3 stacks, the buff is only refreshed, keeping value 1.3 and adding no stack.
                chara.buffManager.RefreshBuff("ArrownChargeBoost", true, 1.3f, 0);
            }
        }
    }

    public void Epiphany35()
    {
        // Costs one bolt's worth of energy and spawns slowaoeEffect at this object with a fixed
        // 90, 90, 0 rotation.
        if (chara.currentEnergy >= herlatk.consumedEnergy)
        {
            chara.currentEnergy -= herlatk.consumedEnergy;
            Instantiate(slowaoeEffect, transform.position, Quaternion.Euler(90, 90, 0));
        }
    }

    public void Epiphany23()
    {
        // Works only at exactly full energy and only when the boost is not already active.
        if (chara.currentEnergy == chara.maxEnergy && !chara.buffManager.BuffExist("ChargeShootBoost"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);
            chara.buffManager.GainBuff(0, "ChargeShootBoost", 10, 1.3f, 0);
        }

    }

    /// <summary>
    /// The first use grants 15 stacks. Later uses top up to 15 only once 5 or fewer remain, so at 4
    /// stacks the refresh adds 11.
    /// </summary>
    public void Epiphany25()
    {
        if (!chara.buffManager.BuffExist("ReloadSystem"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);
            chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "ReloadSystem", 0f, 0, 15);
        }
        else
        {
            if (chara.buffManager.GetCount("ReloadSystem") <= 5)
            {
                buffEffect.Play();
                SoundManager.instance.PlaySingleSFX(buffSound);
                int count = 15 - chara.buffManager.GetCount("ReloadSystem");
                chara.buffManager.RefreshBuff("ReloadSystem", false, 0f, count);
            }
        }
        
    }

    public void Epiphany14()
    {
        // Each turret costs one bolt's energy, and at most 3 exist at once.
        if (chara.currentEnergy >= herlatk.consumedEnergy && turretCount < 3)
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);
            chara.currentEnergy -= herlatk.consumedEnergy;
            turretCount++;
            GameObject temp;
            temp = Instantiate(turretEffect);
            temp.transform.localPosition = turretEffect.transform.position;
            temp.SetActive(true);
        }
    }

    public void TurretDestroyed()
    {
        turretCount--;
    }

    public void Epiphany24()
    {
        if (!acsEffect.activeSelf && chara.currentEnergy > 0)
        {
            // Converts all energy into duration at 3 s per bolt's worth. For example, 100 energy
            // with consumedEnergy 50 gives 6 s.
            float time = (chara.currentEnergy / herlatk.consumedEnergy) * 3;
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);
            chara.currentEnergy = 0;
            chara.buffManager.GainBuff(3, "AutoChargeShoot", time, 0, 0);
            acsEffect.GetComponent<ADAutoShootSensor>().presisttime = time;
            acsEffect.SetActive(true);
        }
    }

    public void Epiphany12()
    {
        if (chara.currentEnergy > 0 && !chara.buffManager.BuffExist("AreaBoostCharge"))//not boosting
        {
            // Damage scales with energy in units of 50. At 75 energy the factor is 1.5, giving
            // GetAvargeDamage(0) * 3.
            float energycount = chara.currentEnergy / 50;
            haaEffect.GetComponent<ADHerlAreaAtk>().thisDamage = chara.GetAvargeDamage(0) * 2 * energycount;
            haaEffect.SetActive(true);
            chara.currentEnergy = 0;
        }
    }

    public void Epiphany33()
    {
        // Acts as a toggle. Turning it on stops charging, because StartCharge refuses while this
        // buff exists.
        if (chara.buffManager.BuffExist("ShenLongBuff"))
        {
            chara.buffManager.RemoveBuff("ShenLongBuff");
            CancelInvoke("ShenLongBuff");
        }
        else
        {
            herlatk.StopCharge();
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);
            chara.buffManager.GainBuff(0, "ShenLongBuff", 0, 2, 0);
            InvokeRepeating("ShenLongBuff", 0, Time.fixedDeltaTime);
        }
    }

    void ShenLongBuff()
    {
        // Drains 50 energy every 3 seconds at the physics step rate, and removes the buff when
        // energy runs out.
        float drainValue = 50 * Time.fixedDeltaTime / 3;

        if (chara.currentEnergy - drainValue <= 0)
        {
            chara.currentEnergy = 0;
            CancelInvoke("ShenLongBuff");
            chara.buffManager.RemoveBuff("ShenLongBuff");
        }
        else
        {
            chara.currentEnergy -= drainValue;
        }

    }

    public void Epiphany11()
    {
        buffEffect.Play();
        SoundManager.instance.PlaySingleSFX(buffSound);
        if (!chara.GetComponentInChildren<HerlAttackController>().powershootSwitch)
        {
            chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "PowerShooting", 0f, 0, 0);
            chara.GetComponentInChildren<HerlAttackController>().powershootSwitch = true;
        }
        else
        {
            // Switching off also clears a pending isPowerShoot, so CreateBolt will not spend 10
            // energy on a power shot.
            chara.buffManager.RemoveBuff("PowerShooting");
            chara.GetComponentInChildren<HerlAttackController>().powershootSwitch = false;
            chara.GetComponentInChildren<HerlAttackController>().isPowerShoot = false;
        }
        
    }

    public void ActiveThunderStorm()
    {
        thunderstromEffect.SetActive(true);
        chara.buffManager.GainBuff(3, "ThunderStorm", 0f, 0, 0);
    }

    public void DeactiveThunderStorm()
    {
        thunderstromEffect.SetActive(false);
        chara.buffManager.RemoveBuff("ThunderStorm");
    }

    void Update()
    {
        // While thunder is chosen, the storm runs only while uicanvas is active and switches
        // whenever the two states disagree.
        if (activethunder)
        {
            if (!uicanvas.activeSelf && thunderstromEffect.activeSelf)
            {
                DeactiveThunderStorm();
            }
            else if (uicanvas.activeSelf && !thunderstromEffect.activeSelf)
            {
                ActiveThunderStorm();
            }
        }
        
    }

    /// <summary>
    /// The target must already carry an EventTrigger component. The listener ignores the event data
    /// and just calls the action.
    /// </summary>
    void AddEventTrigger(GameObject obj, UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
    {
        UnityEngine.EventSystems.EventTrigger.TriggerEvent trigger = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        trigger.AddListener((eventData) => { action(); });

        UnityEngine.EventSystems.EventTrigger.Entry entry = new UnityEngine.EventSystems.EventTrigger.Entry() { callback = trigger, eventID = triggerType };
        obj.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(entry);
    }
}
