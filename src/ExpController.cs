/*
 * Drives one creed's upgrade panel. thisCount indexes both a line of the localised CreedLog text
 * and a level/exp pair in CharacterData.currentCreed. Start loads the text and the saved values.
 * IncreseLevel and IncreseCreed6Level animate a level gain, and DecreseLevel undoes unconfirmed
 * gains down to the saved level. Pending state lives in the displayed texts and the slider.
 * ConfirmData writes that state back to CharacterData, while DataRecover reloads the saved values.
 * isIncresing blocks these actions while an animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpController : MonoBehaviour {

    public AudioClip levelSound;
    public AudioClip clickSound;
    public AudioClip confirmSound;

    public Slider creedExp;
    public Text creedLevel;
    public Text expNum;
    public Text allFaith;
    public Text titleText;
    public Text mainText;
    public GameObject btnSum;

    /// <summary>
    /// For ordinary creeds this is the faith cost of the next level, 100 + level * 20; for creed 5
    /// it is the fixed step of 50.
    /// </summary>
    float expMaxValue = 100;
    private string[] mainString;
    private string[] subString;

    /// <summary>
    /// These hold the saved values as last read from or written to CharacterData; DecreseLevel
    /// never goes below currentCreedLevel.
    /// </summary>
    private int currentCreedExp = 0;
    private int currentCreedLevel = 0;
    private int currentFaith = 0;

    int maxLevel = 5;
    CharacterData data;
    TextAsset sourceFile;

    /// <summary>
    /// Set while a level-up coroutine runs; the button handlers and ConfirmData check it, so
    /// animations never overlap and a half-finished gain is never saved.
    /// </summary>
    bool isIncresing = false;

    int language = 1;

    /// <summary>
    /// Selects the line in the text resource and the pair of slots in currentCreed; the value 5
    /// selects the special three-level creed.
    /// </summary>
    public int thisCount;

    /// <summary>
    /// Marks a creed 5 gain made while other changes were still unconfirmed; DataRecover then saves
    /// that gain on its own.
    /// </summary>
    bool isvideoed =false;
	// Use this for initialization
	void Start () {
		if(GameObject.Find("DataHolder"))
        {
            data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            language = GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage;
            switch(language)
            {
                case 1:
                    sourceFile = Resources.Load("CreedLog_chinese") as TextAsset;
                    break;
                case 2:
                    sourceFile = Resources.Load("CreedLog_english") as TextAsset;
                    break;
            }
            // The text holds one creed per line, with fields separated by ';': the title first,
            // then the fragments used by SetCreedValue.
            mainString = sourceFile.text.Split('\n');
            subString = mainString[thisCount].ToString().Split(';');
            titleText.text = subString[0];
            LoadFromData();
            SetCreedValue(currentCreedLevel);
        }
	}

    void LoadFromData()
    {
        // Each creed uses two slots, the level at thisCount * 2 and the exp at the next index; for
        // example, creed 3 uses slots 6 and 7.
        currentCreedLevel = data.currentCreed[thisCount * 2];
        currentCreedExp = data.currentCreed[thisCount * 2 + 1];
        creedExp.value = currentCreedExp;
        creedLevel.text = currentCreedLevel.ToString();
        currentFaith = data.currentFaith;
        // Creed 5 has three levels of 50 each, so the bar spans 150 and its value is the level
        // times 50; for example, level 2 shows 100/150.
        if(thisCount == 5)
        {
            maxLevel = 3;
            expMaxValue = 50;
            creedExp.maxValue = 150;
            creedExp.value = currentCreedLevel * 50;
        }
        else
        {
            // For example, level 2 gives a cost and bar maximum of 140.
            expMaxValue = 100 + currentCreedLevel * 20;
            creedExp.maxValue = expMaxValue;
        }
        allFaith.text = data.currentFaith.ToString();
        if (currentCreedLevel == maxLevel)
        {
            expNum.text = "MAX";
        }
        else
        {
            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();
        }
    }

    /// <summary>
    /// Puts the current bonus between fragments [1] and [2]. Level 0 shows 0, level 5 drops the
    /// next-step hint and uses olive, and other levels compute the bonus per creed. For example,
    /// creed 3 at level 2 shows 2 * 10 + 10 = 30 followed by (+10).
    /// </summary>
    void SetCreedValue(int level)
    {
        if(level == 0)
        {
            switch (thisCount)
            {
                case 0:
                    mainText.text = subString[1] + "0" + subString[2] + "<color=blue>(+10)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 1:
                    mainText.text = subString[1] + "0" + subString[2] + "<color=blue>(+10)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 2:
                    mainText.text = subString[1] + "0" + subString[2] + "<color=blue>(+5)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 3:
                    mainText.text = subString[1] + "0" + subString[2] + "<color=blue>(+20)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 4:
                    mainText.text = subString[1] + "0" + subString[2] + "<color=blue>(+10)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 5:
                    mainText.text =subString[1] + "\n" + subString[2];
                    break;
            }
            
        }
        else if(level == 5)
        {
            switch (thisCount)
            {
                case 0:
                    mainText.text = subString[1] + (level * 10).ToString() + subString[2] + "\n" + "<color=olive>" + subString[3] + "</color>";
                    break;
                case 1:
                    mainText.text = subString[1] + (level * 5 + 5).ToString() + subString[2] + "\n" + "<color=olive>" + subString[3] + "</color>";
                    break;
                case 2:
                    mainText.text = subString[1] + (level * 5).ToString() + subString[2] + "\n" + "<color=olive>" + subString[3] + "</color>";
                    break;
                case 3:
                    mainText.text = subString[1] + (level * 10 + 10).ToString() + subString[2] + "\n" + "<color=olive>" + subString[3] + "</color>";
                    break;
                case 4:
                    mainText.text = subString[1] + (level * 5 + 5).ToString() + subString[2] + "\n" + "<color=olive>" + subString[3] + "</color>";
                    break;
                case 5:
                    mainText.text = subString[1] + "\n" + subString[2];
                    break;
            }
        }
        else
        {
            switch (thisCount)
            {
                case 0:
                    mainText.text = subString[1] + (level * 10).ToString() + subString[2] + "<color=blue>(+10)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 1:
                    mainText.text = subString[1] + (level * 5 + 5).ToString() + subString[2] + "<color=blue>(+5)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 2:
                    mainText.text = subString[1] + (level * 5).ToString() + subString[2] + "<color=blue>(+5)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 3:
                    mainText.text = subString[1] + (level * 10 + 10).ToString() + subString[2] + "<color=blue>(+10)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 4:
                    mainText.text = subString[1] + (level * 5 + 5).ToString() + subString[2] + "<color=blue>(+5)</color>\n" + "<color=grey>" + subString[3] + "</color>";
                    break;
                case 5:
                    mainText.text = subString[1] + "\n" + subString[2];
                    break;
            }
        }
    }

    public void IncreseCreed6Level()
    {
        SoundManager.instance.PlaySingleUISFX(clickSound);
        // Creed 5 costs no faith here; the only limits are a running animation and the level cap,
        // read from the displayed level.
        if (!isIncresing && int.Parse(creedLevel.text) < maxLevel)
        {
            isIncresing = true;
            StartCoroutine("IncresingCreed6Level");
        }
    }
    public void IncreseLevel()
    {
        SoundManager.instance.PlaySingleUISFX(clickSound);
        // The displayed faith must be at least the bar maximum; for example, with 130 faith and a
        // maximum of 140, only the click sound plays.
        if (!isIncresing && (int.Parse(allFaith.text) >= creedExp.maxValue) && (int.Parse(creedLevel.text) < maxLevel))
        {
            isIncresing = true;
            StartCoroutine("IncresingLevel");
        }
    }

    IEnumerator IncresingCreed6Level()
    {
        float terminalValue = creedExp.value + 50;
        float startValue = creedExp.value;
        float startTime = Time.time;
        while (Time.time < startTime + 1f)
        {
            // t is the elapsed time in seconds, so the bar fills over one second; CeilToInt keeps
            // the shown number whole.
            creedExp.value = Mathf.CeilToInt(Mathf.Lerp(startValue, terminalValue, (Time.time - startTime)));
            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();
            yield return null;
        }

        creedLevel.text = (int.Parse(creedLevel.text) + 1).ToString();
        creedExp.value = terminalValue;
        SetCreedValue(int.Parse(creedLevel.text));
        isIncresing = false;
        SoundManager.instance.PlaySingleUISFX(levelSound);
        if(int.Parse(creedLevel.text) == maxLevel)
        {
            expNum.text = "MAX";
        }
        else
        {
            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();
        }
        // While other changes are still pending (btnSum visible), the gain is only flagged;
        // otherwise it is saved at once.
        if(btnSum.activeSelf)
        {
            if(!isvideoed)
            {
                isvideoed = true;
            }
        }
        else
        {
            ConfirmData();
        }
    }

    IEnumerator IncresingLevel()
    {
        // For example, with 300 faith at level 1 (maximum 120), the bar fills by 120 and faith
        // counts down to 180. The level then becomes 2 and the maximum 140.
        float terminalValue = creedExp.value + creedExp.maxValue;
        float remainFaith = int.Parse(allFaith.text) - creedExp.maxValue;
        float faithstart = float.Parse(allFaith.text);
        float startValue = creedExp.value;
        float startTime = Time.time;
        while (Time.time < startTime + 1f)
        {
            creedExp.value = Mathf.CeilToInt(Mathf.Lerp(startValue, terminalValue, (Time.time - startTime)));

            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();

            allFaith.text = Mathf.FloorToInt(Mathf.Lerp(faithstart, remainFaith, (Time.time - startTime))).ToString();

            yield return null;
        }

        allFaith.text = remainFaith.ToString();
        creedLevel.text = (int.Parse(creedLevel.text) + 1).ToString();
        creedExp.maxValue = creedExp.maxValue + 20;
        // The bar restarts empty for the next level. btnSum is shown as the marker that
        // unconfirmed changes exist, which IncresingCreed6Level checks.
        creedExp.value = 0;
        SetCreedValue(int.Parse(creedLevel.text));
        isIncresing = false;
        btnSum.SetActive(true);
        SoundManager.instance.PlaySingleUISFX(levelSound);
        if (int.Parse(creedLevel.text) == maxLevel)
        {
            expNum.text = "MAX";
        }
        else
        {
            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();
        }
    }

    public void DecreseLevel()
    {
        SoundManager.instance.PlaySingleUISFX(clickSound);
        // Only levels gained since the last save can be undone, because currentCreedLevel holds
        // the saved level.
        if (!isIncresing && int.Parse(creedLevel.text) > currentCreedLevel)
        {
            creedLevel.text = (int.Parse(creedLevel.text) - 1).ToString();
            SetCreedValue(int.Parse(creedLevel.text));
            // Refunds the cost of the level undone, 20 below the bar's current maximum.
            allFaith.text = (int.Parse(allFaith.text) + (thisCount == 5 ? expMaxValue : creedExp.maxValue - 20)).ToString();
            // Creed 5 steps the bar back by 50. Other creeds shrink the maximum by 20 back to the
            // previous level's cost, for example from 140 to 120.
            if(thisCount == 5)
            {
                creedExp.value -= 50;
            }
            else
            {
                creedExp.maxValue -= 20;
            }
            expNum.text = (creedExp.value).ToString() + "/" + (creedExp.maxValue).ToString();
        }
    }

    public void DataRecover()
    {
        // Discards pending changes by putting the saved values back into the UI.
        LoadFromData();
        SetCreedValue(currentCreedLevel);
        btnSum.SetActive(false);
        if(isvideoed)
        {
            isvideoed = false;
            // A flagged creed 5 gain is stored as one level above the saved one, with exp of that
            // level times 50, and the panel reloads from it.
            data.currentCreed[thisCount * 2] = currentCreedLevel + 1;
            data.currentCreed[thisCount * 2 + 1] = (currentCreedLevel + 1) * 50;
            data.SaveCharacterInfo();
            LoadFromData();
        }
    }

    public void ConfirmSound()
    {
        SoundManager.instance.PlaySingleUISFX(confirmSound);
    }

    public void ConfirmData()
    {
        // Ignored while an animation runs, so a half-finished level-up is never written.
        if(!isIncresing)
        {
            if(isvideoed)
            {
                isvideoed = false;
            }
            // The displayed values become the saved ones, so DecreseLevel can no longer go below
            // this level.
            currentCreedExp = Mathf.FloorToInt(creedExp.value);
            currentCreedLevel = int.Parse(creedLevel.text);
            currentFaith = int.Parse(allFaith.text);

            data.currentCreed[thisCount * 2] = currentCreedLevel;
            data.currentCreed[thisCount * 2 + 1] = currentCreedExp;
            data.currentFaith = currentFaith;
            data.SaveCharacterInfo();

            btnSum.SetActive(false);
            // Ordinary creeds recompute the cost from the saved level; for example, level 3 gives
            // 160.
            if(thisCount != 5)
            {
                expMaxValue = 100 + currentCreedLevel * 20;
                creedExp.maxValue = expMaxValue;
            }
        }
    }
}
