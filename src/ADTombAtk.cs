/*
 * Lobbed projectile that Start launches once toward targetPos and that damages the Player at most
 * once. On its first Building contact it plays the explosion sound. A moment later it freezes
 * physics, snaps to targetPos and swaps the start particle for the explosion particle. Half a
 * second after that contact it destroys itself.
 */
using UnityEngine;

public class ADTombAtk : MonoBehaviour {

    public AudioClip explosiveSound;
    public Vector3 targetPos = Vector3.zero;
    public GameObject startParticle;
    public GameObject expParticle;
    private bool isActived;
    private bool isDestroying;
    public float thisDamage;

    private Rigidbody rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        Vector3 forceDir = (targetPos - new Vector3(transform.position.x, 0, transform.position.z)).normalized;
        float distant = (targetPos - new Vector3(transform.position.x, 0, transform.position.z)).magnitude;
        // The upward part becomes 4.2/distant, so after scaling by 46*distant the vertical force
        // is always 193.2 while the horizontal force grows with distance; for example, distant 5
        // gives horizontal 230 and vertical 193.2.
        forceDir = new Vector3(forceDir.x, 4.2f / distant, forceDir.z);
        rigid.AddForce(forceDir * 46 * distant, ForceMode.Force);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !isActived)
        {
            isActived = true;
            col.GetComponent<CharaController>().gotDamage(thisDamage);
        }

        // isDestroying stops a second Building contact from replaying the sound and scheduling
        // StopObj and DestroySelf again.
        if (col.CompareTag("Building") && !isDestroying)
        {
            SoundManager.instance.PlaySingleSFX(explosiveSound);
            isDestroying = true;
            Invoke("StopObj", 0.01f);
            Invoke("DestroySelf", 0.5f);
        }
    }

    void DestroySelf()
    {
        Destroy(this.gameObject);
    }

    void StopObj()
    {
        rigid.isKinematic = true;
        this.transform.position = targetPos;
        expParticle.SetActive(true);
        startParticle.SetActive(false);
    }
}
