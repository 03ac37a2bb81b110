/*
 * A pulsing damage zone. Once enabled, it switches its trigger collider on for 0.5 s every second
 * and raises fireDmg by 25 before each pulse. After 5.5 s it restores the damage to 25, asks its
 * FireTrap to reset and deactivates itself.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	public AudioClip fireSound;
	public float fireDmg = 25f;

	public FireTrap firetrap;

	public void OnEnable()
	{
		InvokeRepeating ("ActiveTrap", 1f, 1f);
		Invoke ("DisableSelf", 5.5f);
	}

	void DisableSelf()
	{
		fireDmg = 25f;
		firetrap.ResetTrap ();
		CancelInvoke ("ActiveTrap");
		gameObject.SetActive (false);
	}

	void ActiveTrap()
	{
		// Pulses at 1 to 5 s deal 50, 75, 100, 125 and 150.
		fireDmg += 25f;
		GetComponent<Collider>().enabled = true;
		Invoke ("DisableBurn", 0.5f);
	}

	void DisableBurn()
	{
		GetComponent<Collider>().enabled = false;
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<EnemyData>().gotTrapDamage(fireDmg);
		}
		if (col.CompareTag ("Player")) {
			SoundManager.instance.PlaySingleSFX (fireSound);
			col.GetComponent<CharaController>().gotDamage(fireDmg);
		}
	}
}
