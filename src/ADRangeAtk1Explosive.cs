/*
 * Damages each enemy entering its trigger by thisDamage and destroys its GameObject 0.5 seconds
 * after being enabled.
 */
using UnityEngine;

public class ADRangeAtk1Explosive : MonoBehaviour 
{
	public float thisDamage;
	void OnEnable()
	{
		Invoke("DisableSelf",0.5f);
	}

	void DisableSelf()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
			col.GetComponent<EnemyData>().gotDamage(thisDamage);
		}
	}
}
