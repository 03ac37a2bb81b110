/*
 * Places a turret that lasts ten seconds. While an enemy stays in its trigger, it aims at that
 * enemy and fires a bullet one second later. The pending Invoke acts as the reload gate, so only
 * one shot is queued at a time. On expiry it tells the character's HerlEpiphany component before
 * destroying itself.
 */
using UnityEngine;

public class ADTurretSensor : MonoBehaviour 
{
	public GameObject bullet;
	private HerlEpiphany herl;
	private Vector3 dir;
    public AudioClip shootSound;

	void OnEnable () 
	{
		herl = GameObject.Find("Character").GetComponent<HerlEpiphany>();
		Invoke("DestroySelf",10);
	}

	void DestroySelf()
	{
		herl.TurretDestroyed();
		Destroy(gameObject);
	}

	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag=="Enemy" && !IsInvoking("CreateBullet"))
		{
			// The direction is captured when the shot is queued, so the bullet flies toward where
			// the enemy was a second earlier.
			dir = ((new Vector3(col.transform.position.x,0.5f,col.transform.position.z)  - transform.position).normalized);
			Invoke("CreateBullet",1f);
		}
	}

	void CreateBullet()
	{
        // The shot sound plays only when IdleCount returns more than 2.
        if (SoundManager.instance.IdleCount() > 2)
        {
            SoundManager.instance.PlaySingleSFX(shootSound);
        }
		var tempbullet = Instantiate(bullet) as GameObject;
		tempbullet.transform.localPosition = bullet.transform.position;;
		// Bullet damage is 1.2 times the character's average damage: 50 becomes 60.
		tempbullet.GetComponent<ADTurretBullet>().thisDamage = herl.GetComponent<CharaController>().GetAvargeDamage(0)*1.2f;
		tempbullet.SetActive(true);
        tempbullet.GetComponent<Rigidbody>().velocity = dir * 4;
	}
}
