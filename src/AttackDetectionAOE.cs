/*
 * Damages and debuffs each enemy entering this area, with damage multiplied by 1 plus skill2Bonus
 * against enemies whose debuffType is 2. When the character's atkTriggerPunch is on, each entry
 * also counts toward the PreparePunchEnhence buff. The first enemy hit restores thisEnergy through
 * gotHeal.
 */
using UnityEngine;

public class AttackDetectionAOE : MonoBehaviour 
{
	private CharaController chara;
	public  float thisDamage;
	public bool isDot;
	public  float thisEnergy;
	private bool isHit;

	void Start () 
	{
		chara = GameObject.Find("Character").GetComponent<CharaController>();
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
            EnemyData enemyData = col.GetComponent<EnemyData>();

			if(isDot)
			{
				enemyData.gotDot(2);
			}

			// Counting stops once atkCount reaches 30 or while PunchEnhence34 is active. Each
			// counted entry grants the buff the first time and refreshes it afterward.
			if (chara.atkTriggerPunch && !chara.buffManager.BuffExist("PunchEnhence34") && chara.atkCount < 30)
            {
                chara.atkCount++;
                if (!chara.buffManager.BuffExist("PreparePunchEnhence"))
                {
                    chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "PreparePunchEnhence", 0, 0, 1);
                }
                else 
                {
                    chara.buffManager.RefreshBuff("PreparePunchEnhence", false, 0, 1);
                }
            }

			// isHit is never reset here, so the energy gain happens once per instance.
			if(!isHit)
			{
				isHit=true;
				chara.gotHeal(thisEnergy);
			}

            if (enemyData.debuffType == 2)
            {
                enemyData.gotDamage(thisDamage * (1+chara.skill2Bonus));
            }
            else
            {
                enemyData.gotDamage(thisDamage);
            }
            enemyData.gotDebuff(1, 10);
		}
	}
}
