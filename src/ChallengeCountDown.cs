/*
 * Plays a 3-2-1-GO countdown each time the object is enabled. OnEnable resets the count and scale,
 * shows 3 and animates it, then schedules CountDown once a second. Each tick pops the next number
 * until GO appears, and FadeOut then shrinks the whole object and deactivates it. Enabling the
 * object again restarts the sequence from 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeCountDown : MonoBehaviour
{
    public AudioClip popSound;
    public AudioClip startSound;
    public Text maintext;
    public Image lightimage;
    private int count = 3;

    void OnEnable()
    {
        count = 3;
        transform.localScale = Vector3.one;
        maintext.text = count.ToString();
        StartCoroutine("PopNumber");
        // The first tick comes one second after enabling, so the display shows 3 at t=0, 2 at t=1,
        // 1 at t=2 and GO at t=3.
        InvokeRepeating("CountDown", 1f, 1f);
    }

    IEnumerator FadeOut()
    {
        SoundManager.instance.PlaySingleUISFX(startSound);
        float startTime = Time.time;
        while (Time.time < startTime + .25f)
        {
            // Each frame lerps from the current scale with a growing fraction, so the scale eases
            // toward the target. The loop ends on elapsed time, so the final scale can stop just
            // short of the target.
            maintext.transform.localScale = Vector3.Lerp(maintext.transform.localScale, new Vector3(1.5f, 1.5f, 1f), (Time.time - startTime) / .25f);
            yield return null;
        }
        startTime = Time.time;
        while (Time.time < startTime + .25f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, (Time.time - startTime) / .25f);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each pop grows the number to 1.5, shrinks it to 0.8, plays the pop sound and settles it at
    /// 1. It then flashes the light image from scale 1 to 2 while fading it, taking about 1.05
    /// seconds in all.
    /// </summary>
    IEnumerator PopNumber()
    {
        maintext.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        float startTime = Time.time;
        while (Time.time < startTime + .25f)
        {
            maintext.transform.localScale = Vector3.Lerp(maintext.transform.localScale, new Vector3(1.5f, 1.5f, 1f), (Time.time - startTime) / .25f);
            yield return null;
        }
        startTime = Time.time;
        while (Time.time < startTime + .2f)
        {
            maintext.transform.localScale = Vector3.Lerp(maintext.transform.localScale, new Vector3(0.8f, 0.8f, 1f), (Time.time - startTime) / .2f);
            yield return null;
        }

        SoundManager.instance.PlaySingleUISFX(popSound);

        startTime = Time.time;
        while (Time.time < startTime + .1f)
        {
            maintext.transform.localScale = Vector3.Lerp(maintext.transform.localScale, Vector3.one, (Time.time - startTime) / .1f);
            yield return null;
        }

        lightimage.transform.localScale = Vector3.one;
        lightimage.color = Color.white;
        startTime = Time.time;
        while (Time.time < startTime + .5f)
        {
            lightimage.transform.localScale = Vector3.Lerp(lightimage.transform.localScale, new Vector3(2f, 2f, 1f), (Time.time - startTime) / .5f);
            lightimage.color = Color.Lerp(lightimage.color, new Color(1f, 1f, 1f, 0f), (Time.time - startTime) / .5f);
            yield return null;
        }

        // The light is cleared explicitly because the timed fade can stop short of alpha 0.
        lightimage.color = Color.clear;
    }

    IEnumerator PopLight()
    {
        lightimage.color = Color.white;
        float startTime = Time.time;
        while (Time.time < startTime + .5f)
        {
            lightimage.transform.localScale = Vector3.Lerp(lightimage.transform.localScale, new Vector3(1.2f, 1.2f, 1f), (Time.time - startTime) / .5f);
            lightimage.color = Color.Lerp(lightimage.color, new Color(1f, 1f, 1f, 0f), (Time.time - startTime) / .5f);
            yield return null;
        }
        lightimage.color = Color.clear;
    }

    void CountDown()
    {
        // Testing count - 1 instead of count makes 1 the last number shown before GO.
        if (count - 1 > 0)
        {
            count--;
            maintext.text = count.ToString();
            StartCoroutine("PopNumber");
        }
        else
        {
            maintext.text = "GO";
            CancelInvoke("CountDown");
            StartCoroutine("FadeOut");
        }
    }
}
