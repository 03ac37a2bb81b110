/*
 * A light zone that damages the character every 1.5 seconds while nobody stands in it, and removes
 * itself after 15 seconds. An Enemy entering it gains a buff through its EnemyData, and the
 * character entering gains a Boss2Buff from its buff manager; leaving undoes each buff.
 * DestroyThis undoes whatever is still held before destroying the light. bossbuff and charabuff
 * record who is inside and gate both the damage and that cleanup.
 */
using UnityEngine;

public class Boss2BuffLight : MonoBehaviour
{
    public ParticleSystem aoeEffect;
    public float thisDamage;
    public AudioClip aoeSound;
    private EnemyData boss2;
    private CharaController chara;
    private bool bossbuff;
    private bool charabuff;
    // Use this for initialization
    void Start () {
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        InvokeRepeating("AreaAttack", 1.5f, 1.5f);
        Invoke("DestroyThis", 15f);
	}

    void AreaAttack()
    {
        // Damage lands only while both are outside, and each hit raises the next one by 10%: 20,
        // 22, 24.2.
        if ((!bossbuff) && (!charabuff))
        {
            aoeEffect.Play();
            chara.gotDamage(thisDamage);
            SoundManager.instance.PlaySingleSFX(aoeSound);
            thisDamage = thisDamage * 1.1f;
        }

    }

    public void DestroyThis()
    {
        if (bossbuff)
        {
            boss2.FadeBoss2Buff();
        }
        // Checking existence first skips removal when the buff is already gone.
        if (charabuff && chara.buffManager.BuffExist("Boss2Buff"))
        {
            chara.buffManager.RemoveBuff("Boss2Buff");
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        // The first Enemy to enter is stored in boss2, and that one is buffed and later unbuffed.
        if (col.CompareTag("Enemy") && (!bossbuff))
        {
            boss2 = col.GetComponent<EnemyData>();
            bossbuff = true;
            boss2.GainBoss2Buff();
        }
        if (col.CompareTag("Player") && (!charabuff))
        {
            charabuff = true;
            // The character holds at most one Boss2Buff even when several lights overlap.
            if (!chara.buffManager.BuffExist("Boss2Buff"))
            {
                chara.buffManager.GainBuff(0, "Boss2Buff", 0, 1.3f, 0);
                chara.levelupEffect.Play();
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy") && bossbuff)
        {
            bossbuff = false;
            boss2.FadeBoss2Buff();
        }
        if (col.CompareTag("Player") && charabuff)
        {
            charabuff = false;
            if (chara.buffManager.BuffExist("Boss2Buff"))
            {
                chara.buffManager.RemoveBuff("Boss2Buff");
            }
        }
    }
}
