/*
 * Runs this enemy's smash. Each frame the attack area is shown exactly while the atk flag is set;
 * Attack spawns a smash effect with rolled damage, and AttackEnd reopens interruption. StopStep
 * and ResumeStep pause and restore the speed held in data.
 */
using UnityEngine;

public class Enemy5AtkController : MonoBehaviour
{
    EnemyData data;
    public GameObject smashEffect;
    public GameObject attackArea;

    Animator anim;

    public AudioClip smashSound;

    float tempSpd;

    /// <summary>
    /// Saves a reduced speed before zeroing it. For example, maxSpd 4 slowed to 2 saves 2, while at
    /// full speed nothing is saved. A second call before ResumeStep saves 0.
    /// </summary>
    void StopStep()
    {
        if(data.currentSpd != data.maxSpd)
        {
            tempSpd = data.currentSpd;
        }

        data.currentSpd = 0;
    }

    /// <summary>
    /// Restores the saved speed and clears it, or falls back to maxSpd when nothing was saved.
    /// </summary>
    void ResumeStep()
    {
        if(tempSpd != 0)
        {
            data.currentSpd = tempSpd;
            tempSpd = 0;
        }
        else
        {
            data.currentSpd = data.maxSpd;
        }
    }

    void Update()
    {
        if(anim.GetBool("atk"))
        {
            attackArea.SetActive(true);
        }
        else
        {
            attackArea.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {
        data = GetComponentInParent<EnemyData>();  
        anim = GetComponent<Animator>();   
	}

    void Attack()
    {
        data.objSound.PlaySound(smashSound);
        SoundManager.instance.PlaySingleSFX(smashSound);

        // The clone takes the template's own position rotated 90° on x, and damage, rolled within
        // ±5% of atkDmg and floored, is set on the clone.
        GameObject smash = (GameObject)Instantiate(smashEffect,smashEffect.transform.position,Quaternion.Euler(90,0,0));
        smash.GetComponent<ADSmash>().damage = Mathf.Floor(Random.Range(data.atkDmg*0.95f,data.atkDmg*1.05f));
        smash.SetActive(true);     
    }

    void AttackEnd()
    {
        // Sets interruptable back to true, the flag Enemy5Controller checks before chasing an
        // out-of-range player.
        anim.SetBool("interruptable",true);
    }
}
