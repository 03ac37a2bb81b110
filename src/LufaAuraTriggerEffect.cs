/*
 * Plays a one-shot falling-sword UI effect each time the object is enabled, then destroys the
 * object. The sword fades in over 0.1 s, slides from (0, 60) to (0, -100) over 0.2 s, triggers the
 * particle burst and fades out over 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LufaAuraTriggerEffect : MonoBehaviour
{
    public Image swordImage;
    public ParticleSystem expParticle;
    public GameObject expCollider;

    public bool doPush = false;

    private void OnEnable()
    {
        swordImage.color = Color.white;
        swordImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        StartCoroutine("Fallen");
    }

    IEnumerator Fallen()
    {
        // When doPush is set, the push collider switches on at once, before any animation.
        if (doPush)
        {
            expCollider.SetActive(true);
        }
        Color tempcolor = swordImage.color;
        swordImage.color = Color.clear;

        Vector2 startpos = swordImage.GetComponent<RectTransform>().anchoredPosition;
        Vector2 targetpos = new Vector2(0, -100);
        float startTime = Time.time;
        while (Time.time < startTime + 0.1f)
        {
            swordImage.color = Color.Lerp(Color.clear, tempcolor, (Time.time - startTime) / 0.1f);
            yield return null;
        }

        startTime = Time.time;
        while (Time.time < startTime + 0.2f)
        {
            swordImage.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(startpos, targetpos, (Time.time - startTime) / 0.2f);
            yield return null;
        }
        expParticle.Play();
        startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            swordImage.color = Color.Lerp(tempcolor, Color.clear, (Time.time - startTime) / 0.5f);
            yield return null;
        }
        // Lerp seldom reaches exactly 1 on the last frame, so the colour is forced clear before
        // destruction.
        swordImage.color = Color.clear;
        Destroy(this.gameObject);
    }
}
