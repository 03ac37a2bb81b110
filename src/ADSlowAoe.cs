/*
 * Plays its sound and switches its collider on 0.2 seconds after being enabled. From then on it
 * slows and debuffs each enemy entering it, until the object is destroyed at 1 second.
 */
using UnityEngine;

public class ADSlowAoe : MonoBehaviour  
{
    public AudioClip explosiveSound;
	void OnEnable()
	{
	   Invoke("EnableCollider",0.2f);
       Invoke("DestroySelf", 1);
	}

	void EnableCollider()
	{
        SoundManager.instance.PlaySingleSFX(explosiveSound);
		GetComponent<Collider>().enabled=true;
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
			col.GetComponent<EnemyData>().Slow(0.5f,10);
			col.GetComponent<EnemyData>().gotDebuff(3,10);
		}
	}
}
