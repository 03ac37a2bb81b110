/*
 * Plays the closing sequence and then lets the player page through the ending text. Start resets
 * the UI and launches Initiate, which fades the backdrop, pops and widens the main frame, fades in
 * the title and finally enables the down button. ScrollUp and ScrollDown then step the scrollbar
 * in quarters through Lerping until the end button appears at the bottom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndingFrame : MonoBehaviour {

    public Image back_picture;
    public Scrollbar rectScrollBar;
    public GameObject endBtn;
    public Button scroll_upBtn;
    public Button scroll_downBtn;

    public RectTransform mainframetransform;
    public GameObject mainFrame;
    public GameObject up_particle;
    public GameObject low_particle;
    public GameObject textRect;

    public GameObject backparticle;

    public Text titleText;
    public Text endingtext;

    /// <summary>
    /// Scroll step from 0 to 4, with a scrollbar target of scrollcount * 0.25. Step 4 is the top
    /// (value 1, as set in Start) and 0 is the bottom, where the end button appears.
    /// </summary>
    int scrollcount = 4;

	// Use this for initialization
	void Start () {
        // Language 2 replaces the ending text with this English message; any other language keeps
        // the text already set on the component.
        if (GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage == 2)
        {
            endingtext.text = "Congratulations!\nYou Have Completed Scenario Mode!\nYou Can Now Play Challenge Mode!";
        }

        rectScrollBar.value = 1f;
        scroll_upBtn.interactable = false;

        back_picture.color = Color.clear;
        StartCoroutine("Initiate");
    }
	
	IEnumerator Initiate()
    {
        yield return new WaitForSeconds(0.5f);

        float startTime = Time.time;

        // Each pass moves the colour a fixedDeltaTime fraction of the remaining gap toward white,
        // so it eases in; with the default 0.02, each pass covers 2% of what is left.
        while (Time.time < startTime + 3f)
        {
            back_picture.color = Color.Lerp(back_picture.color, Color.white, Time.fixedDeltaTime);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        yield return new WaitForSeconds(0.3f);

        startTime = Time.time;
        while (Time.time < startTime + 1f)
        {
            back_picture.color = Color.Lerp(back_picture.color, new Color(1, 1f, 1f, 0.3f), Time.fixedDeltaTime);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        backparticle.SetActive(true);

        // The frame appears at 1.2 scale, shrinks to 0.9 over 0.2 s, then settles to 1 over 0.3 s;
        // the final assignment removes any leftover from the last loop pass.
        mainFrame.SetActive(true);
        mainFrame.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        startTime = Time.time;
        while (Time.time < startTime + 0.2f)
        {
            mainFrame.transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0.9f, 0.9f, 0.9f), (Time.time - startTime) / 0.2f);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            mainFrame.transform.localScale = Vector3.Lerp(new Vector3(0.9f, 0.9f, 0.9f), Vector3.one, (Time.time - startTime) / 0.3f);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        mainFrame.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.5f);

        up_particle.SetActive(true);
        low_particle.SetActive(true);

        startTime = Time.time;
        while (Time.time < startTime + 2f)
        {
            // The size lerps from its current value with t rising toward 1 over two seconds, so it
            // closes in on 800 x 600 faster as time passes.
            mainframetransform.sizeDelta = Vector2.Lerp(mainframetransform.sizeDelta, new Vector2(800f, 600f), (Time.time - startTime) / 2f);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        yield return new WaitForSeconds(0.5f);

        Color tempcolor = titleText.color;
        textRect.SetActive(true);
        titleText.color = Color.clear;

        startTime = Time.time;
        while(Time.time < startTime + 3f)
        {
            titleText.color = Color.Lerp(titleText.color, tempcolor, (Time.time - startTime) / 3f);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }

        yield return new WaitForSeconds(0.5f);

        //Completed
        scroll_downBtn.interactable = true;
    }
    IEnumerator Lerping(float value)
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            // Each frame lerps from the scrollbar's current value, not from its start, toward the
            // target.
            rectScrollBar.value = Mathf.Lerp(rectScrollBar.value, value, (Time.time - startTime) / 0.3f);
            yield return null;
        }
    }
    public void ScrollUp()
    {
        // Leaving the bottom hides the end button again; only ScrollDown shows it, when
        // scrollcount reaches 0.
        endBtn.SetActive(false);
        if(scrollcount < 4)
        {
            scrollcount++;           
            StartCoroutine("Lerping", scrollcount * 0.25f);
            if (scrollcount == 4)
            {
                scroll_upBtn.interactable = false;
            }
        }
    }

    public void ScrollDown()
    {
        scroll_upBtn.interactable = true;

        // From the top, one press moves scrollcount from 4 to 3 and lerps the bar to 0.75; after
        // four presses it reaches 0.
        if (scrollcount > 0)
        {
            scrollcount--;
            StartCoroutine("Lerping", scrollcount * 0.25f);
            if (scrollcount == 0)
            {
                endBtn.SetActive(true);
            }
        }       
    }

    public void BackToMainMenu()
    {
        SplashSceen.instance.LoadScene(0);
        Debug.Log("Back");
    }
}
