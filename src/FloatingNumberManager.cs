/*
 * Keeps one shared pool of 100 floating numbers under this object. It shows a number by handing
 * the text and flags to the first inactive entry, and each number deactivates itself when its
 * animation ends.
 */
using System.Collections.Generic;
using UnityEngine;


public class FloatingNumberManager : MonoBehaviour {

    public GameObject floatNumber;

    public static FloatingNumberManager instance = null;

    List<GameObject> numberList;

    void Awake()
    {
        // The first instance becomes the static singleton; any later instance destroys its own
        // game object.
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }

        //建立物件池
        numberList = new List<GameObject>(100);

        for(int i = 0; i < 100;i++)
        {
            GameObject obj = Instantiate(floatNumber);
            obj.transform.SetParent(gameObject.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = floatNumber.transform.localPosition;
            numberList.Add(obj);
        }
    }

    /// <summary>
    /// If all 100 numbers are active, the call does nothing. The position uses the target's x and z
    /// times 100 and a random height from 100 to 125; for example, x = 1.5 gives 150. Activating
    /// the object runs its OnEnable animation.
    /// </summary>
    public void PopNumber(string number, Vector3 target, bool isAbsorb, bool isCritical, bool isHitPlayer)
    {
        foreach(GameObject obj in numberList)
        {
            if(!obj.activeSelf)
            {
                obj.GetComponent<FloatingNumber>().isAbsorbed = isAbsorb;
                obj.GetComponent<FloatingNumber>().isCritical = isCritical;
                obj.GetComponent<FloatingNumber>().isHitPlayer = isHitPlayer;
                obj.GetComponent<FloatingNumber>().floattext = number.ToString();
                float height = Random.Range(100f, 125f);
                obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(target.x * 100, height, target.z * 100);
                obj.SetActive(true);
                break;
            }
        }
    }
}
