/*
 * A loading overlay that survives scene changes covers the screen in black, then either reloads
 * the current scene after one second or shows build index 1 while asynchronously loading the
 * target and counting a bar up to 100%. LoadScene picks the path and stores the target in
 * nextlevel for the coroutines; both paths end in HideDark.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashSceen: MonoBehaviour
{
    /// <summary>
    /// The first instance is kept across scene loads; any later copy destroys its own GameObject in
    /// Awake.
    /// </summary>
    public static SplashSceen instance;

    public Image background;
    public Slider progressbar;
    public Text loadingnumber;
    public Text loadingtext;


    public GameObject loadbarsum;
    private int nextlevel;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }

        loadbarsum.SetActive(false);
    }

    IEnumerator HideDark()
    {
        // Game time is frozen during the fade, so the loop measures unscaled real time to still
        // advance over one second.
        Time.timeScale = 0;
        loadbarsum.SetActive(false);
        float startTime = Time.realtimeSinceStartup;
        Color startcolor = instance.background.color;
        while (Time.realtimeSinceStartup < startTime + 1.0f)
        {
            instance.background.color = Color.Lerp(startcolor, Color.clear, (Time.realtimeSinceStartup - startTime) / 1.0f);
            yield return null;
        }
        instance.background.color = Color.clear;
        instance.background.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void LoadScene(int level)
    {
        nextlevel = level;

        background.color = Color.black;
        background.gameObject.SetActive(true);
        if (SceneManager.GetActiveScene().buildIndex == nextlevel) //when we are trying to reload scene which is active
        {
            progressbar.gameObject.SetActive(false);
            loadingnumber.gameObject.SetActive(false);
            loadbarsum.SetActive(true);
            StartCoroutine("LoadSameScene");

        }
        else
        {
            progressbar.gameObject.SetActive(true);
            loadingnumber.gameObject.SetActive(true);

            progressbar.value = 0f;
            loadingnumber.text = string.Empty;
            loadbarsum.SetActive(true);
            StartCoroutine("LoadSplash");
        }
    }

    IEnumerator LoadSameScene()
    {
        SceneManager.LoadScene(nextlevel);

        yield return new WaitForSeconds(1);

        StartCoroutine("HideDark");
    }

    IEnumerator LoadSplash()
    {
        SceneManager.LoadScene(1);

        // The async load starts only once build index 1 is the active scene.
        while (SceneManager.GetActiveScene().buildIndex != 1)
        {
            yield return null;
        }

        StartCoroutine("LoadNextLevel");
    }

    IEnumerator LoadNextLevel()
    {
        int displayprogress = 0;
        int currentprogress = 0;
        AsyncOperation asy = SceneManager.LoadSceneAsync(nextlevel);
        // With activation held back, the reported progress stops at 0.9, which is why the loop
        // below exits there.
        asy.allowSceneActivation = false;

        while (asy.progress < 0.9f)
        {
            currentprogress = (int)(asy.progress * 100);

            // The display catches up to the loader in one frame, for example progress 0.37 gives
            // 37%.
            while (displayprogress < currentprogress)
            {
                displayprogress++;
                progressbar.value = displayprogress / 100.0f;
                loadingnumber.text = displayprogress + "%";
            }
            yield return null;
        }

        currentprogress = 100;
        // The remaining percent advance one per frame, so from 90% this takes ten frames.
        while (displayprogress < currentprogress)
        {
            displayprogress++;
            progressbar.value = (displayprogress) / 100.0f;
            loadingnumber.text = displayprogress + "%";
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        asy.allowSceneActivation = true;

        StartCoroutine("HideDark");
    }
}
