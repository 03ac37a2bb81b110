/*
 * Drops a sword strike at a random point within a unit circle, starting at height 3, and fades its
 * sprite in over 0.5 seconds. It damages and debuffs enemies it touches, with damage multiplied by
 * 1 plus the character's skill2Bonus against enemies whose debuffType is 2. The first enemy hit
 * heals the character and, while shockwaveSwitch is on, adds to ShockWaveStack. Touching a
 * Building plays the explosion sound and runs StopObj, which pins the object at its ground target
 * and swaps the particles. The object is deactivated 0.5 seconds later.
 */
using UnityEngine;
using System.Collections;
public class ADSkill2HopeEnpower : MonoBehaviour 
{
	public AudioClip explosiveSound;
	public GameObject startParticle;
	public GameObject expParticle;
	private bool isDestroying;
	/// <summary>
	/// Limits the heal and the stack gain to the first enemy this object hits.
	/// </summary>
	private bool isheal;
	public float thisDamage;
	private Rigidbody rigid;
    private CharaController chara;
    private SpriteRenderer sprite;
	private Vector3 targetPos=Vector3.zero;

	void OnEnable()
	{
        sprite = startParticle.transform.GetChild(0).GetComponent<SpriteRenderer>();
        chara = GameObject.Find("Character").GetComponent<CharaController>();
		rigid = GetComponent<Rigidbody>();
		Vector2 point = Random.insideUnitCircle;
		transform.localPosition = new Vector3(point.x,3,point.y);
		// Same XZ as the spawn point at ground height, so StopObj snaps the sword straight below
		// where it appeared.
		targetPos =  new Vector3(point.x,0,point.y);
		rigid.velocity = Vector3.down*-3;
        StartCoroutine("ShowSword");
	}

    IEnumerator ShowSword()
    {
        // Keeps the sprite's authored color as the fade target, then starts the sprite fully
        // transparent.
        Color tempcolor = sprite.color;
        sprite.color = Color.clear;
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            sprite.color = Color.Lerp(Color.clear, tempcolor, (Time.time - startTime) / 0.5f);
            yield return null;
        }
        sprite.color = tempcolor;
    }

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy"))
		{
			if(col.GetComponent<EnemyData>().debuffType==2)
			{
				// Example: thisDamage 50 with skill2Bonus 0.4 deals 70 to an enemy whose
				// debuffType is 2.
				col.GetComponent<EnemyData>().gotDamage(thisDamage*(1+chara.skill2Bonus));
			}
			else
			{
				col.GetComponent<EnemyData>().gotDamage(thisDamage);
			}
			col.GetComponent<EnemyData>().gotDebuff(1,10);

			if(!isheal)
			{
                if (chara.shockwaveSwitch)
                {
                    if (!chara.buffManager.BuffExist("ShockWaveStack"))
                    {
                        chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "ShockWaveStack", 0, 0, 1);
                    }
                    else if (chara.buffManager.GetCount("ShockWaveStack") < 15)
                    {
                        chara.buffManager.RefreshBuff("ShockWaveStack", false, 0, 1);
                    }
                }
				isheal = true;
				chara.gotNormalHeal(0.02f);
			}
		}

		if(col.CompareTag("Building") && !isDestroying)
		{
			SoundManager.instance.PlaySingleSFX(explosiveSound);
			// Set before scheduling, so a second Building contact cannot replay the sound or
			// schedule StopObj and DestroySelf again.
			isDestroying = true;
			Invoke("StopObj",0.01f);
			Invoke("DestroySelf",0.5f);
		}
	}

	void DestroySelf()
	{
		gameObject.SetActive(false);
	}
	
	void StopObj()
	{
		rigid.useGravity=false;
		rigid.velocity = Vector3.zero;
		transform.localPosition = targetPos;
		expParticle.SetActive(true);
		startParticle.SetActive (false);
	}
}
