/*
 * Handles attack steps on the animator object of a boss whose data sits on the parent. AtkEnd
 * keeps the dagger chain going while atkcount is positive, and Slice counts it down. At zero,
 * AtkEnd switches to ranged mode, halts the parent Boss4Controller and slides the boss to a far
 * corner. The ranged Stab then throws a chaser, and DaggerEnd's PauseSec restores normal action
 * with a fresh count. Movement speed compounds by 5% every three seconds until a melee hit resets
 * it.
 */
using UnityEngine;
using System.Collections;

public class Boss4AtkController : MonoBehaviour {

	public AudioClip swingSound;
	public AudioClip stabSound;
	public AudioClip slideSound;
	public AudioClip buffSound;
	public AudioClip chargeSound;
	public AudioClip chaserSound;
	public AudioClip specialSound;

	public GameObject sliceEffect;
	public GameObject stabEffect;
	public GameObject chaserEffect;

	public GhostEffect ghostEffect;
	public ParticleSystem chargeEffect;

	public ParticleSystem lightEffect;

	EnemyData data;
	CharaController character;

	Animator anim;
	Vector3 dir;
	Vector3 spd = Vector3.zero;

	/// <summary>
	/// True from the moment the melee count runs out until PauseSec finishes; it switches Stab,
	/// ChargingEffect and DaggerEnd to their ranged behaviour.
	/// </summary>
	public bool isRange;
	/// <summary>
	/// Melee slices left before the ranged sequence; Random.Range on ints excludes the upper bound,
	/// so it is 3 to 6.
	/// </summary>
	int atkcount;

	/// <summary>
	/// The four ground corners at (±3, 0, ±3) that Sliding chooses between.
	/// </summary>
	Vector3[] slideTargets;
	Vector3 slideTarget;


	void Start()
	{
		InvokeRepeating ("IncreseSpd", 3, 3);
	}

	void IncreseSpd()
	{
		// Compounds with no cap: thirty seconds without a reset gives 1.05^10, about 1.63 times
		// the speed.
		data.currentSpd *= 1.05f;
	}

	void ResumeSpd()
	{
		data.currentSpd = data.maxSpd;
	}

	void ShowLight()
	{
		lightEffect.Play ();
		data.objSound.PlaySound (specialSound);
	}

	/// <summary>
	/// Powers up every chaser zone in the scene, not only ones thrown by this boss.
	/// </summary>
	void ShowVoidZone()
	{
		foreach(ADBoss4ChaserAoe a in FindObjectsOfType<ADBoss4ChaserAoe>())
		{
			a.GainEnergy ();
		}

		SoundManager.instance.PlaySingleSFX (buffSound);
	}

	// Use this for initialization
	void Awake () {
		slideTargets = new Vector3[] {new Vector3(3,0,3), new Vector3(3,0,-3), new Vector3(-3,0,-3), new Vector3(-3, 0, 3)};
		data = GetComponentInParent<EnemyData>();
		anim = GetComponent<Animator>();
		if (GameObject.Find ("Character")) {
			character = GameObject.Find ("Character").GetComponent<CharaController> ();
		}

		atkcount = UnityEngine.Random.Range (3, 7);
	}
	
	void DaggerEnd () {

		if (!isRange) {
			anim.SetBool ("interruptable", true);
			anim.SetBool ("atk", false);
			anim.SetBool ("atkdagger", false);
		} else if (isRange) {
			// In ranged mode the flags are released by PauseSec after a half-second hold, not
			// immediately.
			StartCoroutine ("PauseSec");
		}
	}

	IEnumerator PauseSec()
	{
		// Disabling the animator freezes the pose for the half second.
		anim.enabled = false;
		yield return new WaitForSeconds (0.5f);
		anim.enabled = true;

		anim.SetBool ("interruptable", true);
		anim.SetBool ("atk", false);
		anim.SetBool ("atkdagger", false);
		isRange = false;

		// Hands control back to the parent controller's Update and starts a new melee count.
		data.GetComponent<Boss4Controller> ().normalaction = true;
		atkcount = UnityEngine.Random.Range (3, 7);
	}

	void AtkEnd()
	{
		// When the count has run out, the parent's Update is halted before the slide so it cannot
		// move the boss too.
		if (atkcount <= 0) {
			isRange = true;
			data.GetComponent<Boss4Controller> ().normalaction = false;
			StartCoroutine ("Sliding");
		} else {
			anim.SetBool ("atkdagger", true);
		}
	}



	void Moving()
	{
		Vector3 heading = (character.transform.position - data.transform.position).normalized;
		Facing (heading);
		// Moves the transform directly, not the rigidbody; spd is SmoothDamp's velocity state and
		// persists between slides.
		data.gameObject.transform.position = Vector3.SmoothDamp (data.transform.position, slideTarget, ref spd, 0.5f);
	}

	IEnumerator Sliding() {
		data.objSound.PlaySound (slideSound);
		// Default corner, kept when none is farther than 5 units, e.g. when the boss stands at the
		// origin, where every corner is about 4.24 away.
		slideTarget = new Vector3 (3, 0, 3);
		// The last corner over 5 units away wins, e.g. from (2, 0, 2) the distances are about
		// 1.41, 5.10, 7.07 and 5.10, so (-3, 0, 3) is chosen.
		foreach(Vector3 target in slideTargets)
		{
			if ((target - data.transform.position).magnitude > 5)
			{
				slideTarget = target;
			}
		}
		// With the collider off, the slide passes through the character and obstacles for its 1.5
		// seconds.
		data.GetComponent<Collider> ().enabled = false;
		// Repeats at the frame time measured when the slide starts, for one second.
		InvokeRepeating ("Moving",0f, Time.deltaTime);
		ghostEffect.ActiveGhost ();
		yield return new WaitForSeconds (1f);

		CancelInvoke ("Moving");

		// Zeroes any rigidbody drift left after the slide.
		data.GetComponent<Rigidbody> ().velocity = Vector3.zero;

		yield return new WaitForSeconds (0.5f);

		anim.SetBool ("atkdagger", true);
		ghostEffect.DisableGhost ();
		data.GetComponent<Collider> ().enabled = true;
	}

	void Targeting()
	{
		// Stored aim used by the next Stab or Slice.
		dir = (character.transform.position - data.gameObject.transform.position).normalized;
		Facing (dir);
	}

	void ChargingEffect()
	{
		if (isRange) {
			chargeEffect.Play ();
			data.objSound.PlaySound (chargeSound);
		}
	}

	void Stab()
	{
		if (!isRange) {
			ResumeSpd ();
			// normal stab attack
			// throw daggers
			GameObject stab = (GameObject)Instantiate (stabEffect);
			// The stab spawns one unit ahead of the boss along the aim, at the template's height,
			// and flies at 1.5 units per second.
			stab.transform.localPosition = new Vector3 (data.transform.position.x + dir.x, stab.transform.position.y, data.transform.position.z + dir.z);
			stab.transform.localRotation = Quaternion.LookRotation (dir, Vector3.up);
			// The roll spans ±5%, e.g. atkDmg 20 gives 19 to 21.
			float randatkDmg = UnityEngine.Random.Range (data.atkDmg * 0.95f, data.atkDmg * 1.05f);
			stab.GetComponent<ADStab> ().thisDamage = randatkDmg;
			stab.SetActive (true);
			stab.GetComponent<Rigidbody> ().velocity = dir * 1.5f;
			data.objSound.PlaySound (stabSound);
		} else if (isRange) {
			// throw flashing aoe
			GameObject chaser = (GameObject)Instantiate (chaserEffect);
			// The chaser spawns at the boss's own position with 2.5 times the attack damage.
			chaser.transform.localPosition = new Vector3 (data.transform.position.x, chaser.transform.position.y, data.transform.position.z);
			chaser.GetComponent<ADBoss4Chaser>().thisDamage = data.atkDmg*2.5f;
			chaser.SetActive (true);
			SoundManager.instance.PlaySingleSFX (chaserSound);
		}
	}

	void Slice()
	{
		ResumeSpd ();
		// normal slice attack
		GameObject slice = (GameObject)Instantiate (sliceEffect);
		// Spawned half a unit ahead; damage is 1.5 times the roll, e.g. 28.5 to 31.5 for atkDmg
		// 20.
		slice.transform.localPosition = new Vector3 (data.transform.position.x + dir.x*0.5f, slice.transform.position.y, data.transform.position.z + dir.z*0.5f);
		slice.transform.localRotation = Quaternion.LookRotation (dir, Vector3.up);
		float randatkDmg = UnityEngine.Random.Range (data.atkDmg * 0.95f, data.atkDmg * 1.05f);
		slice.GetComponent<AttackDetectionSwing> ().thisDamage = randatkDmg * 1.5f;
		slice.SetActive (true);
		slice.GetComponent<Rigidbody> ().velocity = dir * 2f;

		// Only slices count down toward the ranged sequence.
		atkcount--;

		data.objSound.PlaySound (swingSound);
	}

	/// <summary>
	/// Sets Dir from the quadrant and whether X or Z dominates; at an exact diagonal (ratio 1) no
	/// case matches, so Dir keeps its value.
	/// </summary>
	void Facing(Vector3 heading)
	{
		float ratio = Mathf.Abs(heading.x / heading.z);
		if (heading.x >= 0 && heading.z >= 0 && ratio.CompareTo(1) == 1)
		{
			anim.SetFloat ("Dir", 3);
		}
		else if (heading.x >= 0 && heading.z >= 0 && ratio.CompareTo(1) == -1)
		{
			anim.SetFloat ("Dir", 4);
		}
		else if (heading.x >= 0 && heading.z <= 0 && ratio.CompareTo(1) == 1)
		{
			anim.SetFloat ("Dir", 3);
		}
		else if (heading.x >= 0 && heading.z <= 0 && ratio.CompareTo(1) == -1)
		{
			anim.SetFloat ("Dir", 2);
		}
		else if (heading.x <= 0 && heading.z <= 0 && ratio.CompareTo(1) == 1)
		{
			anim.SetFloat ("Dir", 1);
		}
		else if (heading.x <= 0 && heading.z <= 0 && ratio.CompareTo(1) == -1)
		{
			anim.SetFloat ("Dir", 2);
		}
		else if (heading.x <= 0 && heading.z >= 0 && ratio.CompareTo(1) == 1)
		{
			anim.SetFloat ("Dir", 1);
		}
		else if (heading.x <= 0 && heading.z >= 0 && ratio.CompareTo(1) == -1)
		{
			anim.SetFloat ("Dir", 4);
		}
	}
}
