/*
 * Checks the Character's health every 0.1 s and sets the animator's isDamaged flag at or below 20%
 * of maxHealth. On death it waits 1 s, then either ends a challenge run or opens a revive panel
 * with a 10-second countdown. DoAlive spends a stored revive and ADRevive follows a completed ad;
 * both play an aura effect and call Alive 1 s later to restore the Character and UI. If the
 * countdown runs out, GiveUp resets the scenario data and loads scene 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmergencyEffect : MonoBehaviour
{
    public Button adReveive;
    public ScenarioDirector sce_director;
    public CharaController chara;
    public GameObject dietext;
    public GameObject reviveSum;
    public GameObject reviveEffect;
    public GameObject phantomCharacter;
    public Text countText;
    /// <summary>
    /// Set when death is first seen and cleared by Alive, so the revive sequence starts once per
    /// death.
    /// </summary>
    private bool isshow = false;
    private ScenarioData sce_data;
    private CharacterData chara_data;
    private Animator anim;
    /// <summary>
    /// Copied from currentCreed[10] at Start outside challenge mode; it stays 0 without a
    /// DataHolder or in a challenge.
    /// </summary>
    private int revivecount;
    private int countdown = 10;
    private ScenarioDirector director;
    public AudioClip reviveSound;
    public AudioClip countSound;
    /// <summary>
    /// Latches so that GiveUp's reset and scene load run at most once.
    /// </summary>
    private bool isgiveup = false;
    

    void Start()
    {
        anim = GetComponent<Animator>();
        if (GameObject.Find("DataHolder"))
        {
            chara_data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            sce_data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
            if (!sce_data.isChallenge)
                revivecount = chara_data.currentCreed[10];
        }
            
        director = GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>();
        InvokeRepeating("DamageDetection", 0f, 0.1f);
        // The ad SDK's completion callback is pointed at this instance's ADRevive, which does
        // nothing unless the revive panel is open.
        Together.TGSDK.AdCompleteCallback = (string msg) => { ADRevive(); };
    }

    private void OnDisable()
    {
        if(IsInvoking("DamageDetection"))
            CancelInvoke("DamageDetection");
    }

    private void ShowReviveInfo()
    {
        // A challenge run is ended here instead of offering a revive.
        if (sce_director.isChallenge)
            sce_director.EndChallenge();
        else
        {
            SoundManager.instance.musicSource.Stop();
            reviveSum.transform.Find("Chance").GetComponent<Text>().text = revivecount.ToString();
            // With no revives left, only the ad button is usable.
            if (revivecount <= 0)
            {
                reviveSum.transform.Find("Revive").GetComponent<Button>().interactable = false;
                adReveive.interactable = true;
            }
            countdown = 10;
            countText.text = countdown.ToString();
            InvokeRepeating("CountDown", 1f, 1f);
            reviveSum.SetActive(true);
        }
    }

    /// <summary>
    /// Runs each second starting from 10, and the sound plays on the ticks from 10 down to 1. At 0
    /// both buttons are disabled and the panel waits one more second. At -1 the timer stops and
    /// GiveUp runs, so a choice must be made within about 10 s.
    /// </summary>
    private void CountDown()
    {
        if(countdown>0)
            SoundManager.instance.PlaySingleUISFX(countSound);
        countdown--;
        countText.text = countdown.ToString();
        if(countdown == 0)
        {
            reviveSum.transform.Find("Revive").GetComponent<Button>().interactable = false;
            adReveive.interactable = false;
        }
        else if(countdown < 0)
        {
            CancelInvoke("CountDown");
            GiveUp();
        }
        
    }

    public void DoAlive()
    {
        // The panel check plus closing the panel at once keeps a repeated press from reviving
        // twice.
        if (reviveSum.activeSelf)
        {
            if (IsInvoking("CountDown"))
                CancelInvoke("CountDown");
            reviveSum.SetActive(false);
            if (GameObject.Find("DataHolder"))
            {
                // A revive is spent from the saved data only when a DataHolder exists.
                chara_data.UseRevive();
                revivecount--;
            }
            Invoke("PlaySound", 0.4f);
            // The effect is parented to the Character at local zero so it follows the Character,
            // and doPush is set before it is activated.
            GameObject _eff = (GameObject)Instantiate(reviveEffect, Vector3.zero, Quaternion.Euler(0, 270, 0));
            _eff.GetComponent<LufaAuraTriggerEffect>().doPush = true;
            _eff.transform.SetParent(chara.transform);
            _eff.transform.localPosition = Vector3.zero;
            _eff.SetActive(true);
            Invoke("Alive", 1f);
        }
        
    }

    public void ShowAd()
    {
        if (Together.TGSDK.CouldShowAd("YOUR_AD_SCENE_ID"))
        {
            Together.TGSDK.ShowAd("YOUR_AD_SCENE_ID");
        }
    }

    private void ADRevive()
    {
        if (reviveSum.activeSelf)
        {
            if (IsInvoking("CountDown"))
                CancelInvoke("CountDown");
            reviveSum.SetActive(false);
            Invoke("PlaySound", 0.4f);
            GameObject _eff = (GameObject)Instantiate(reviveEffect, Vector3.zero, Quaternion.Euler(0, 270, 0));
            _eff.GetComponent<LufaAuraTriggerEffect>().doPush = true;
            _eff.transform.SetParent(chara.transform);
            _eff.transform.localPosition = Vector3.zero;
            _eff.SetActive(true);
            Invoke("Alive", 1f);
        }
    }

    private void PlaySound()
    {
        SoundManager.instance.PlaySingleSFX(reviveSound);
    }

    /// <summary>
    /// Reverses the death state: the collider becomes solid, the death sprite is hidden, health is
    /// set to full and energy to 0, physics is turned back on, and the death text is hidden while
    /// the UI canvas and attack arrow are shown again. isDead is cleared last.
    /// </summary>
    private void Alive()
    {
        SoundManager.instance.musicSource.Play();
        //以下為角色復活
        chara.GetComponent<Collider>().isTrigger = false;
        chara.spritedeadSum.SetActive(false);
        chara.charaAnim.GetComponent<SpriteRenderer>().color = Color.white;
        chara.currentHealth = chara.maxHealth;
        chara.currentEnergy = 0;

        chara.GetComponent<Rigidbody>().isKinematic = false;
        dietext.SetActive(false);
        //UI畫布顯示
        director.uiCanvas.SetActive(true);
        director.atkArrow.SetActive(true);

        // When currentCreed[4] is 5, a revive grants Creed3Buff with the arguments 30 and 1.3, or
        // refreshes it if it already exists.
        if (GameObject.Find("DataHolder") && chara_data.currentCreed[4] == 5)
        {
            if (!chara.buffManager.BuffExist("Creed3Buff"))
            {
                chara.buffManager.GainBuff(0, "Creed3Buff", 30, 1.3f);
            }
            else
            {
                chara.buffManager.RefreshBuff("Creed3Buff", true, 1.3f);
            }
        }
        chara.isDead = false;
        isshow = false;
    }

    public void GiveUp()
    {
        if (!isgiveup)
        {
            isgiveup = true;
            // Without a DataHolder, GiveUp only sets the latch and no scene is loaded.
            if (GameObject.Find("DataHolder"))
            {
                sce_data.ResetParameter();
                GameObject.Find("DataHolder").GetComponent<MapList>().ResetSlot();
                SplashSceen.instance.LoadScene(2);
            }

        }
    }

    private void DamageDetection()
    {
        if (!chara.isDead)
        {
            // Example: with maxHealth 100, isDamaged turns on at 20 or less and off above 20. The
            // flag is written only when it changes.
            if (chara.currentHealth <= chara.maxHealth * 0.2f && !anim.GetBool("isDamaged"))
            {
                anim.SetBool("isDamaged", true);
            }
            else if(chara.currentHealth > chara.maxHealth * 0.2f && anim.GetBool("isDamaged"))
            {
                anim.SetBool("isDamaged", false);
            }
        }
        else if(chara.isDead && !isshow)
        {
            isshow = true;
            // sce_data is null without a DataHolder, and that case is treated as not a challenge.
            if (sce_data == null || !sce_data.isChallenge)
            {
                dietext.SetActive(true);
            }
            // The revive panel appears 1 s after death is detected.
            Invoke("ShowReviveInfo", 1);
        }
    }
}
