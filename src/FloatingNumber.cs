/*
 * Animates one pooled floating number. On enable it jitters sideways and takes its colour and size
 * from its flags. It then shrinks to normal size, rises and fades, and finally deactivates itself
 * so that FloatingNumberManager can reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingNumber : MonoBehaviour {

    public string floattext;
    public bool isHitPlayer;
    public bool isCritical;
    public bool isAbsorbed;
    public bool isBlocked;
    public Transform manager;

    Text text;

    Vector3 largesize;
    Vector3 normalsize;

    int shiftx;

	// Use this for initialization
	void Awake () {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        // The integer overload of Random.Range excludes its upper bound, so the shift runs from
        // -20 to 19 units.
        shiftx = Random.Range(-20, 20);
        GetComponent<RectTransform>().anchoredPosition = new Vector3( GetComponent<RectTransform>().anchoredPosition.x + shiftx, GetComponent<RectTransform>().anchoredPosition.y);
        normalsize = Vector3.one;
        largesize = new Vector3(2, 2, 1);
        text.color = Color.white;
        text.fontSize = 35;
        // Later checks win. An absorbed number is magenta even if it is also critical, and a
        // critical number is yellow and drawn larger even when it hit the player.
        if (isHitPlayer)
        {
            text.color = Color.red;
        }
        if(isCritical)
        {
            text.color = Color.yellow;
            largesize = new Vector3(3, 3, 1);
            normalsize = new Vector3(1.5f, 1.5f, 1);
        }
        if(isAbsorbed)
        {
            text.color = new Color(1f,0f,1f,1f);
            text.fontSize = 30;
        }
        
        text.text = floattext;
        StartCoroutine("Rise");
    }

    /// <summary>
    /// Deactivating returns the object to the pool, since PopNumber only takes inactive objects;
    /// clearing the flags makes the next use start plain.
    /// </summary>
    public void Reset()
    {
        if(gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        isHitPlayer = false;
        isCritical = false;
        isAbsorbed = false;
        floattext = string.Empty;       
    }

    //上浮→淡出
    IEnumerator Rise()
    {
        transform.localScale = largesize;
        // The rise target is 25 units above the position where the animation started.
        Vector3 target = new Vector3(transform.localPosition.x, transform.localPosition.y + 25f, transform.localPosition.z);
        float startTime = Time.time;
        while(Time.time < startTime + 0.2f)
        {
            transform.localScale = Vector3.Lerp(largesize, normalsize, (Time.time - startTime) / 0.2f);
            yield return null;
        }
        transform.localScale = normalsize;
        Color endcolor = new Color(text.color.r, text.color.g, text.color.b, 0f);
        startTime = Time.time;
        while(Time.time < startTime + 0.5f)
        {
            // Both lerps start from the current values each frame, so the fade and the rise ease
            // out; the assignment after the loop makes the text fully clear.
            text.color = Color.Lerp(text.color, endcolor, (Time.time - startTime) / 0.5f);
            transform.localPosition = Vector3.Lerp(transform.localPosition, target, (Time.time - startTime) / 0.5f);
            yield return null;
        }
        text.color = endcolor;
        Reset();
    }
}
