/*
 * When enabled it grows an area visual to scale 1.6 over 0.3 s. Each ElectroOn then opens its
 * trigger for 0.5 s, and at most three enemies entering it are struck. Each one struck gets a
 * thunder sound, a lightning effect at its position and damage from the Character's GetDamage(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectroSensor : MonoBehaviour
{
    public AudioClip thunderSound;
    CharaController chara;
    public GameObject electroEffect;
    public GameObject area;
    private int electroCount;

    private void OnEnable()
    {
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        GetComponent<Collider>().enabled = false;
        StartCoroutine("BuildArea");
    }

    IEnumerator BuildArea()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            area.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.6f, 1.6f, 1.6f), (Time.time - startTime) / 0.3f);
            yield return null;
        }
        area.transform.localScale = new Vector3(1.6f,1.6f,1.6f);
    }

    public void ElectroOn()
    {
        // A call while the window is still open is ignored, so the window is not extended and the
        // count is not reset.
        if (!IsInvoking("ElectroOff"))
        {
            Invoke("ElectroOff", 0.5f);
            GetComponent<Collider>().enabled = true;
            electroCount = 0;
        }
    }

    private void ElectroOff()
    {
        GetComponent<Collider>().enabled = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Enemy")
        {
            // The fourth enemy entering closes the collider early instead of being hit.
            if(electroCount< 3)
            {
                SoundManager.instance.PlaySingleSFX(thunderSound);
                electroCount++;
                GameObject effect = Instantiate(electroEffect);
                // The effect has no parent, so this puts it at the enemy's local coordinates taken
                // as world coordinates.
                effect.transform.localPosition = col.gameObject.transform.localPosition;
                effect.transform.localRotation = Quaternion.Euler(0, 90, 0);
                effect.SetActive(true);

                col.GetComponent<EnemyData>().gotDamage(chara.GetDamage(0));
            }
            else
            {
                ElectroOff();
            }
        }
    }
}
