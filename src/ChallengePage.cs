/*
 * Shows challenge results. ReadyShowScore scrambles the kill count and time with random digits for
 * one second, then ShowScore plays a sound and writes the director's real values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallengePage: MonoBehaviour
{
    private ScenarioDirector director;
	public Text killText;
    public Text timeText;
    public AudioClip endchallengeSound;
    public AudioClip numberSound;

    void OnEnable()
    {
        // The director is found by object name on each enable, and ShowScore needs it.
        director = GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>();
    }

    void PlayMusic()
    {
        SoundManager.instance.PlaySingleUISFX(endchallengeSound);
    }

    void FlickerNumber()
    {
        killText.text = ((UnityEngine.Random.Range(0, 1000))).ToString("000");
        int t = UnityEngine.Random.Range(0, 60);
        int s = UnityEngine.Random.Range(0, 60);
        timeText.text = t.ToString("00") + ":" + s.ToString("00");
    }

    void ReadyShowScore()
    {
        // The repeat interval is the frame time read at this call, so the scramble runs about once
        // per frame.
        InvokeRepeating("FlickerNumber", Time.deltaTime, Time.deltaTime);
        Invoke("ShowScore", 1f);
    }

    void ShowScore()
    {
        SoundManager.instance.PlaySingleUISFX(numberSound);
        CancelInvoke("FlickerNumber");
        killText.text = director.GetKillNumber();
        timeText.text = director.GetTime();
    }
}
