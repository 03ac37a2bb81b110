/*
 * Damages an enemy it enters and then destroys itself. If it hits nothing, it is destroyed one
 * second after being enabled.
 */
using UnityEngine;

public class ADTurretBullet : MonoBehaviour 
{
	public float thisDamage;

	void OnEnable()
	{
		Invoke("DestroySelf",1);
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Enemy")
		{
			col.gameObject.GetComponent<EnemyData>().gotDamage(thisDamage);
			Destroy(gameObject);
		}
	}

	void Update()
	{
	}
}
