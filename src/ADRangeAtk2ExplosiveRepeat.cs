/*
 * Creates a lingering damage zone. On enable its area visual grows to full scale over 0.3 seconds.
 * Its collider then toggles every 0.5 seconds, so enemies inside can be hit again each time the
 * trigger turns back on. The object is destroyed after 3.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ADRangeAtk2ExplosiveRepeat : MonoBehaviour 
{
    public int skillLevel = -1;
	public float thisDamage;
    private float aoeDamage;
	public GameObject area; 
	private Collider thisCollider;
    private bool isExplosived;

	void OnEnable()
	{
        // Per-tick damage scales with skillLevel: thisDamage 100 at level 2 gives 100 / 4 × 0.3 =
        // 7.5. At the default level of -1 the factor is 0.15.
        aoeDamage = thisDamage / 4 * (0.05f*skillLevel+0.2f);
		thisCollider = GetComponent<Collider>();
		Invoke("DestroySelf",3.5f);
        InvokeRepeating("ColliderControl",0.5f,0.5f);
		StartCoroutine("BuildArea");

	}

    IEnumerator BuildArea()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            area.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (Time.time - startTime) / 0.3f);
            yield return null;
        }
        area.transform.localScale = Vector3.one;
    }

	void ColliderControl()
	{
        if (!isExplosived)
        {
            // The first tick lowers thisDamage to the tick value once, so only hits before 0.5
            // seconds use the full damage.
            isExplosived = true;
            thisDamage = aoeDamage;
        }
		if(!thisCollider.enabled)
		{
			thisCollider.enabled = true;
		}
		else if(thisCollider.enabled)
		{
			thisCollider.enabled = false;
		}
	}

	void DestroySelf()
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
