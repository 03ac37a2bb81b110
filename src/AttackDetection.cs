/*
 * Moves a melee hitbox around the character each frame to follow the left pad's direction. It
 * damages enemies entering it with punch damage when LufaAttackController.doDamage is set, or
 * normal damage when doDamage2 is set. In single-attack mode only one enemy is hit, at 1.5 times
 * damage. The first punch hit calls Skill1Hit and can spawn a punch AoE. isHit and isHealed are
 * set here and never cleared in this class. Start turns the collider off, so no hits register
 * until it is enabled elsewhere.
 */
using UnityEngine;

public class AttackDetection : MonoBehaviour 
{
	public CharaController chara;
	public bool isDebuff;
	public bool punchAoESwitch;
	public bool isAoe;
	public bool isHealed;
	public bool isHit;
	public bool isDot;
	public float punchaoeRatio;

	public GameObject punchAoEEffect;
	/// <summary>
	/// Cosine and sine of 45 degrees, used in Update to rotate the pad input by 45 degrees.
	/// </summary>
	private float halfSqrt2=Mathf.Sqrt(2)/2;
	private float negHalfSqrt2=-Mathf.Sqrt(2)/2;

	void Start () 
	{
		transform.GetComponent<Collider>().enabled=false;
	}

	void Update () 
	{
		if(LeftPad.dir!=0)
		{
			Vector2 dir;
			dir=new Vector2();
			// Rotates atkDirRatio by 45 degrees. Input (1, 0) becomes (0.707, 0.707), so right on
			// the pad maps to a diagonal in the world's XZ plane.
			dir.x=LeftPad.atkDirRatio.x*halfSqrt2+LeftPad.atkDirRatio.y*negHalfSqrt2;
			dir.y=LeftPad.atkDirRatio.x*halfSqrt2+LeftPad.atkDirRatio.y*halfSqrt2;
			// Places the hitbox 0.4 units out along that direction and keeps its height.
			transform.localPosition= new Vector3(0.4f*dir.x,transform.localPosition.y,0.4f*dir.y);
			float rotAngle;
			Vector2 refDir= new Vector2(0,-1);
	
			// Vector2.Angle only returns 0 to 180, so the sign of x picks the reference. For dir
			// (0.707, 0.707) the angle from (0, 1) is 45, plus 180 gives 225. For (-0.707, 0.707)
			// the angle from (0, -1) gives 135.
			if(dir.x>=0)
			{
				refDir=new Vector2(0,1);
				rotAngle=Vector2.Angle(refDir,dir)+180;
			}
			else
				rotAngle=Vector2.Angle(refDir,dir);
			Quaternion angle = Quaternion.AngleAxis( rotAngle, Vector3.up );
			transform.localRotation = angle;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
			EnemyData targetdata  = col.GetComponent<EnemyData>();
			int targetType= targetdata.debuffType;
			// The dot is applied on every enemy entry, even when neither damage flag is set.
			if (isDot)
			{
				col.GetComponent<EnemyData>().gotDot(1);
			}

            if (LufaAttackController.doDamage)
            {
                if (chara.singleAtkMode)
                {
                    // Single-target mode: only the first enemy reaching here takes damage, boosted
                    // by 1.5.
                    if (!isHit)
                    {
                        isHit = true;
                        targetdata.gotDamage(chara.GetPunchDamage(targetType) * 1.5f);
                    }
                }
                else
                {
                    targetdata.gotDamage(chara.GetPunchDamage(targetType));
                }
                if (isDebuff)
                {
                    targetdata.gotDebuff(2,10);
                }
                if (!isHealed)
                {
                    // The punch AoE needs energy above zero, punchAoESwitch on and multi-target
                    // mode.
                    if (chara.currentEnergy > 0 && punchAoESwitch && !chara.singleAtkMode)
                    {
                        GameObject obj = Instantiate(punchAoEEffect, col.transform.position, Quaternion.identity) as GameObject;
                        // AoE damage is base punch damage divided by 1.5, then scaled by
                        // punchaoeRatio: 90 with ratio 0.5 gives 30.
                        obj.GetComponent<AttackDetectionPunchAoE>().thisDamage = chara.GetPunchDamage(0) / 1.5f * punchaoeRatio;
                        obj.SetActive(true);
                    }
                    chara.Skill1Hit();
                    isHealed = true;
                }
            }
            else if (LufaAttackController.doDamage2)
            {
                // Reached only when doDamage is false. This branch uses GetDamage(0) and skips the
                // debuff, Skill1Hit and the AoE.
                if (chara.singleAtkMode)
                {
                    if (!isHit)
                    {
                        isHit = true;
                        targetdata.gotDamage(chara.GetDamage(0) * 1.5f);
                    }
                }
                else
                {
                    targetdata.gotDamage(chara.GetDamage(0));
                }
            }
		}
	}
}
