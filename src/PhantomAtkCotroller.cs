/*
 * Deals the phantom's hits to PhantomController's current target, scaled by a seal ratio that
 * grows as the player's health falls, and plays the hit effect and sound.
 */
using UnityEngine;

/// <summary>
/// Drives the phantom's attacks on its current target; the methods with no callers in these files
/// are the attack clips' animation events.
/// </summary>
public class PhantomAtkCotroller : MonoBehaviour {

    private bool doDamage1;
    private bool doDamage2;


    private bool inRange;

    private Animator anim;
    private PhantomController phc;

    public ParticleSystem atkEffect;
    public AudioClip atkSound;

    private CharaController chara;

    /// <summary>
    /// Starts at 1 and is recalculated only while isSealEffect is set; otherwise it keeps its last
    /// value.
    /// </summary>
    private float sealRatio = 1.0f;

    void Step1()
    {
        
    }


    void Step2()
    {
        
    }

    /// <summary>
    /// Deals 1.25 × the character's base damage and turns the effect's parent toward the target
    /// before playing the effect.
    /// </summary>
    void CreateBolt()
    {
        if (phc.targetObj != null)
        {
            phc.targetObj.GetComponent<EnemyData>().gotDamage(phc.chara.GetDamage(0) * 1.25f * sealRatio);
            Vector3 targetDir = phc.targetObj.transform.position - transform.position;
            atkEffect.gameObject.transform.parent.rotation = Quaternion.LookRotation(targetDir);

            atkEffect.Play();

            // The sound plays only when IdleCount() is above 2.
            if(SoundManager.instance.IdleCount()>2)
            {
                SoundManager.instance.PlaySingleSFX(atkSound);
            }
        }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        phc = gameObject.transform.parent.GetComponent<PhantomController>();
        chara = GameObject.Find("Character").GetComponent<CharaController>();
    }

    void Damaging1()
    {
        // Each hit needs the flag that AtkStart armed and clears it, so it lands at most once per
        // attack.
        if (doDamage1 && phc.targetObj != null) {                    
            phc.targetObj.GetComponent<EnemyData>().gotDamage(phc.chara.GetDamage(0) * 2.0f * sealRatio);
            doDamage1 = false;
            // Places the effect at the target's x and z, at height 0.5.
            atkEffect.gameObject.transform.position = new Vector3(phc.targetObj.transform.position.x, 0.5f, phc.targetObj.transform.position.z);
            atkEffect.Play();

            if (SoundManager.instance.IdleCount() > 2)
            {
                SoundManager.instance.PlaySingleSFX(atkSound);
            }
        }
    }

    void Damaging2()
    { 
        if(doDamage2 && phc.targetObj != null)
        {
            phc.targetObj.GetComponent<EnemyData>().gotDamage(phc.chara.GetDamage(0)*sealRatio);
            doDamage2 = false;
        }
    }

    void AtkEnd()
    {
        // Marks the attack as interruptable and disarms both hits.
        anim.SetBool("interruptable", true);
        doDamage1 = false;
        doDamage2 = false;
    }

    void AtkStart()
    {
        doDamage1 = true;
        doDamage2 = true;
    }

    void Update()
    {
        if (phc.targetObj==null)
        {
            anim.SetBool("interruptable", true);
        }
        if(phc.isSealEffect)
        {
            // Full health gives 1.0, half health gives 1.5, and zero health gives 2.0.
            sealRatio = 2.0f - (chara.currentHealth / chara.maxHealth);
        }
    }
}
