/*
 * While a living Player or a SkillEffect stays in the trigger, adds a force of vacuumforce*3 to it
 * each physics step, along the direction from this object toward that collider. A SkillEffect that
 * comes within 1.5 units fires its ADBoss1ValorBomb once.
 */
using UnityEngine;

public class ADVacuum : MonoBehaviour {

    public float vacuumforce;

    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player") && !col.GetComponent<CharaController>().isDead)
        {
            Vector3 dir = (col.transform.position - transform.position).normalized;
            col.GetComponent<Rigidbody>().AddForce(dir * vacuumforce * 3, ForceMode.Force);
        }

        if (col.CompareTag("SkillEffect"))
        {
            Vector3 dir = (col.transform.position - transform.position).normalized;
            float distant = (col.transform.position - transform.position).magnitude;
            col.GetComponent<Rigidbody>().AddForce(dir * vacuumforce * 3, ForceMode.Force);
            // Every SkillEffect collider in here must carry ADBoss1ValorBomb. Setting istrigger
            // before TriggerBomb makes later stay callbacks skip the bomb.
            if (distant < 1.5f && !col.GetComponent<ADBoss1ValorBomb>().istrigger)
            {
                col.GetComponent<ADBoss1ValorBomb>().istrigger = true;
                col.GetComponent<ADBoss1ValorBomb>().TriggerBomb();
            }
        }
    }

}
