/*
 * Attack-side handlers for the second boss, working on the EnemyData found on this object or a
 * parent. AtkStart fixes the aim toward the character, Damaging spawns either a chop or a
 * shockwave along that aim, and AtkEnd reopens the animator for interruption. Explosive runs a
 * chain of five blasts with rising damage, and on completion arms the next Damaging call to throw
 * a shockwave instead of a chop. PauseStep and ResumeStep stop and restore movement speed.
 */
using UnityEngine;
using System.Collections;

public class Boss2AtkController : MonoBehaviour
{
    public GameObject explosiveEffect;
    public GameObject shockwaveEffect;
    public GameObject chopEffect;

    public AudioClip swingSound;
    public AudioClip chargeSound;
    public AudioClip shockwaveSound;
    public AudioClip startexplosiveSound;

    private EnemyData data;
    private CharaController character;
    private Animator anim;
    private Vector3 dir;
    private bool isShockwave;
    private float explosiveMultiplier;

    void PauseStep()
    {
        data.currentSpd = 0;
    }

    void ResumeStep()
    {
        data.currentSpd = data.maxSpd;
    }

    void Explosive()
    {
        StartCoroutine("ChainExplosive");
    }

    /// <summary>
    /// Five blasts 1.5 s apart follow the character's current position. The multiplier climbs 0.5,
    /// 1.0, 1.5, 2.0, 2.5, so with atkDmg 40 they deal 20, 40, 60, 80 and 100. Only after the last
    /// blast is the shockwave armed and the multiplier reset to 0.
    /// </summary>
    IEnumerator ChainExplosive()
    {
        data.objSound.PlaySound(startexplosiveSound);
        yield return new WaitForSeconds(0.5f);
        for(int i = 0; i < 5; i++)
        {
            explosiveMultiplier += 0.5f;
            SoundManager.instance.PlaySingleSFX(chargeSound);
            // Set on the prefab before Instantiate so each copy keeps the damage of its own step.
            explosiveEffect.GetComponent<ADBoss2Explosive>().thisDamage = data.atkDmg * explosiveMultiplier;
            Instantiate(explosiveEffect, character.transform.position, Quaternion.Euler(0f, 0f, 0f));
            yield return new WaitForSeconds(1.5f);
        }
        isShockwave = true;
        explosiveMultiplier = 0;
    }
    
    void AtkStart()
    {
        // The aim is fixed here and reused by Damaging, so the hit goes where the character stood
        // when the attack started.
        dir = (character.transform.position - data.gameObject.transform.position).normalized;
    }

    void Damaging()
    {
        if (isShockwave)
        {
            data.objSound.PlaySound(swingSound);
            data.objSound.PlaySound(shockwaveSound);
            GameObject shockwave = Instantiate(shockwaveEffect) as GameObject;
            // The shockwave spawns half a unit ahead at the prefab's own height, faces along the
            // aim and then travels at 1.5 units per second.
            shockwave.transform.localPosition = new Vector3(data.transform.position.x + dir.x * 0.5f, shockwave.transform.position.y, data.transform.position.z + dir.z * 0.5f);
            shockwave.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);
            // A ±5% spread, then tripled: atkDmg 100 gives 285 to 315.
            float random_Dmg = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);
            shockwave.GetComponent<ADBoss2Shockwave>().thisDamage = random_Dmg * 3f;
            shockwave.SetActive(true);

            shockwave.GetComponent<Rigidbody>().velocity = dir * 1.5f;
        }
        else
        {
            data.objSound.PlaySound(swingSound);
            GameObject chopEff = Instantiate(chopEffect) as GameObject;
            // The chop appears one unit ahead and stays in place, dealing twice the spread damage,
            // for example 190 to 210 for atkDmg 100.
            chopEff.transform.localPosition = new Vector3(data.transform.position.x + dir.x, chopEff.transform.position.y, data.transform.position.z + dir.z);
            chopEff.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);
            float random_Dmg = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);
            chopEff.GetComponent<ADBoss2Chop>().thisDamage = random_Dmg * 2f;
            chopEff.SetActive(true);
        }
    }

    // Use this for initialization
    void Awake()
    {
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void AtkEnd()
    {
        // Clearing the flag here means an armed shockwave lasts only until the end of the next
        // attack.
        isShockwave = false;
        anim.SetBool("interruptable", true);
        anim.SetBool("atk", false);
    }

}
