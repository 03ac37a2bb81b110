/*
 * Fires an enemy's ranged attack. AtkEnd plays the arrow sound and clones the arrow object, then
 * places it and turns it toward the character. It gives the arrow a damage roll and direction
 * through AttackDetectionArrow, activates it, and lets the animator leave the attack state.
 */
using UnityEngine;

public class Enemy2AtkController : MonoBehaviour
{
    private EnemyData data;
    private CharaController character;
    private Animator anim;
    public AudioClip arrowSound;  //타격시 소리
    public GameObject arrow;
    void AtkEnd()
    {
        data.objSound.PlaySound(arrowSound);
        Vector3 heading = (character.transform.position - data.gameObject.transform.position).normalized;
        GameObject newArrow = Instantiate(arrow);
        // The spawn point sits 0.5 units from the enemy toward the character on the x/z plane, and
        // its height stays the clone's own.
        newArrow.transform.localPosition = new Vector3( //머리 위치에 화살 생성
            data.transform.position.x + heading.x * 0.5f,
            newArrow.transform.position.y,
            data.transform.position.z + heading.z * 0.5f);
        newArrow.transform.localRotation = Quaternion.LookRotation(heading, Vector3.up); //몸체는 가만히 화살만 돌리는 방법
        
        float dmg = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);
        
        newArrow.GetComponent<AttackDetectionArrow>().dmg = dmg;
        newArrow.GetComponent<AttackDetectionArrow>().dir = heading;
        
        // The arrow is activated only after its dmg and dir are set.
        newArrow.SetActive(true);
        
        anim.SetBool("interruptable", true);
        anim.SetBool("atk", false);
    }

    void Awake()
    {
        data = GetComponentInParent<EnemyData>();
        anim = this.GetComponent<Animator>();
        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }
}
