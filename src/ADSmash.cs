/*
 * Damages a Player collider that enters the trigger by the damage amount, and destroys its own
 * object half a second after each enable.
 */
using UnityEngine;

public class ADSmash : MonoBehaviour {

	void OnEnable()
	{
		Invoke("DestroySelf", 0.5f);
	}

	void DestroySelf()
	{
		Destroy (this.gameObject);
	}

	public float damage;

	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Player")) {
			col.GetComponent<CharaController> ().gotDamage (damage);
		}
	}
}
