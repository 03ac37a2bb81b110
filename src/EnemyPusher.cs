/*
 * For each physics step an enemy stays in this trigger, pushes it directly away from this object's
 * position with acceleration 250, unless its enemyType is 6 or higher.
 */
using UnityEngine;

public class EnemyPusher : MonoBehaviour
{
    private void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            if(col.GetComponent<EnemyData>().enemyType < 6)
            {
                //推開處理
                Vector3 heading = (col.transform.position - transform.position).normalized;
                col.GetComponent<Rigidbody>().AddForce(heading * 250, ForceMode.Acceleration);
            }
            
        }
    }
}
