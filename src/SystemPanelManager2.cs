using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// In-game options panel with two languages. It also pushes the toggles to enemies already in the
/// scene.
/// </summary>
public class SystemPanelManager2 : MonoBehaviour
{
    private GameSetting setting;
    public Slider se;
    public Slider music;
    public Text showHealth;
    public Text showDamage;
    private bool sH=true;
    private bool sD=true;

    //language things
    public Text optionTitle;
    public Text musicTitle;
    public Text seTitle;
    public Text healthTitle;
    public Text damageTitle;
    public Text abort;
    public Text exit;
    /// <summary>
    /// Stays 0 when no DataHolder is found, and SetOption then changes no labels.
    /// </summary>
    private int lng;

    private void SetOption()
    {
        if (lng == 1)
        {
            optionTitle.text = "系統";
            musicTitle.text = "BGM";
            seTitle.text = "音效";
            healthTitle.text = "敵人血條";
            damageTitle.text = "傷害數字";
            abort.text = "放棄";
            exit.text = "離開";

        }
        else if (lng == 2)
        {
            optionTitle.text = "SYSTEM";
            musicTitle.text = "BGM";
            seTitle.text = "SE";
            healthTitle.text = "HealthBar";
            damageTitle.text = "DmgNumber";
            abort.text = "ABORT";
            exit.text = "EXIT";

        }
        else if (lng == 3)
        {
            optionTitle.text = "システム";
            musicTitle.text = "BGM";
            seTitle.text = "効果音";
            healthTitle.text = "敵HP表示";
            damageTitle.text = "ダメージ表示";
            abort.text = "中止";
            exit.text = "終了";

        }
    }
    //.text things
    public void ChangeHealthBar()
    {
        if (sH)
        {
            sH = false;
        }
        else if (!sH)
        {
            sH = true;
        }
        SetHealthBar();

    }

    public void ChangeDmgNum()
    {
        if (sD)
        {
            sD = false;
        }
        else if (!sD)
        {
            sD = true;
        }
        SetDmgNumber();
    }

    /// <summary>
    /// Wraps within 1..2, the languages the text loaders read. For example, 2 + 1 becomes 1.
    /// </summary>
    public void ChangeLanguage(int i)
    {
        lng += i;
        if (lng > 2)
        {
            lng = 1;
        }
        else if (lng < 1)
        {
            lng = 2;
        }
        SetOption();
    }

    private void SetHealthBar()
    {
        if(sH)
        {
            showHealth.text = "On";
        }
        else if(!sH)
        {
            showHealth.text = "Off";
        }
    }
    private void SetDmgNumber()
    {
        if (sD)
        {
            showDamage.text = "On";
        }
        else if (!sD)
        {
            showDamage.text = "Off";
        }
    }


    public void LoadFromData()//setting panel Bar調整
    {
        se.value = setting.seVolume;
        music.value = setting.musicVolume;
        sH = setting.showHealthBar;
        sD = setting.showDamageNumber;
        lng = setting.selectedLanguage;

        SetDmgNumber();
        SetHealthBar();
        SetOption();
    }

    private void OnDisable()
    {
        Confirm();
    }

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
        // Resumes game time whether or not settings could be saved.
        Time.timeScale = 1;
        if (setting != null)
        {
            setting.seVolume = se.value;
            setting.musicVolume = music.value;
            setting.showHealthBar=sH;
            setting.showDamageNumber = sD;
            setting.selectedLanguage = lng;
            setting.SaveSetting();
        }
        // Applied to every enemy present, even when there is no GameSetting to save to.
        EnemyData[] datas = FindObjectsOfType<EnemyData>();
        foreach(EnemyData data in datas)
        {
            data.ShowHealthBar(sH);
            data.ShowDamageNumber(sD);
        }

        gameObject.SetActive(false);
    }

    private void Awake()
    {
        if (GameObject.Find("DataHolder"))
        {
            setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();//把GameSetting抓過來
            // Loads here rather than in OnEnable, so the panel shows saved values from its first
            // activation.
            LoadFromData();
        }
        // Scene 2 never allows abort. Scene 3 disables it only in challenge mode, and needs a
        // ScenarioDirector object in that scene.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            abort.gameObject.GetComponent<Button>().interactable = false;
        }
        else if(SceneManager.GetActiveScene().buildIndex == 3)
        {
            if(GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().isChallenge)
                abort.gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
