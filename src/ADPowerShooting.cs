/*
 * Plays atkSound on enable, switches its collider on after 0.2 seconds and destroys itself at 0.5
 * seconds. If the collider starts disabled, enemies are damaged only during that 0.3-second
 * window.
 */
using UnityEngine;

public class ADPowerShooting : MonoBehaviour 
{
	public CharaController chara;
    public AudioClip atkSound;
	public float thisDamage;
	void OnEnable()
	{
        SoundManager.instance.PlaySingleSFX(atkSound);
		Invoke("DisableSelf",0.5f);
        Invoke("EnableCollider", 0.2f);
	}

    void EnableCollider()
    {
        GetComponent<Collider>().enabled = true;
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
