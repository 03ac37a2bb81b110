/*
 * An in-game options panel with the same controls as the title-screen one, plus ABORT and EXIT
 * labels. It loads the setting only once, in Awake, so reopening the panel shows the values it
 * held when it last closed. ChangeLanguage cycles the label language. Confirm resumes time, saves,
 * and pushes the two toggles to every active EnemyData before hiding the panel. Awake also
 * disables the abort button in build index 2, and in build index 3 during a challenge.
 */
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
    /// <summary>
    /// Both toggles start on. They keep these values when no DataHolder exists, and Confirm still
    /// sends them to the enemies.
    /// </summary>
    private bool showHealthBar=true;
    private bool showDamageNumber=true;

    //language things
    public Text optionTitle;
    public Text musicTitle;
    public Text seTitle;
    public Text healthTitle;
    public Text damageTitle;
    public Text abort;
    public Text exit;
    /// <summary>
    /// Defaults to 0 when nothing is loaded, and SetOption then leaves the labels unchanged. From
    /// 0, ChangeLanguage(1) gives 1 and ChangeLanguage(-1) gives -1, which wraps to 2.
    /// </summary>
    private int selectedLanguage;

    private void SetOption()
    {
        if (selectedLanguage == 1)
        {
            optionTitle.text = "系統";
            musicTitle.text = "BGM";
            seTitle.text = "音效";
            healthTitle.text = "敵人血條";
            damageTitle.text = "傷害數字";
            abort.text = "放棄";
            exit.text = "離開";

        }
        else if (selectedLanguage == 2)
        {
            optionTitle.text = "SYSTEM";
            musicTitle.text = "BGM";
            seTitle.text = "SE";
            healthTitle.text = "HealthBar";
            damageTitle.text = "DmgNumber";
            abort.text = "ABORT";
            exit.text = "EXIT";

        }
        else if (selectedLanguage == 3)
        {
            // Value 3 can arrive only from the loaded setting, because ChangeLanguage never
            // produces it.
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

    /// <summary>
    /// Wraps within 1..2, the languages the text loaders read. For example, 2 + 1 becomes 1.
    /// </summary>
    public void ChangeLanguage(int i)
    {
        selectedLanguage += i;
        if (selectedLanguage > 2)
        {
            selectedLanguage = 1;
        }
        else if (selectedLanguage < 1)
        {
            selectedLanguage = 2;
        }
        SetOption();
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
        // Time is reset to normal speed first, even when no setting exists, so closing the panel
        // always resumes the game.
        Time.timeScale = 1;
        if (setting != null)
        {
            setting.seVolume = se.value;
            setting.musicVolume = music.value;
            setting.showHealthBar=showHealthBar;
            setting.showDamageNumber = showDamageNumber;
            setting.selectedLanguage = selectedLanguage;
            setting.SaveSetting();
        }
        // FindObjectsOfType returns only active objects. Enemies that are inactive or spawned
        // later are not updated here.
        EnemyData[] datas = FindObjectsOfType<EnemyData>();
        foreach(EnemyData data in datas)
        {
            data.ShowHealthBar(showHealthBar);
            data.ShowDamageNumber(showDamageNumber);
        }

        gameObject.SetActive(false);
    }

    private void Awake()
    {
        if (GameObject.Find("DataHolder"))
        {
            setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();//把GameSetting抓過來
            LoadFromData();
        }
        // Build index 2 always locks the abort button. Index 3 locks it only when the scene's
        // ScenarioDirector reports a challenge.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            abort.gameObject.GetComponent<Button>().interactable = false;
        }
        else if(SceneManager.GetActiveScene().buildIndex == 3)
        {
            // Assumes that scene 3 contains an active object named ScenarioDirector with that
            // component.
            if(GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().isChallenge)
                abort.gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
