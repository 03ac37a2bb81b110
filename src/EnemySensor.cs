/*
 * On first contact with an enemy it disables its own trigger. Every 0.2 s after that it adds a
 * unit vector toward the enemy's position at contact to rigid's velocity and turns to face the new
 * velocity.
 */
using UnityEngine;

public class EnemySensor : MonoBehaviour
{
    public Rigidbody rigid;
    private Vector3 targetpos;

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            GetComponent<Collider>().enabled = false;
            targetpos = col.transform.position;
            InvokeRepeating("ChangeDirection", 0f, 0.2f);
        }
    }

    private void ChangeDirection()
    {
        rigid.velocity += (targetpos - transform.position).normalized;
        transform.rotation = Quaternion.LookRotation(rigid.velocity.normalized);
    }
}
