/*
 * Swing hitbox that lives for exsistTime seconds. It damages a Player only when its own velocity
 * points toward them. When isbash is set, it also applies crowd control and a knockback impulse.
 */
using UnityEngine;

public class AttackDetectionSwing : MonoBehaviour {

    public float thisDamage;
    public bool isbash;
    private Animator anim;
    public float exsistTime = 0.5f;

    // Use this for initialization
    void OnEnable()
    {
        // exsistTime is read here at enable, so setting it later does not change this object's
        // lifetime.
        Invoke("DestroySelf", exsistTime);
        anim = GetComponent<Animator>();
        if (anim != null)
            Invoke("Disappear", exsistTime-0.5f);
    }

    void Disappear()
    {
        anim.SetBool("isDisable", true);
    }

    void DestroySelf()
    {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            Vector3 dir = (col.transform.position - transform.position).normalized;
            // A positive dot means the hitbox moves toward the player: velocity (8,0,0) with the
            // player straight ahead gives 8 and a hit, while a player behind gives a negative
            // value and no damage.
            float dot = Vector3.Dot(GetComponent<Rigidbody>().velocity, dir);
            if (dot > 0)
            {
                col.GetComponent<CharaController>().gotDamage(thisDamage);
                if (isbash)
                {
                    col.GetComponent<CharaController>().GotCrowdControl();
                    col.GetComponent<Rigidbody>().AddForce(dir * 50, ForceMode.Impulse);
                }
            }
            // The collider is turned off on the first Player contact whether or not damage landed,
            // so each swing checks one player contact at most.
            GetComponent<Collider>().enabled = false;
        }
    }
}
