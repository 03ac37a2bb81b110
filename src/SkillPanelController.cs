/*
 * Shows skill details for two parts of the character data, Lufa and Herl, each with three skill
 * slots, an epiphany slot and five powers that can be bound to the skill slots. Awake finds the
 * shared CharacterData and the language on the DataHolder object, then splits that language's text
 * resources into line arrays. ChangeToLufa or ChangeToHerl then picks a part, tints its slot icons
 * and fills the five power bars. The Show methods select a slot, animate button scales with the
 * BtnLarge and BtnSmall coroutines, and build the detail text from semicolon-separated fields plus
 * level-based numbers. skillSelected records the slot so that NextSkill, PreviousSkill and
 * SetSkill know where they stand, and ResetBtn, also run from OnDisable, restores the initial text
 * and scales.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

/// <summary>
/// Unity component whose public fields are wired in the editor, while data and the text files are
/// resolved in Awake. ChangeToLufa, ChangeToHerl, ShowMight and the Show methods read data without
/// a null check, so they rely on Awake having found the DataHolder object.
/// </summary>
public class SkillPanelController : MonoBehaviour
{
    //分四個部分顯示火力與光力

    public GameObject lufaPart;
    /// <summary>
    /// Whichever of lufaPart and herlPart is active decides the part that NextSkill, PreviousSkill,
    /// SetSkill and ShowMight act on. ChangeToLufa and ChangeToHerl always switch one on and the
    /// other off.
    /// </summary>
    public GameObject herlPart;
    /// <summary>
    /// Detail area that ResetSkillDetail opens, and that ResetBtn, ShowMight and both epiphany
    /// views close.
    /// </summary>
    public GameObject mightPanel;

    /// <summary>
    /// Shared character state taken from the DataHolder object in Awake. It stays null when that
    /// object is absent, and in that case SetSkill does nothing.
    /// </summary>
    CharacterData data;
    /// <summary>
    /// Language-specific text resources chosen in Awake; after Awake only their split line arrays
    /// are used.
    /// </summary>
    TextAsset skillFile;
    TextAsset epiphanyFile;
    TextAsset mightFile;

    /// <summary>
    /// Current slot: 0 means none, 1 to 3 are the skill slots and 4 is the epiphany slot. ResetBtn
    /// sets it back to 0, and each Show method sets its own number.
    /// </summary>
    int skillSelected = 0;
    /// <summary>
    /// Lines of the skill file, read in blocks of seven: a header row for the slot, then one row
    /// for each active power from 0 to 5. Lufa slots start at rows 0, 7 and 14, and Herl slots at
    /// 21, 28 and 35, so the file needs at least 42 lines.
    /// </summary>
    string[] skillDetail;
    /// <summary>
    /// Lines of the epiphany file. Lufa reads row activeEpiphany and Herl reads row activeEpiphany
    /// + 16.
    /// </summary>
    string[] epiphanyDetail;
    /// <summary>
    /// Fields of the row for the active power, split on ';'. The skill views read fields 1 to 3 and
    /// never field 0.
    /// </summary>
    string[] mightString;
    /// <summary>
    /// Fields of the slot header row, or of the epiphany row. Field 0 becomes the title, and the
    /// later fields are joined around the highlighted numbers.
    /// </summary>
    string[] skillString;
    /// <summary>
    /// Lines of the might file, indexed directly by the power number that ShowMight receives.
    /// </summary>
    string[] mightDetail;

    public Text skillText;
    public Text mightText;
    public Text titleText;
    /// <summary>
    /// Holds five icons, one per power. After ResetSkillDetail hides them all, child k is shown
    /// again for active power k + 1.
    /// </summary>
    public GameObject mightIconSum;
    /// <summary>
    /// Selection group that replaces the icon group while the selected slot has no active power
    /// (value 0).
    /// </summary>
    public GameObject mightSelectSum;
    /// <summary>
    /// Shown by ResetSkillDetail, then hidden again by a skill view whose slot has no power and by
    /// ShowMight.
    /// </summary>
    public GameObject resetBtn;

    /// <summary>
    /// The four Lufa slot buttons. The first child of slots 1 to 3 carries the power tint. The
    /// fourth slot is the epiphany button: its children 0 and 1 repeat the tints of slots 1 and 2,
    /// and slot 3 has no mirror.
    /// </summary>
    public GameObject lufaSkill1;
    public GameObject lufaSkill2;
    public GameObject lufaSkill3;
    public GameObject lufaSkill4;

    /// <summary>
    /// Herl counterparts of the Lufa slot buttons, with the same child layout and the same
    /// mirroring on the fourth button.
    /// </summary>
    public GameObject herlSkill1;
    public GameObject herlSkill2;
    public GameObject herlSkill3;
    public GameObject herlSkill4;

    /// <summary>
    /// Three parallel groups of five children, where child i shows power i + 1: the percentage
    /// label, the experience bar (an Image inside each child) and the level label.
    /// </summary>
    public GameObject mightpercentSum;
    public GameObject mightexpSum;
    public GameObject mightlvlSum;

    /// <summary>
    /// Text that skillText had in the editor, captured once in Start and restored by ResetBtn.
    /// </summary>
    string initiateText;
    /// <summary>
    /// Scratch values for the bar loops in ChangeToLufa and ChangeToHerl. Both methods zero them
    /// once the loop ends.
    /// </summary>
    float exp;
    float level;

    /// <summary>
    /// A value of 1 loads the Chinese files and 2 loads the English ones. It stays 1 when no
    /// DataHolder exists, and Awake assigns files only for these two values.
    /// </summary>
    int language = 1;


    /// <summary>
    /// Start runs after Awake, and it runs only once, so the captured text is the editor-assigned
    /// content of skillText.
    /// </summary>
    void Start()
    {
        initiateText = skillText.text;
    }
    /// <summary>
    /// Hiding the panel clears the selection, the title and the button scales, so the panel reopens
    /// in its initial state.
    /// </summary>
    void OnDisable()
    {
        ResetBtn();
    }
    /// <summary>
    /// Switches the view to Lufa, re-tints its slot icons from the active powers and refreshes the
    /// five power bars. A bar's capacity grows by 25 per level: with level 2 and 75 exp, full is
    /// 150, so the bar fills to 0.5 and the label reads 50%.
    /// </summary>
    public void ChangeToLufa()
    {
        lufaPart.SetActive(true);
        herlPart.SetActive(false);
        SetLufaColor();

        // The power arrays are read at indexes 1 to 5, so they need at least six entries. The
        // index i is the child position in the three UI groups.
        for (int i = 0; i < 5; i++)
        {
            exp = data.currentLufa.powerExp[i + 1];
            level = data.currentLufa.powerLevel[i + 1];
            // exp and level are floats, so exp / full is a real fraction. Mathf.Floor keeps the
            // percentage whole, so a fill of 0.999 is shown as 99%.
            float full = 100 + level * 25;

            mightexpSum.transform.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount = exp / full;
            mightlvlSum.transform.GetChild(i).GetComponent<Text>().text = level.ToString();
            mightpercentSum.transform.GetChild(i).GetComponent<Text>().text = Mathf.Floor(exp / full * 100).ToString() + "%";
        }
        exp = 0;
        level = 0;
    }
    /// <summary>
    /// Same steps as ChangeToLufa, but it reads data.currentHerl and shows herlPart.
    /// </summary>
    public void ChangeToHerl()
    {
        herlPart.SetActive(true);
        lufaPart.SetActive(false);
        SetHerlColor();

        for (int i = 0; i < 5; i++)
        {
            exp = data.currentHerl.powerExp[i + 1];
            level = data.currentHerl.powerLevel[i + 1];
            // Same capacity rule as for Lufa: level 0 holds 100 exp, and each level adds 25.
            float full = 100 + level * 25;

            mightexpSum.transform.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount = exp / full;
            mightlvlSum.transform.GetChild(i).GetComponent<Text>().text = level.ToString();
            mightpercentSum.transform.GetChild(i).GetComponent<Text>().text = Mathf.Floor(exp / full * 100).ToString() + "%";
        }
        exp = 0;
        level = 0;
    }

    /// <summary>
    /// Returns the panel to its unselected state. It restores the initial text and sets the title
    /// by language: 2 gives the English title, and any other value gives the Chinese one. It then
    /// closes the detail area, sets skillSelected to 0 and snaps all eight buttons to scale 1
    /// without animation.
    /// </summary>
    public void ResetBtn()
    {
        skillText.text = initiateText;
        titleText.text = language == 2 ? "DETAIL" : "說明";
        mightPanel.SetActive(false);
        skillSelected = 0;

        lufaSkill1.transform.localScale = Vector3.one;
        lufaSkill2.transform.localScale = Vector3.one;
        lufaSkill3.transform.localScale = Vector3.one;
        lufaSkill4.transform.localScale = Vector3.one;
        herlSkill1.transform.localScale = Vector3.one;
        herlSkill2.transform.localScale = Vector3.one;
        herlSkill3.transform.localScale = Vector3.one;
        herlSkill4.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Steps forward through slots 1, 2 and 3, then to the epiphany slot of the active part. With
    /// skillSelected at 0 no case matches and nothing happens; at 4 the selection stays where it
    /// is.
    /// </summary>
    public void NextSkill()
    {
        if (lufaPart.activeSelf)
        {
            switch (skillSelected)
            {
                case 1:
                    ShowLufaSkill2();
                    break;
                case 2:
                    ShowLufaSkill3();
                    break;
                case 3:
                    ShowLufaEpiphany();
                    break;
                case 4:
                    break;
            }
        }
        else if (herlPart.activeSelf)
        {
            switch (skillSelected)
            {
                case 1:
                    ShowHerlSkill2();
                    break;
                case 2:
                    ShowHerlSkill3();
                    break;
                case 3:
                    ShowHerlEpiphany();
                    break;
                case 4:
                    break;
            }
        }
    }
    /// <summary>
    /// Steps back from the epiphany slot to slot 3 and down to slot 1. It does nothing at slot 1 or
    /// when nothing is selected.
    /// </summary>
    public void PreviousSkill()
    {
        if (lufaPart.activeSelf)
        {
            switch (skillSelected)
            {
                case 1:
                    break;
                case 2:
                    ShowLufaSkill1();
                    break;
                case 3:
                    ShowLufaSkill2();
                    break;
                case 4:
                    ShowLufaSkill3();
                    break;
            }
        }
        else if (herlPart.activeSelf)
        {
            switch (skillSelected)
            {
                case 1:
                    break;
                case 2:
                    ShowHerlSkill1();
                    break;
                case 3:
                    ShowHerlSkill2();
                    break;
                case 4:
                    ShowHerlSkill3();
                    break;
            }
        }
    }
    /// <summary>
    /// Tints each Lufa slot icon by its active power: 0 white, 1 red, 2 yellow, 3 green, 4 blue and
    /// 5 magenta. Slots 1 and 2 also tint their mirror child on lufaSkill4. For value 0 only the
    /// slot's own icon is set here, so the mirror keeps its earlier tint until ShowLufaSkill1 or
    /// ShowLufaSkill2 runs. A value outside 0 to 5 changes nothing.
    /// </summary>
    void SetLufaColor()
    {
        //set subpower active power
        switch (data.currentLufa.activePower1)
        {
            case 0:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                break;
            case 1:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
        // Slot 2 mirrors its tint into child 1 of lufaSkill4.
        switch (data.currentLufa.activePower2)
        {
            case 0:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                break;
            case 1:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
        // Slot 3 has no mirror on lufaSkill4, so only its own icon is tinted.
        switch (data.currentLufa.activePower3)
        {
            case 0:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                break;
            case 1:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
    }
    /// <summary>
    /// Herl version of SetLufaColor, with the same colour for each power and the same mirroring
    /// onto herlSkill4, including the untouched mirror for value 0.
    /// </summary>
    void SetHerlColor()
    {
        //set subpower active power
        switch (data.currentHerl.activePower1)
        {
            case 0:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                break;
            case 1:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
        // Slot 2 mirrors its tint into child 1 of herlSkill4.
        switch (data.currentHerl.activePower2)
        {
            case 0:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                break;
            case 1:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
        switch (data.currentHerl.activePower3)
        {
            case 0:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                break;
            case 1:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                break;
            case 2:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                break;
            case 3:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                break;
            case 4:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                break;
            case 5:
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 1f, 1f);
                break;
        }
    }

    /// <summary>
    /// Awake runs before Start and before any button can be pressed, so data, language and the line
    /// arrays are ready when the UI calls in. CharacterData and GameSetting are both read from the
    /// same DataHolder object.
    /// </summary>
    void Awake()
    {
        // Without a DataHolder the defaults stand: data stays null and the Chinese files are
        // loaded.
        if (GameObject.Find("DataHolder"))
        {
            data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            language = GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage;
        }

        //show selected language
        switch (language)
        {
            case 1:
                skillFile = Resources.Load("SkillLog_chinese") as TextAsset;
                epiphanyFile = Resources.Load("Epiphany_chinese") as TextAsset;
                mightFile = Resources.Load("Might_chinese") as TextAsset;
                break;
            case 2:
                // The English layout sets both text areas to font size 22, then loads the English
                // files.
                skillText.fontSize = 22;
                mightText.fontSize = 22;
                skillFile = Resources.Load("SkillLog_english") as TextAsset;
                epiphanyFile = Resources.Load("Epiphany_english") as TextAsset;
                mightFile = Resources.Load("Might_english") as TextAsset;
                break;
        }


        // Each file is split on newline only. Fields within a line are separated later, with ';',
        // when a view needs them.
        skillDetail = skillFile.text.Split('\n');
        epiphanyDetail = epiphanyFile.text.Split('\n');
        mightDetail = mightFile.text.Split('\n');

    }

    /// <summary>
    /// Animates a button from its current scale to 1.2 over 0.2 seconds of Time.time. It then sets
    /// 1.2 exactly, so the end value does not depend on frame timing. Halfway, at 0.1 s from scale
    /// 1, the lerp gives 1.1.
    /// </summary>
    IEnumerator BtnLarge(GameObject btn)
    {
        Vector3 currentsize = btn.transform.localScale;
        float startTime = Time.time;
        while (Time.time < startTime + 0.2f)
        {
            // The lerp factor runs from 0 toward 1 as elapsed time approaches 0.2 s. Starting from
            // the current scale lets a half-shrunk button grow again smoothly.
            btn.transform.localScale = Vector3.Lerp(currentsize, new Vector3(1.2f, 1.2f, 1.2f), (Time.time - startTime) / 0.2f);
            yield return null;
        }
        btn.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }
    /// <summary>
    /// Counterpart of BtnLarge that moves toward scale 1. The Show methods start it by name on
    /// every slot that is not selected, so a button already at scale 1 simply stays there for 0.2
    /// seconds.
    /// </summary>
    IEnumerator BtnSmall(GameObject btn)
    {
        Vector3 currentscale = btn.transform.localScale;
        float startTime = Time.time;
        while (Time.time < startTime + 0.2f)
        {
            btn.transform.localScale = Vector3.Lerp(currentscale, Vector3.one, (Time.time - startTime) / 0.2f);
            yield return null;
        }
        btn.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Binds power might to the selected skill slot of the active part through SetPower1, SetPower2
    /// or SetPower3. It then re-runs that slot's Show method so the text, icon and tints follow the
    /// new value. For slot 0 or 4 the binding is skipped, but SaveCharacterInfo still runs whenever
    /// data exists.
    /// </summary>
    public void SetSkill(int might)
    {
        //set active power

        if (data != null)
        {
            if (lufaPart.activeSelf)
            {
                switch (skillSelected)
                {
                    case 1:
                        //set subpower active power
                        data.currentLufa.SetPower1(might);
                        // Re-showing the slot after the change re-reads activePower1, so the
                        // selection group gives way to the new power's icon and tint.
                        ShowLufaSkill1();
                        break;
                    case 2:
                        data.currentLufa.SetPower2(might);
                        ShowLufaSkill2();
                        break;
                    case 3:
                        data.currentLufa.SetPower3(might);
                        ShowLufaSkill3();
                        break;
                    case 4:
                        break;
                }
            }
            else if (herlPart.activeSelf)
            {
                switch (skillSelected)
                {
                    case 1:
                        //set subpower active power
                        data.currentHerl.SetPower1(might);
                        ShowHerlSkill1();
                        break;
                    case 2:
                        data.currentHerl.SetPower2(might);
                        ShowHerlSkill2();
                        break;
                    case 3:
                        data.currentHerl.SetPower3(might);
                        ShowHerlSkill3();
                        break;
                    case 4:
                        break;
                }

            }
            // Saving happens after the view refresh, on every call where data is present.
            data.SaveCharacterInfo();
        }
    }

    /// <summary>
    /// Shows the description of power n for the active part in the main text area. It closes the
    /// detail area, hides the reset button and shrinks all four buttons of that part. skillSelected
    /// is left unchanged, so NextSkill and PreviousSkill continue from the slot selected before.
    /// </summary>
    public void ShowMight(int n)
    {
        resetBtn.SetActive(false);
        mightPanel.SetActive(false);

        if (herlPart.activeSelf)
        {
            StartCoroutine("BtnSmall", herlSkill1);
            StartCoroutine("BtnSmall", herlSkill2);
            StartCoroutine("BtnSmall", herlSkill3);
            StartCoroutine("BtnSmall", herlSkill4);
        }
        else if (lufaPart.activeSelf)
        {
            StartCoroutine("BtnSmall", lufaSkill1);
            StartCoroutine("BtnSmall", lufaSkill2);
            StartCoroutine("BtnSmall", lufaSkill3);
            StartCoroutine("BtnSmall", lufaSkill4);

        }


        // This local array hides the mightString field, so the field keeps the fields of the last
        // skill view. The row needs at least five ';' fields.
        string[] mightString = mightDetail[n].ToString().Split(';');

        // Stays 0 when neither part is active, which makes the number shown 0.
        int powerLevel = 0;
        if (lufaPart.activeSelf)
        {
            // Power n is stored at index n + 1, as in ChangeToLufa, while currentSeal is indexed
            // by n itself.
            powerLevel = data.currentLufa.powerLevel[n + 1];
        }
        else if (herlPart.activeSelf)
        {
            powerLevel = data.currentHerl.powerLevel[n + 1];
        }

        titleText.text = mightString[0];
        // The number is powerLevel * 2, raised by 10% per seal. Level 3 with seal 2 gives 6 * 1.2
        // = 7.2, and it sits between fields 1 and 2, followed by fields 3 and 4 on their own
        // lines.
        skillText.text =
            mightString[1]
            + "<color=black>" + (powerLevel*2 * (1+data.currentSeal[n]*.1f)).ToString() + "</color>"
          + mightString[2] + "\n"
          + mightString[3] + "\n"
          + mightString[4];

    }
    /// <summary>
    /// Puts the detail area in its default state before a skill view fills it. mightText is emptied
    /// and all five icons are hidden while their group stays visible. The selection group is
    /// hidden, and both the reset button and the detail area are shown. Each caller then turns on
    /// one icon, or for power 0 swaps to the selection group.
    /// </summary>
    private void ResetSkillDetail()
    {
        mightText.text = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            mightIconSum.transform.GetChild(i).gameObject.SetActive(false);
        }
        mightIconSum.SetActive(true);
        mightSelectSum.SetActive(false);
        resetBtn.SetActive(true);
        mightPanel.SetActive(true);
    }

    /// <summary>
    /// Selects Lufa slot 1 and builds its text from header row 0 and from the row for its active
    /// power (row activePower1 + 1). Power 0 shows base numbers and offers the selection group.
    /// Powers 1 to 5 show values scaled from their own powerLevel entry, turn on icon activePower1
    /// - 1 and re-tint the slot and its mirror on lufaSkill4.
    /// </summary>
    public void ShowLufaSkill1()
    {
        ResetSkillDetail();

        skillSelected = 1;

        // Only the selected slot grows; the other three are animated back to scale 1.
        StartCoroutine("BtnLarge", lufaSkill1);
        StartCoroutine("BtnSmall", lufaSkill2);
        StartCoroutine("BtnSmall", lufaSkill3);
        StartCoroutine("BtnSmall", lufaSkill4);

        skillString = skillDetail[0].ToString().Split(';');
        // activePower1 runs from 0 to 5 in the cases below, so this reads rows 1 to 6 of the
        // block.
        mightString = skillDetail[data.currentLufa.activePower1 + 1].ToString().Split(';');

        titleText.text = skillString[0];

        switch (data.currentLufa.activePower1)
        {
            // No power bound: the reset button is hidden, both tints are set to white and the
            // selection group replaces the icons.
            case 0:
                resetBtn.SetActive(false);
                skillText.text = skillString[1]
                + "<color=black>5</color>"
                + skillString[2]
                + "<color=black>150</color>"
                + skillString[3];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);
                break;

            // Red power. With powerLevel[1] = 2 the main number is 170 + 20 = 190, and the power
            // text shows 20 + 20 = 40. The power number here is not wrapped in a color tag.
            case 1:
                skillText.text = skillString[1]
                + "<color=black>10</color>"
                + skillString[2]
                + "<color=black>"
                + (170 + data.currentLufa.powerLevel[1] * 10).ToString()
                + "</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + (20 + data.currentLufa.powerLevel[1] * 10).ToString()
                 + mightString[2];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            // Each power reads its own powerLevel entry, so power k uses index k. Here level 4
            // gives 10 + 12 = 22.
            case 2:
                skillText.text = skillString[1]
                + "<color=black>5</color>"
                + skillString[2]
                + "<color=black>150</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (10 + data.currentLufa.powerLevel[2] * 3).ToString() + "</color>"
                 + mightString[2];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            case 3:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>150</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (25 + data.currentLufa.powerLevel[3] * 5).ToString() + "</color>"
                 + mightString[2];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            // The blue power puts 0 in the first number where the other powers show 5 or 10.
            case 4:
                skillText.text = skillString[1]
    + "<color=black>0</color>"
    + skillString[2]
    + "<color=black>150</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (20 + data.currentLufa.powerLevel[4] * 5).ToString() + "</color>"
                 + mightString[2];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Magenta power: level 2 gives 25 + 30 = 55 in the power text.
            case 5:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>150</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (25 + data.currentLufa.powerLevel[5] * 15).ToString() + "</color>"
                 + mightString[2];

                lufaSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                lufaSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Slot 2 version of ShowLufaSkill1. It uses header row 7 and power rows 8 to 13, and its tints
    /// go to the slot icon and to child 1 of lufaSkill4.
    /// </summary>
    public void ShowLufaSkill2()
    {
        ResetSkillDetail();

        skillSelected = 2;

        StartCoroutine("BtnSmall", lufaSkill1);
        StartCoroutine("BtnLarge", lufaSkill2);
        StartCoroutine("BtnSmall", lufaSkill3);
        StartCoroutine("BtnSmall", lufaSkill4);

        skillString = skillDetail[7].ToString().Split(';');
        mightString = skillDetail[data.currentLufa.activePower2 + 8].ToString().Split(';');

        titleText.text = skillString[0];

        switch (data.currentLufa.activePower2)
        {
            case 0:
                resetBtn.SetActive(false);

                skillText.text = skillString[1]
    + "<color=black>100</color>"
    + skillString[2]
    + "<color=black>30</color>"
    + skillString[3];

                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);

                break;

            case 1:
                // The first number grows with the red level, at 120 plus 10 per level, and the
                // power text at 20 plus 10 per level.
                skillText.text = skillString[1]
    + "<color=black>"
     + (120 + data.currentLufa.powerLevel[1] * 10).ToString() + "</color>"
     + skillString[2]
    + "<color=black>30</color>"
    + skillString[3];

                mightText.text = mightString[1]
                 + (data.currentLufa.powerLevel[1] * 10 + 20).ToString()
                 + mightString[2];

                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            case 2:
                skillText.text = skillString[1]
   + "<color=black>100</color>"
   + skillString[2]
   + "<color=black>30</color>"
   + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (10 + data.currentLufa.powerLevel[2] * 3).ToString() + "</color>"
                 + mightString[2];

                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            // The main text here comes from fields 2 and 3 of the power row, not from the header,
            // and mightText gets field 1 alone. That row therefore needs four fields. Level 1
            // gives 5 + 25 = 30.
            case 3:
                skillText.text = mightString[2]

     + "<color=black>" + (data.currentLufa.powerLevel[3] * 5 + 25).ToString() + "</color>"
     + mightString[3];
                mightText.text = mightString[1];

                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            // The second number is 30 raised by 10% per level. Level 5 gives 30 * 1.5 = 45, and
            // the power text shows level * 10 = 50.
            case 4:
                skillText.text = skillString[1]
    + "<color=black>100</color>"
    + skillString[2]
    + "<color=black>"
     + (30 * (1 + data.currentLufa.powerLevel[4] * .1f)).ToString()
     + "</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (data.currentLufa.powerLevel[4] * 10).ToString() + "</color>"
                 + mightString[2];
                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Same layout as the green case, built from the power row. Level 2 gives 10 + 30 = 40.
            case 5:
                skillText.text = mightString[2]
     + "<color=black>" + (data.currentLufa.powerLevel[5] * 5 + 30).ToString() + "</color>"
     + mightString[3];
                mightText.text = mightString[1];

                lufaSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                lufaSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Slot 3 version, using header row 14 and power rows 15 to 20. Slot 3 has no mirror on
    /// lufaSkill4, so only its own icon is tinted.
    /// </summary>
    public void ShowLufaSkill3()
    {
        ResetSkillDetail();

        skillSelected = 3;

        StartCoroutine("BtnSmall", lufaSkill1);
        StartCoroutine("BtnSmall", lufaSkill2);
        StartCoroutine("BtnLarge", lufaSkill3);
        StartCoroutine("BtnSmall", lufaSkill4);

        skillString = skillDetail[14].ToString().Split(';');
        mightString = skillDetail[data.currentLufa.activePower3 + 15].ToString().Split(';');

        titleText.text = skillString[0];
        switch (data.currentLufa.activePower3)
        {
            case 0:
                resetBtn.SetActive(false);
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>10</color>"
    + skillString[3];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);

                break;

            // Both header numbers scale with the red level and are floats. Level 2 gives 6 + 0.5 =
            // 6.5 and 12 + 1 = 13, and the power text shows 20 + 10 = 30.
            case 1:
                skillText.text = skillString[1]
     + "<color=black>" + (6f + data.currentLufa.powerLevel[1] * .25f).ToString() + "</color>"
     + skillString[2]
     + "<color=black>" + (12f + data.currentLufa.powerLevel[1] * .5f).ToString() + "</color>"
     + skillString[3];
                mightText.text = mightString[1]
                 + (20f + data.currentLufa.powerLevel[1] * 5).ToString()
                 + mightString[2];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, .1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            // Half steps per level: level 3 gives 1.5 + 1 = 2.5.
            case 2:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>10</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (data.currentLufa.powerLevel[2] * .5f + 1).ToString() + "</color>"
                 + mightString[2];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            case 3:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>10</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (30 + data.currentLufa.powerLevel[3] * 5).ToString() + "</color>"
                 + mightString[2];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            // Level 1 gives 0.5 + 2.5 = 3.
            case 4:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>10</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (data.currentLufa.powerLevel[4] * .5f + 2.5f).ToString() + "</color>"
                 + mightString[2];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Level 2 gives 6 + 10 = 16.
            case 5:
                skillText.text = skillString[1]
    + "<color=black>5</color>"
    + skillString[2]
    + "<color=black>10</color>"
    + skillString[3];
                mightText.text = mightString[1]
                 + "<color=black>" + (data.currentLufa.powerLevel[5] * 3 + 10).ToString() + "</color>"
                 + mightString[2];

                lufaSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Selects the epiphany slot (4). It closes the detail area without calling ResetSkillDetail,
    /// so resetBtn keeps its current state. It grows lufaSkill4 and takes the title and text from
    /// row activeEpiphany of the epiphany file, which needs two ';' fields.
    /// </summary>
    public void ShowLufaEpiphany()
    {
        mightPanel.SetActive(false);

        skillSelected = 4;

        StartCoroutine("BtnSmall", lufaSkill1);
        StartCoroutine("BtnSmall", lufaSkill2);
        StartCoroutine("BtnSmall", lufaSkill3);
        StartCoroutine("BtnLarge", lufaSkill4);


        skillString = epiphanyDetail[data.currentLufa.activeEpiphany].ToString().Split(';');

        titleText.text = skillString[0];
        skillText.text = skillString[1];
    }
    /// <summary>
    /// Herl rows of the epiphany file start 16 lines after Lufa's, so activeEpiphany 2 reads row
    /// 18. The rest follows ShowLufaEpiphany.
    /// </summary>
    public void ShowHerlEpiphany()
    {
        mightPanel.SetActive(false);

        skillSelected = 4;

        StartCoroutine("BtnSmall", herlSkill1);
        StartCoroutine("BtnSmall", herlSkill2);
        StartCoroutine("BtnSmall", herlSkill3);
        StartCoroutine("BtnLarge", herlSkill4);

        skillString = epiphanyDetail[data.currentHerl.activeEpiphany + 16].ToString().Split(';');

        titleText.text = skillString[0];
        skillText.text = skillString[1];
    }
    /// <summary>
    /// Herl slot 1, using header row 21 and power rows 22 to 27. Its header is read only up to
    /// field 2, so the text holds a single highlighted number. Its tints mirror into child 0 of
    /// herlSkill4.
    /// </summary>
    public void ShowHerlSkill1()
    {
        ResetSkillDetail();

        skillSelected = 1;

        StartCoroutine("BtnLarge", herlSkill1);
        StartCoroutine("BtnSmall", herlSkill2);
        StartCoroutine("BtnSmall", herlSkill3);
        StartCoroutine("BtnSmall", herlSkill4);

        skillString = skillDetail[21].ToString().Split(';');
        mightString = skillDetail[data.currentHerl.activePower1 + 22].ToString().Split(';');

        titleText.text = skillString[0];

        switch (data.currentHerl.activePower1)
        {
            // With no power, the base number is 125, and both the slot tint and its mirror are set
            // to white.
            case 0:
                resetBtn.SetActive(false);
                skillText.text = skillString[1]
    + "<color=black>125</color>"
    + skillString[2];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);

                break;

            // mightText takes field 1 of the power row with no number. The main number is 175 plus
            // 5 per red level.
            case 1:
                skillText.text = skillString[1]
    + "<color=black>"
     + (175 + data.currentHerl.powerLevel[1] * 5).ToString() + "</color>"
     + skillString[2];
                mightText.text = mightString[1];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            case 2:
                skillText.text = skillString[1]
   + "<color=black>125</color>"
   + skillString[2];
                mightText.text = mightString[1]
                 + "<color=black>" + (10 + data.currentHerl.powerLevel[2] * 2).ToString() + "</color>"
                 + mightString[2];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            case 3:
                skillText.text = skillString[1]
   + "<color=black>125</color>"
   + skillString[2];
                mightText.text = mightString[1]
                 + "<color=black>" + (15 + data.currentHerl.powerLevel[3] * 5).ToString() + "</color>"
                 + mightString[2];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            // This value falls as the level rises: level 4 gives 50 - 20 = 30.
            case 4:
                skillText.text = skillString[1]
   + "<color=black>125</color>"
   + skillString[2];
                mightText.text = mightString[1]
                 + "<color=black>" + (50 - data.currentHerl.powerLevel[4] * 5).ToString() + "</color>"
                 + mightString[2];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Both numbers scale with the magenta level: level 1 gives 155 + 5 = 160 and 30 + 5 =
            // 35.
            case 5:
                skillText.text = skillString[1]
    + "<color=black>"
    + (155 + data.currentHerl.powerLevel[5] * 5).ToString() + "</color>" + skillString[2];
                mightText.text = mightString[1] + "<color=black>" + (30 + data.currentHerl.powerLevel[5] * 5).ToString() + "</color>"
                 + mightString[2];

                herlSkill1.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                herlSkill4.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Herl slot 2, using header row 28 and power rows 29 to 34, with tints mirrored into child 1
    /// of herlSkill4. Powers 3, 4 and 5 build the main text from fields 2 and 3 of the power row
    /// and put field 1 alone in mightText.
    /// </summary>
    public void ShowHerlSkill2()
    {
        ResetSkillDetail();

        skillSelected = 2;

        StartCoroutine("BtnSmall", herlSkill1);
        StartCoroutine("BtnLarge", herlSkill2);
        StartCoroutine("BtnSmall", herlSkill3);
        StartCoroutine("BtnSmall", herlSkill4);

        skillString = skillDetail[28].ToString().Split(';');
        mightString = skillDetail[data.currentHerl.activePower2 + 29].ToString().Split(';');

        titleText.text = skillString[0];

        switch (data.currentHerl.activePower2)
        {
            case 0:
                resetBtn.SetActive(false);
                skillText.text = skillString[1]
    + "<color=black>400</color>"
    + skillString[2];

                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);
                break;

            // Level 2 gives 450 + 20 = 470 in the main text and 50 + 20 = 70 in the power text.
            case 1:
                skillText.text = skillString[1]
     + "<color=black>" + (450 + data.currentHerl.powerLevel[1] * 10).ToString() + "</color>"
     + skillString[2];
                mightText.text = mightString[1]
                 + (50 + data.currentHerl.powerLevel[1] * 10).ToString()
                 + mightString[2];

                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            case 2:
                skillText.text = skillString[1]
 + "<color=black>400</color>"
 + skillString[2];
                mightText.text = mightString[1]
  + "<color=black>" + (20 + data.currentHerl.powerLevel[2] * 5).ToString() + "</color>"
  + mightString[2];
                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            // Level 1 gives 95 + 5 = 100.
            case 3:
                skillText.text = mightString[2]

     + "<color=black>" + (95 + data.currentHerl.powerLevel[3] * 5).ToString() + "</color>"
     + mightString[3];
                mightText.text = mightString[1];

                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            case 4:
                skillText.text = mightString[2]
 + "<color=black>" + (400 + data.currentHerl.powerLevel[4] * 10).ToString() + "</color>"
 + mightString[3];
                mightText.text = mightString[1];

                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Grows by 45 per level: level 2 gives 390 + 90 = 480.
            case 5:
                skillText.text = mightString[2]
 + "<color=black>" + (390 + data.currentHerl.powerLevel[5] * 45).ToString() + "</color>"
 + mightString[3];
                mightText.text = mightString[1];

                herlSkill2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                herlSkill4.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Herl slot 3, using header row 35 and power rows 36 to 41, the last block of the skill file.
    /// Only herlSkill3 itself is tinted.
    /// </summary>
    public void ShowHerlSkill3()
    {
        ResetSkillDetail();

        skillSelected = 3;

        StartCoroutine("BtnSmall", herlSkill1);
        StartCoroutine("BtnSmall", herlSkill2);
        StartCoroutine("BtnLarge", herlSkill3);
        StartCoroutine("BtnSmall", herlSkill4);

        skillString = skillDetail[35].ToString().Split(';');
        mightString = skillDetail[data.currentHerl.activePower3 + 36].ToString().Split(';');

        titleText.text = skillString[0];
        switch (data.currentHerl.activePower3)
        {
            case 0:
                resetBtn.SetActive(false);

                // With no power, the base numbers are 3 and 10. The green, blue and magenta cases
                // repeat them and change only the power text.
                skillText.text = skillString[1]
              + "<color=black>3</color>"
              + skillString[2]
              + "<color=black>10</color>"
              + skillString[3];

                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

                mightSelectSum.SetActive(true);
                mightIconSum.SetActive(false);

                break;

            case 1:
                skillText.text = skillString[1]
                + "<color=black>3</color>"
                + skillString[2]
                + "<color=black>10</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + (20 + data.currentHerl.powerLevel[1] * 10).ToString()
                 + mightString[2];
                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, .1f, 1f);
                mightIconSum.transform.GetChild(0).gameObject.SetActive(true);

                break;

            // The yellow power changes both header numbers: the first becomes 1 and the second 3
            // plus 0.2 per level, so level 5 gives 4. mightText gets field 1 alone.
            case 2:
                skillText.text = skillString[1]
                + "<color=black>1</color>"
                + skillString[2]
                + "<color=black>" + (3f + data.currentHerl.powerLevel[2] * .2f).ToString() + "</color>"
                + skillString[3];
                mightText.text = mightString[1];

                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(1).gameObject.SetActive(true);

                break;
            case 3:
                skillText.text = skillString[1]
                + "<color=black>3</color>"
                + skillString[2]
                + "<color=black>10</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + (40 + data.currentHerl.powerLevel[3] * 5).ToString()
                 + mightString[2];

                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                mightIconSum.transform.GetChild(2).gameObject.SetActive(true);

                break;

            case 4:
                skillText.text = skillString[1]
                + "<color=black>3</color>"
                + skillString[2]
                + "<color=black>10</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + (25 + data.currentHerl.powerLevel[4] * 5).ToString()
                 + mightString[2];

                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, .3f, 1f, 1f);
                mightIconSum.transform.GetChild(3).gameObject.SetActive(true);

                break;
            // Quarter-point steps: level 3 gives 10 + 7.5 = 17.5 in the power text.
            case 5:
                skillText.text = skillString[1]
                + "<color=black>3</color>"
                + skillString[2]
                + "<color=black>10</color>"
                + skillString[3];
                mightText.text = mightString[1]
                 + (10 + data.currentHerl.powerLevel[5] * 2.5f).ToString()
                 + mightString[2];

                herlSkill3.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, .1f, 1f, 1f);
                mightIconSum.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
    }
}
