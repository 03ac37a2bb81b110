/*
 * Damages every enemy this projectile passes through and destroys it on touching a Building.
 * Otherwise the projectile is destroyed three seconds after Start.
 */
using UnityEngine;

public class AttackDetectionAoeRange : MonoBehaviour 
{
	public float thisDamage;
	private bool speedy;
	void Start () 
	{
		Invoke("DestroySelf",3f);
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}

	void OnEnable()
	{
		speedy=true;
	}

	void Update()
	{
		if(speedy)
		{
			// Each frame moves velocity 1.5% of the way toward half of itself, a 0.75% cut per
			// frame. At 60 frames per second about 36% of the speed is lost each second.
			GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity,GetComponent<Rigidbody>().velocity*(0.5f),0.015f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Enemy")
		{
			col.gameObject.GetComponent<EnemyData>().gotDamage(thisDamage);
		}
		else if(col.gameObject.tag=="Building")
		{
			Destroy (gameObject);
		}
	}
}
