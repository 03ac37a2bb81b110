/*
 * Fires a charged projectile at enemies inside this timed area, at most once every 1.5 seconds.
 * OnEnable caches the character, schedules DisableSelf after presisttime seconds and starts
 * BuildArea, which grows the area visual. While an enemy stays in the trigger, OnTriggerStay
 * launches a copy of the chargeshootEffct template toward it with the character's charge damage,
 * and Recover reopens the isShooting gate.
 */
using UnityEngine;
using System.Collections;

public class ADAutoShootSensor : MonoBehaviour 
{
    public AudioClip shootSound;
	public GameObject chargeshootEffct;
    private CharaController chara;
    /// <summary>
    /// Set on each shot and cleared by Recover 1.5 seconds later, so several enemies staying in the
    /// trigger still give one shot per interval.
    /// </summary>
    private bool isShooting;
    public float presisttime;
    public GameObject area;

    void OnEnable()
    {
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        Invoke("DisableSelf", presisttime);
        StartCoroutine("BuildArea");
    }

    IEnumerator BuildArea()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            // Grows the area from zero to 1.6 over 0.3 seconds, then sets the full size.
            area.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.6f, 1.6f, 1.6f), (Time.time - startTime) / 0.3f);
            yield return null;
        }
        area.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
    }

    private void DisableSelf()
    {
        presisttime = 0;
        gameObject.SetActive(false);
    }

    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Enemy") && !isShooting)
        {
            SoundManager.instance.PlaySingleSFX(shootSound);
            isShooting = true;
            // Aims at the enemy's XZ position at height 0.5 and normalizes, so the projectile
            // speed is 1.3 whatever the distance.
            Vector3 dir = (new Vector3(col.transform.position.x, 0.5f, col.transform.position.z) - transform.position).normalized;
            GameObject obj = Instantiate(chargeshootEffct) as GameObject;
			// The copy starts where the template sits, not at the enemy or at this sensor.
			obj.transform.localPosition = chargeshootEffct.transform.position;
			obj.GetComponent<AttackDetectionRangeAtk2>().thisDamage = chara.GetChargeDamage();
            obj.SetActive(true);
            obj.GetComponent<Rigidbody>().velocity = dir * 1.3f;
            Invoke("Recover", 1.5f);
        }
    }

    void Recover()
    {
        isShooting = false;
    }

}
