/*
 * Whirlwind that damages a Player on trigger entry and plays a hit sound. Every half second it
 * toggles its collider and plays the whirlwind sound, so a player standing inside can be hit again
 * when the collider comes back on. It shuts itself off after ten seconds.
 */
using UnityEngine;

public class ADWhirlWind : MonoBehaviour {

    public AudioClip whirlwindSound1;
    public AudioClip hitSound;
    public float thisDamage;
    public EnemyData data;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharaController>().gotDamage(thisDamage);
            SoundManager.instance.PlaySingleSFX(hitSound);
        }
    }
    void OnEnable()
    {
        // The collider is forced on at enable because a deactivation partway through the toggle
        // cycle can leave it off.
        this.GetComponent<Collider>().enabled = true;
        InvokeRepeating("ColliderControl", 0.5f, 0.5f);
        Invoke("DisableSelf", 10f);
    }

    void DisableSelf()
    {
        // The zeroed damage stays after reactivation, so thisDamage must be set again before the
        // next enable or hits deal nothing.
        thisDamage = 0;
        this.gameObject.SetActive(false);
        CancelInvoke("ColliderControl");
    }

    void ColliderControl()
    {
        SoundManager.instance.PlaySingleSFX(whirlwindSound1);
        if (GetComponent<Collider>().enabled)
            GetComponent<Collider>().enabled = false;
        else if (!GetComponent<Collider>().enabled)
            GetComponent<Collider>().enabled = true;
    }
}
