/*
 * Strikes one enemy at a time with lightning. The first enemy to enter the trigger switches the
 * collider off, gets a thunder effect at its XZ position and takes thunder damage equal to the
 * character's average damage. Resume turns the collider back on two seconds later. BuildArea
 * scales the area visual from zero to 2 over 0.3 seconds on each enable.
 */
using UnityEngine;
using System.Collections;

public class ADThunderStormSensor : MonoBehaviour 
{
    private CharaController chara;
    public AudioClip thunderSound;
    public GameObject thunderEffect;
    public GameObject area;
    private Collider collide;
    public float presistTime;
	void OnEnable()
    {
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        collide = GetComponent<Collider>();
        collide.enabled = true;
        StartCoroutine("BuildArea");
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            // No further strikes happen until Resume; enemies still inside when the collider
            // returns can cause the next strike.
            collide.enabled = false;
            SoundManager.instance.PlaySingleSFX(thunderSound);
            GameObject tempThunder = Instantiate(thunderEffect) as GameObject;
            // Keeps the effect template's height and moves it under the enemy on X and Z.
            tempThunder.transform.position = new Vector3(col.transform.position.x, thunderEffect.transform.position.y, col.transform.position.z);
            tempThunder.SetActive(true);
            col.GetComponent<EnemyData>().ThunderDamage(chara.GetAvargeDamage(0));
            Invoke("Resume", 2);
        }
    }

    IEnumerator BuildArea()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            area.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2,2,2), (Time.time - startTime) / 0.3f);
            yield return null;
        }
        area.transform.localScale = new Vector3(2,2,2);
    }

    void Resume()
    {
        collide.enabled = true;
    }
}
