/*
 * Short-lived stab hitbox: it destroys itself one second after enabling and keeps shrinking its
 * Rigidbody velocity by 5% on a repeating call until then. A Player hit takes thisDamage, plays
 * the hit effect and calls GainMana on boss4. It then turns this collider off, so one stab lands
 * at most once.
 */
using UnityEngine;

public class ADStab : MonoBehaviour {

    public Boss4Controller boss4;
    public ParticleSystem hitEffect;
    public float thisDamage;

    void OnEnable() //壽命，速度遞減
    {
        Invoke("DestroySelf", 1f);
        InvokeRepeating("SpeedDecrese", 0f, Time.deltaTime);
    }

    void SpeedDecrese()
    {
        GetComponent<Rigidbody>().velocity *= 0.95f;
    }

    void DestroySelf()
    {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            hitEffect.Play();
            boss4.GainMana();
            GetComponent<Collider>().enabled = false;
        }
    }
}
