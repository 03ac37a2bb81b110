/*
 * Applies the one epiphany chosen for character 1, which Awake reads from the DataHolder's
 * CharacterData. Some choices only set switches on the CharaController or start a timer; most show
 * buttonC and bind one Epiphany method to its pointer-enter event. The bound methods check energy
 * and buff state, spend energy, and start buffs, effects, a shockwave projectile, an explosion or
 * a phantom, with Invoke timers to end them. State is shared through the CharaController found by
 * name, its energy and buffs, and this object's BuffManager. For choice 9, Update keeps the
 * electro sensor in step with the UI canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class LufaEpiphany : MonoBehaviour {

    public BuffManager buffManager;
    public GameObject buttonC;
    public GameObject wireHandle;
    public GameObject dotSensor;
    public GameObject enRecoveryAura;
    public AttackDetection atkDetection;
    public GameObject electroSensor;

    private CharaController chara;
    public Animator lufaAnim;

    /// <summary>
    /// Epiphany35 sets this to true each time it launches a shockwave, and nothing in this class
    /// clears it.
    /// </summary>
    public bool useShockWave;
    public GameObject shockWaveEffect;
    public GameObject explosiveEffect;

    public GameObject phantomCharacter;


    public GameObject energyEffectAuto;
    public ParticleSystem buffEffect;

    public AudioClip buffSound;
    public AudioClip shockwaveSound;

    public GameObject uicanvas;

    /// <summary>
    /// Only choice 9 in Awake sets this, and it gates the canvas-driven sensor toggling in Update.
    /// </summary>
    private bool activeelectro;
    
    void Awake () {
        // Finds the character by the scene object name "Character"; if no such object exists, this
        // line throws before any epiphany is applied.
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        // Without a DataHolder nothing is applied, and buttonC keeps the active state it was
        // authored with.
        if (GameObject.Find("DataHolder"))
        {
            // The button is hidden first, so only the choices below that bind an action show it.
            buttonC.SetActive(false);
            if (GameObject.Find("DataHolder").GetComponent<CharacterData>().GetActiveCharacter() == 1)
            {
                // Values outside 1 to 15 match no case and leave just the hidden button.
                switch (GameObject.Find("DataHolder").GetComponent<CharacterData>().currentLufa.activeEpiphany)
                {
                    case 1:
                        // Choice 1 stops the wire handle's CanvasGroup from blocking raycasts and
                        // adds 15 energy every second, starting one second in.
                        wireHandle.GetComponent<CanvasGroup>().blocksRaycasts = false;
                        InvokeRepeating("AutoGainEnergy", 1.0f, 1.0f);
                        buffManager.GainBuff(4, "EnergyRecovery", 0, 0, 0);
                        energyEffectAuto.SetActive(true);
                        break;
                    case 2:
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany11, EventTriggerType.PointerEnter);
                        break;
                    case 3:                     
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany22, EventTriggerType.PointerEnter);
                        break;
                    case 4:
                        chara.punchTriggerAoe = true;
                        break;
                    case 5:                        
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany24, EventTriggerType.PointerEnter);
                        break;
                    case 6:
                        chara.thornEnSwitch = true;
                        break;
                    case 7:
                        chara.freeAoeSwitch = true;
                        break;
                    case 8:                        
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany23, EventTriggerType.PointerEnter);
                        break;
                    case 9:
                        activeelectro = true;
                        break;
                    case 10:
                        buttonC.SetActive(true);
                        chara.atkTriggerPunch = true;
                        AddEventTrigger(buttonC, Epiphany34, EventTriggerType.PointerEnter);
                        break;
                    case 11:                        
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany45, EventTriggerType.PointerEnter);
                        break;
                    case 12:
                        chara.shockwaveSwitch = true;
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany35, EventTriggerType.PointerEnter);
                        break;
                    case 13:                        
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany44, EventTriggerType.PointerEnter);
                        break;
                    case 14:                       
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany33, EventTriggerType.PointerEnter);
                        break;
                    case 15:                       
                        buttonC.SetActive(true);
                        AddEventTrigger(buttonC, Epiphany55, EventTriggerType.PointerEnter);
                        break;
                }


            }


        }
    }
	
    /// <summary>
    /// Update calls this and DeactiveElectroSensor on each change in the canvas's visibility,
    /// switching the sensor object and the ElectroSensor buff together so they match.
    /// </summary>
    public void ActiveElectroSensor()
    {
        electroSensor.SetActive(true);
        chara.buffManager.GainBuff(3, "ElectroSensor", 0, 0, 0);
    }
    public void DeactiveElectroSensor()
    {
        electroSensor.SetActive(false);
        chara.buffManager.RemoveBuff("ElectroSensor");
    }

    void AutoGainEnergy()
    {
        chara.GainEnergy(15.0f);
    }

    /// <summary>
    /// Reverses Epiphany11's halving, for example 40 to 20 and back to 40, provided nothing else
    /// changed skill1EN in between.
    /// </summary>
    void StopEpiphany11()
    {
        chara.skill1EN = chara.skill1EN * 2.0f;
        chara.encostDown = false;
    }

    public void Epiphany11()
    {
        // Needs 150 energy but spends none; the IsInvoking check stops a second activation from
        // halving the cost again while the first is still running.
        if(chara.currentEnergy>=150 && !IsInvoking("StopEpiphany11"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            chara.skill1EN = chara.skill1EN * 0.5f;
            chara.encostDown = true;
            buffManager.GainBuff(4, "EnergyCostDown", 20, 0, 0);
            Invoke("StopEpiphany11", 20.0f);
        }
    }

    public void Epiphany22()
    {
        if(chara.currentEnergy>0 && dotSensor.activeSelf==false)
        {
            // Spends the remainder above the last multiple of 50, or a full 50 if there is none:
            // 120 energy costs 20 and leaves 100, 150 costs 50 and leaves 100, 30 costs all 30.
            float enNeed = chara.currentEnergy % 50;
            if (enNeed == 0) enNeed = 50;
            chara.currentEnergy -= enNeed;
            // Activating the sensor also acts as the lock, so further calls do nothing while it
            // stays active.
            dotSensor.SetActive(true);
        }
    }

    public void Epiphany24() {
        if (chara.currentEnergy>0 && !buffManager.BuffExist("GainDamageOnHit"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            float enNeed = chara.currentEnergy % 50;
            if (enNeed == 0) enNeed = 50;
            chara.currentEnergy -= enNeed;
            // The buff value scales with the energy spent: spending 20 gives 30 × 20 / 50 = 12,
            // and spending a full 50 gives 30.
            buffManager.GainBuff(6, "GainDamageOnHit", 30 * enNeed / 50, 0, 0);
        }
    }

    public void Epiphany23()
    {
        if (chara.currentEnergy > 0 && !buffManager.BuffExist("EnRecoveryAura"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            float enNeed = chara.currentEnergy % 50;
            if (enNeed == 0) enNeed = 50;
            chara.currentEnergy -= enNeed;
            // StopEpiphany23 removes this buff and hides the aura object together after 20
            // seconds.
            buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "EnRecoveryAura", 20, 0, 1);
            enRecoveryAura.SetActive(true);
       
            Invoke("StopEpiphany23", 20.0f);
        }
    }

    private void StopEpiphany23()
    {
        enRecoveryAura.SetActive(false);
        buffManager.RemoveBuff("EnRecoveryAura");
    }

    public void Epiphany34()
    {
        float previousAtkUpStack = 0;
        // Turns the pending PreparePunchEnhence stacks into a PunchEnhence34 buff that carries
        // that count and 1.35; it can't run again while PunchEnhence34 is present.
        if (buffManager.BuffExist("PreparePunchEnhence") && !buffManager.BuffExist("PunchEnhence34"))
        {
            // Resets the character's attack counter at the moment of conversion.
            chara.atkCount = 0;
            previousAtkUpStack = buffManager.GetCount("PreparePunchEnhence");
            buffManager.RemoveBuff("PreparePunchEnhence");
            buffManager.GainBuff(1, "PunchEnhence34", previousAtkUpStack, 1.35f, 0);
        }
        
    }

    public void Epiphany35()
    {
        // Needs at least 5 ShockWaveStack stacks, and passes -5 in the same slot that AuraOn and
        // ActiveAura use for stack changes.
        if (chara.buffManager.BuffExist("ShockWaveStack") && chara.buffManager.GetCount("ShockWaveStack") >= 5)
        {
            chara.buffManager.RefreshBuff("ShockWaveStack", false, 0, 0-5);          
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(shockwaveSound);
            // Forces the first attack animation and stops the run animation, then calls AtkRoot on
            // the character before the projectile spawns.
            lufaAnim.SetInteger("atkcount", 1);
            lufaAnim.SetBool("run", false);
            chara.AtkRoot();

            useShockWave = true;
            // shockWaveEffect serves as a template: each call clones it and copies its world
            // position and rotation onto the unparented clone, so the template itself never moves.
            GameObject s = Instantiate(shockWaveEffect);
            // Damage is 1.5 × GetDamage(0), set before the clone is activated.
            s.GetComponent<AttackDetectionShockWave>().damage = chara.GetDamage(0) * 1.5f;
            s.transform.localPosition = shockWaveEffect.transform.position;
            s.transform.localRotation = shockWaveEffect.transform.rotation;
     

            s.SetActive(true);
            // Sends the clone backwards along its own forward axis at 2 units per second.
            s.GetComponent<Rigidbody>().velocity = s.transform.forward * -2.0f;


        }

    }

    public void Epiphany45()
    {
        // Spends a flat 50, and can't stack while PowerUpandEnergy exists.
        if(chara.currentEnergy>=50 && !buffManager.BuffExist("PowerUpandEnergy"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            chara.currentEnergy -= 50;
            buffManager.GainBuff(0, "PowerUpandEnergy", 10, 1.3f, 0);
            Invoke("CharaGainEnergy", 10.0f);
        }
    }

    /// <summary>
    /// Runs after each 10-second buff. Below 100 energy it gives back 50 through GainEnergy and the
    /// chain ends; at 100 or more it renews the buff and checks again in 10 seconds. For example,
    /// 60 energy ends the chain, while 120 keeps the buff running.
    /// </summary>
    void CharaGainEnergy()
    {
        if (chara.currentEnergy < 100)
        {
            chara.GainEnergy(50);
        }
        else if (chara.currentEnergy >= 100)
        {
            // Any remaining copy is cleared before the renewed buff is added.
            if (buffManager.BuffExist("PowerUpandEnergy"))
            {
                buffManager.RemoveBuff("PowerUpandEnergy");
            }
            buffManager.GainBuff(0, "PowerUpandEnergy", 10, 1.3f, 0);
            Invoke("CharaGainEnergy", 10.0f);
        }
    }

    public void Epiphany44()
    {
        // The explosion object is reused rather than cloned, so further calls do nothing while it
        // is active.
        if(chara.currentEnergy>0 && !explosiveEffect.activeSelf)
        {
            // The damage multiplier is energy / 50: 100 energy gives 2 × GetDamage(0), and 125
            // gives 2.5 ×. The aura part is a flat 0.5 × whatever the energy.
            float ratio = chara.currentEnergy / 50;

            explosiveEffect.GetComponent<AttackDetectionExplosive>().usedEnergy = chara.currentEnergy;
            explosiveEffect.GetComponent<AttackDetectionExplosive>().thisDamage = chara.GetDamage(0) * 1.0f * ratio;
            explosiveEffect.GetComponent<AttackDetectionExplosive>().auraDamage = chara.GetDamage(0) * 0.5f;


            // All energy is consumed, after its value has been recorded in usedEnergy.
            chara.currentEnergy = 0;           
            explosiveEffect.SetActive(true);
        }
    }

    public void Epiphany33()
    {
        // Switching the mode on and switching it off both need 150 energy, and neither spends it.
        if(chara.currentEnergy>=150)
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            // The SingleAtk buff, which carries 1.5, follows the singleAtkMode flag in both
            // directions.
            if (!chara.singleAtkMode)
            {
                chara.singleAtkMode = true;
                buffManager.GainBuff(0, "SingleAtk", 0, 1.5f, 0);                
            }
            else if(chara.singleAtkMode)
            {
                chara.singleAtkMode = false;
                if (chara.buffManager.BuffExist("SingleAtk")) {
                    buffManager.RemoveBuff("SingleAtk");
                }               
            }
       
        }
    }

    public void Epiphany55()
    {

        // A pending DestroyPhantom marks the phantom as alive, so it can't be summoned twice.
        if(chara.currentEnergy>0 && !IsInvoking("DestroyPhantom"))
        {
            buffEffect.Play();
            SoundManager.instance.PlaySingleSFX(buffSound);

            // The duration is computed before energy is cleared: 150 energy gives 15 seconds, and
            // 75 gives 7.5.
            float duration = (chara.currentEnergy / 50) * 5;
            chara.currentEnergy -= 150;
            // Energy ends at zero whatever it was before.
            chara.currentEnergy = 0;
            // Places the phantom within ±0.3 of the character on x and z, at the same height.
            float randomOffsetX = Random.Range(-0.3f, 0.3f);
            float randomOffsetZ = Random.Range(-0.3f, 0.3f);
            phantomCharacter.transform.position = new Vector3(chara.transform.position.x + randomOffsetX, chara.transform.position.y, chara.transform.position.z + randomOffsetZ);
            // The same duration goes both to PhantomController.lifetime and to the DestroyPhantom
            // timer that hides the phantom.
            phantomCharacter.GetComponent<PhantomController>().lifetime = duration;
            phantomCharacter.SetActive(true);
            Invoke("DestroyPhantom", duration);
        }
    }


    void Update()
    {
        if (activeelectro)
        {
            // The sensor follows the canvas but changes only on a mismatch, so each buff change
            // happens once per show or hide.
            if (!uicanvas.activeSelf && electroSensor.activeSelf)
            {
                DeactiveElectroSensor();                   
            }
            else if (uicanvas.activeSelf && !electroSensor.activeSelf)
            {
                ActiveElectroSensor();
            }
        }
    }

    void DestroyPhantom()
    {
        phantomCharacter.SetActive(false);
    }

    /// <summary>
    /// Wraps the action in a TriggerEvent listener that ignores the event data, then appends it as
    /// a new entry. obj must carry an EventTrigger component, and each call adds another entry.
    /// </summary>
    void AddEventTrigger(GameObject obj, UnityAction action, EventTriggerType triggerType)
    {

        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();

        trigger.AddListener((eventData) => action());

        EventTrigger.Entry entry = new EventTrigger.Entry

        {

            callback = trigger,

            eventID = triggerType

        };

        obj.GetComponent<EventTrigger>().triggers.Add(entry);
    }
}
