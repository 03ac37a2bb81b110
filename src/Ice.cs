/*
 * On trigger contact, a player gets the sound, the burst effect, freezeDmg damage and a slow
 * lasting rootTime. An enemy gets trap damage and Slow(0.5, rootTime).
 */
using UnityEngine;

public class Ice : MonoBehaviour
{
	public AudioClip triggerSound;
	public ParticleSystem burst;
	public float freezeDmg = 200f;
	public float rootTime = 3f;

	 void OnTriggerEnter(Collider col)
	 {
		if (col.CompareTag ("Player")) {
			SoundManager.instance.PlaySingleSFX (triggerSound);
			burst.Play ();
			col.GetComponent<CharaController> ().gotDamage (freezeDmg);
			col.GetComponent<CharaController> ().Slow (rootTime);
		}
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<EnemyData> ().gotTrapDamage (freezeDmg);
			col.GetComponent<EnemyData> ().Slow (0.5f, rootTime);
		}
	}
}
