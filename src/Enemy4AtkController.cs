/*
 * Fires this enemy's spell as three bolts aimed at the player object found in Awake. CastSpell
 * starts the volley and clears the animator's attack flags, and CreateBolt spawns one bolt each
 * time it runs.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Enemy4AtkController : MonoBehaviour
{
    EnemyData data;
    CharaController character;
    Animator anim;

    public GameObject missleAtk;
    public AudioClip castSound;

    // Use this for initialization
    void Awake()
    {
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();

        if(GameObject.Find("Character"))
        {
            // character stays null if no object named Character exists at Awake.
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void CreateBolt()
    {
        float x = Random.Range(-0.5f,0.5f);
        float z = Random.Range(-0.5f,0.5f);
    
        // A random offset of up to ±0.5 on x and z spreads the bolts around the parent. Aim is
        // taken from height 0.5, but the bolt spawns at 0.75.
        Vector3 pos = new Vector3(transform.parent.position.x + x,0.5f,transform.parent.position.z + z);

        Vector3 dir = (character.transform.position - pos).normalized;

        // Damage is rolled within ±5% of atkDmg and floored; for example, atkDmg 20 gives 19–21,
        // which floors to 19 or 20. Both values are written to the prefab's component before it is
        // instantiated.
        missleAtk.GetComponent<ADEnemy4Atk>().thisDamage = Mathf.Floor(Random.Range(data.atkDmg*0.95f,data.atkDmg*1.05f));
        missleAtk.GetComponent<ADEnemy4Atk>().dir = dir;

        Instantiate(missleAtk,new Vector3(pos.x,0.75f,pos.z),Quaternion.Euler(0,0f,0));

    }

    void CastSpell()
    {
        data.objSound.PlaySound(castSound);

        CreateBolt();
        // Bolts go out at 0, 0.25 and 0.5 s, and each one rerolls its offset and re-aims at where
        // the player is at that moment.
        Invoke("CreateBolt",0.25f);
        Invoke("CreateBolt",0.5f);

        anim.SetBool("interruptable",true);
        anim.SetBool("atk",false);
    }
}
