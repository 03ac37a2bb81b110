/*
 * Plays a sound when enabled, damages each enemy entering its trigger, and hides itself after 0.7
 * seconds. The first five enemy entries of an activation also grant or refresh the character's
 * AreaBoostCharge buff. hitCount is reset only in DisableSelf, so the cap of five counts per
 * activation.
 */
using UnityEngine;

public class ADHerlAreaAtk : MonoBehaviour 
{
	public AudioClip activeSound;
	public float thisDamage;
	private CharaController chara;
    private int hitCount;

	void Start () 
	{
		chara = GameObject.Find("Character").GetComponent<CharaController>();
	}

	void OnEnable()
	{
		SoundManager.instance.PlaySingleSFX(activeSound);
		Invoke("DisableSelf",0.7f);
	}

	void DisableSelf()
	{
        hitCount = 0;
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
            // Only the buff grant stops after the fifth entry; damage below still applies to every
            // enemy.
            if (hitCount < 5)
            {
                hitCount++;
                if (!chara.buffManager.BuffExist("AreaBoostCharge"))
                {
                    chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "AreaBoostCharge", 5, 0, 1);
                }
                else if (chara.buffManager.BuffExist("AreaBoostCharge"))
                {
                    chara.buffManager.RefreshBuff("AreaBoostCharge", false, 0, 1);
                }
            }
            col.GetComponent<EnemyData>().gotDamage(thisDamage);
		}
		
	}
}
