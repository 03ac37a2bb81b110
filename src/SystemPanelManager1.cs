/*
 * Mirrors the GameSetting found on the DataHolder object into two volume sliders and two On/Off
 * toggles, then writes the values back when the panel closes. Awake finds the setting, and
 * OnEnable, which runs after it, reloads the controls from it each time the panel is shown. The
 * toggle methods flip local flags and refresh their labels, while the slider callbacks push
 * volumes to SoundManager straight away. Confirm copies everything back, saves and hides the
 * panel; disabling the panel in any other way also runs Confirm through OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemPanelManager1 : MonoBehaviour
{
    /// <summary>
    /// Stays null when no DataHolder object is found. Loading and saving are then skipped, and the
    /// controls keep only local state.
    /// </summary>
    private GameSetting setting;
    public Slider se;
    public Slider music;
    public Text showHealth;
    public Text showDamage;

    //language things
    public Text optionTitle;
    public Text musicTitle;
    public Text seTitle;
    public Text healthTitle;
    public Text damageTitle;
    private bool showHealthBar;
    private bool showDamageNumber;
    private int selectedLanguage = 1;
    /// <summary>
    /// Only selectedLanguage 1 and 2 have label sets. Any other value leaves the labels unchanged.
    /// </summary>
    private void SetOption()
    {
        if (selectedLanguage == 1)
        {
            optionTitle.text = "系統";
            musicTitle.text = "BGM";
            seTitle.text = "音效";
            healthTitle.text = "敵人血條";
            damageTitle.text = "傷害數字";

        }
        else if (selectedLanguage == 2)
        {
            optionTitle.text = "SYSTEM";
            musicTitle.text = "BGM";
            seTitle.text = "SE";
            healthTitle.text = "HealthBar";
            damageTitle.text = "DmgNumber";

        }

    }

    //.text things
    public void ChangeHealthBar()
    {
        // The two branches cover both values, so each call flips the flag exactly once before the
        // label is refreshed.
        if (showHealthBar)
        {
            showHealthBar = false;
        }
        else if (!showHealthBar)
        {
            showHealthBar = true;
        }
        SetHealthBar();

    }

    public void ChangeDmgNum()
    {
        if (showDamageNumber)
        {
            showDamageNumber = false;
        }
        else if (!showDamageNumber)
        {
            showDamageNumber = true;
        }
        SetDmgNumber();
    }
    
    private void SetHealthBar()
    {
        if(showHealthBar)
        {
            showHealth.text = "On";
        }
        else if(!showHealthBar)
        {
            showHealth.text = "Off";
        }
    }
    private void SetDmgNumber()
    {
        if (showDamageNumber)
        {
            showDamage.text = "On";
        }
        else if (!showDamageNumber)
        {
            showDamage.text = "Off";
        }
    }


    /// <summary>
    /// Needs setting to be non-null; OnEnable checks this before calling. The flags are assigned
    /// before the Set methods run, so the labels match the loaded values.
    /// </summary>
    public void LoadFromData()//setting panel Bar調整
    {
        se.value = setting.seVolume;
        music.value = setting.musicVolume;
        showHealthBar = setting.showHealthBar;
        showDamageNumber = setting.showDamageNumber;
        selectedLanguage = setting.selectedLanguage;

        SetDmgNumber();
        SetHealthBar();
        SetOption();
    }

    private void OnEnable()
    {
        if (setting != null)
        {
            LoadFromData();

        }

    }

    private void OnDisable()
    {
        Confirm();
    }

    /// <summary>
    /// Volume changes apply at once, but they are saved only when Confirm runs.
    /// </summary>
    public void RefreshMusicVolume()
    {
        SoundManager.instance.SetMusicVolume(music.value);
    }

    public void RefreshSeVolume()
    {
        SoundManager.instance.SetSeVolume(se.value);
    }

    public void Confirm()
    {
        if (setting != null)
        {
            setting.seVolume = se.value;
            setting.musicVolume = music.value;
            setting.showHealthBar=showHealthBar;
            setting.showDamageNumber = showDamageNumber;
            setting.selectedLanguage = selectedLanguage;
            setting.SaveSetting();
        }


        gameObject.SetActive(false);
    }

    private void Awake()
    {
        // GameObject.Find returns null when no active object has this name, and that null makes
        // the check false.
        if (GameObject.Find("DataHolder"))
        {
            setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();//把GameSetting抓過來
        }
       
    }
}
