/*
 * Runs a projectile with two modes chosen by `pinLevel`. Above 0 it is a pinball: the enemy sensor
 * is turned off, it bounces off buildings, activates `pinballExplosive` every 0.5 s six times, and
 * after 3.5 s is destroyed without exploding. Otherwise it explodes on the first enemy or building
 * it touches, or when `exsistTime` runs out. The explosion carries `thisDamage` and uses the
 * repeating variant when `aoeLevel` is above 0.
 */
using UnityEngine;

public class AttackDetectionRangeAtk2 : MonoBehaviour {

	public float thisDamage;
	public int aoeLevel = -1;
	public int pinLevel = -1;
	public float exsistTime = 2f;
	public GameObject explosiveEffect;
	public GameObject explosiveEffect2;
	public GameObject pinballExplosive;
	public GameObject buffparticle;
	bool isExplosived;
	/// <summary>
	/// Remaining pinball activations; six calls at 0.5 s steps end at 3.0 s, inside the 3.5 s
	/// lifetime.
	/// </summary>
	int tic = 6;
	public AudioClip explosiveSound;
	Rigidbody rigid;
	int reflection_count;

	void OnEnable () {
		rigid = GetComponent<Rigidbody> ();

		if (pinLevel > 0) {
			transform.FindChild ("EnemySensor").gameObject.SetActive (false);
			buffparticle.SetActive (true);
			exsistTime = 3.5f;
			// Each pinball burst deals a quarter of `thisDamage` scaled by 0.95 + 0.05 ×
			// `pinLevel`; level 1 gives exactly `thisDamage` / 4.
			pinballExplosive.GetComponent<ADPinballExplosive> ().thisDamage = thisDamage / 4f * (0.95f + (float)pinLevel * 0.05f);
			InvokeRepeating ("PinballExplosive", 0.5f, 0.5f);
			Invoke ("DestroySelf2", exsistTime);
		} else {
			Invoke ("DestroySelf", exsistTime);
		}
	}

	void PinballExplosive () {
		pinballExplosive.SetActive (true);
		tic--;
		if (tic == 0) {
			CancelInvoke ("PinballExplosive");
		}
	}

	void DestroySelf2 () {
		Destroy (gameObject);
	}

	void DestroySelf () {
		SoundManager.instance.PlaySingleSFX (explosiveSound);
		// Set before `Destroy` takes effect, so another trigger in the same frame does not spawn a
		// second explosion.
		isExplosived = true;

		GameObject exp;
		if (aoeLevel > 0) {
			exp = Instantiate (explosiveEffect2);
			exp.GetComponent<ADRangeAtk2ExplosiveRepeat> ().thisDamage = thisDamage;
			exp.GetComponent<ADRangeAtk2ExplosiveRepeat> ().skillLevel = aoeLevel;
		} else {
			exp = Instantiate (explosiveEffect);
			exp.GetComponent<AttackDetectionRangeAtk2Explosive> ().thisDamage = thisDamage;
		}
		exp.transform.localPosition = new Vector3 (transform.position.x, 0f, transform.position.z);
		exp.transform.localRotation = Quaternion.Euler (270f, 0f, 0f);
		exp.SetActive (true);

		Destroy (gameObject);
	}

	void Reflection() {
		RaycastHit hit;

		// A ray cast along the current velocity finds the surface being hit and its normal.
		if (Physics.Raycast (transform.position, rigid.velocity, out hit)) {
			Vector3 inVec = (hit.point - transform.position).normalized;
			Vector3 reflect = Vector3.Reflect (inVec, hit.normal);
			transform.rotation = Quaternion.LookRotation (reflect);
			// The mirrored direction is unit length, so the speed is 1.5 × the bounce count: 1.5
			// after the first bounce and 4.5 after the third.
			rigid.velocity = reflect * (float)reflection_count * 1.5f;
		}
	}

	void OnTriggerEnter (Collider col) {
		if (pinLevel > 0) {
			if (col.CompareTag ("Building")) {
				reflection_count++;
				Reflection ();
	
			}
		} else {
			if (col.CompareTag ("Enemy") || col.CompareTag("Building")) {
				if (!isExplosived) {
					DestroySelf ();
				}
			}
		}
	}
}
