/*
 * Projectile hitbox that resets its velocity to dir*5 on a repeating call during its first second,
 * then stops pushing. It damages a Player once, guarded by isDamaged. On touching a Building it
 * stops, becomes kinematic, turns off its collider and destroys itself one second later.
 */
using UnityEngine;

public class AttackDetectionArrow : MonoBehaviour {
    private Rigidbody rigid;
    public float dmg;
    public Vector3 dir;
    private bool isDamaged;
	// Use this for initialization
	void Start () {
        rigid = GetComponent<Rigidbody>();
        // Velocity is written again on every call rather than set once, so for that first second
        // it holds a steady speed; a unit dir gives speed 5.
        InvokeRepeating("Flying", 0f, Time.deltaTime);
        Invoke("CancelFly", 1f);
    }
	
    void Flying()
    {
        rigid.velocity = dir * 5;
    }
    void CancelFly()
    {
        CancelInvoke("Flying");
    }
    void DestroySelf()
    {
        Destroy(this.gameObject);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Building"))
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().isKinematic = true;
            // The IsInvoking check keeps repeated Building contacts from queuing more than one
            // destroy.
            if (!IsInvoking("DestroySelf"))
                Invoke("DestroySelf", 1f);
        }
        if(col.transform.tag=="Player"&&!isDamaged)
        {
            isDamaged = true;
            col.gameObject.GetComponent<CharaController>().gotDamage(dmg);
        }
    }
}
