/*
 * Damages each enemy entering its trigger by thisDamage and deactivates itself, rather than
 * destroying itself, 0.25 seconds after being enabled.
 */
using UnityEngine;

public class ADPinballExplosive : MonoBehaviour 
{
	public float thisDamage;
	void OnEnable()
	{
		Invoke("CloseSelf",0.25f);
	}

	void CloseSelf()
	{
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
			col.GetComponent<EnemyData>().gotDamage(thisDamage);
		}
	}
}
