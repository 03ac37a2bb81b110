/*
 * A glue ball that arms 1.5 s after spawning and reacts only to the first contact. A player who
 * touches it is slowed for 3 and takes double damage. An object tagged SkillEffect sets it off,
 * and the player takes single damage wherever they are. Either way the ball is removed one second
 * later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 位階 3 的 BOSS 技能，黏著膠水球
/// </summary>
public class ADBoss3Glue : MonoBehaviour {

    private bool isactive;

    public AudioClip explosiveSound, triggerSound;//爆炸音效

    public ParticleSystem destroyEffect, bossactiveEffect;//如果沒被絆住爆炸的特效，和絆住後爆炸的特效

    public float thisDamage;//傷害值

    private Collider collide;//碰撞器

    private CharaController chara;//腳本

    void Start()
    {
        collide = GetComponent<Collider>();
        // Looked up by name once, so a scene object called Character with a CharaController must
        // exist when Start runs.
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        Invoke("EnableCollider", 1.5f);
    }

    //啟動碰撞器
    void EnableCollider()
    {
        destroyEffect.Play();
        collide.enabled = true;
    }

    //碰撞到角色 扣血與絆住 如果絆住會觸發特效
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !isactive)
        {
            // Both branches share isactive, so only the first contact of either kind counts.
            isactive = true;
            destroyEffect.Play();
            SoundManager.instance.PlaySingleSFX(triggerSound);
            col.GetComponent<CharaController>().Slow(3f);
            col.GetComponent<CharaController>().gotDamage(thisDamage * 2f);
            StartCoroutine("TriggerAndDestroy");
        }
        if (col.CompareTag("SkillEffect") && !isactive)
        {
            isactive = true;
            bossactiveEffect.Play();
            SoundManager.instance.PlaySingleSFX(explosiveSound);
            chara.gotDamage(thisDamage);
            StartCoroutine("TriggerAndDestroy");
        }
    }

    //一秒後消除自己物件
    IEnumerator TriggerAndDestroy()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
