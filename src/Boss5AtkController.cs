/*
 * Handles attack steps on the animator object of a Boss5 whose data sits on the parent. AtkStart
 * fixes the aim, Damaging spawns a swing along it, and AtkEnd releases the animator flags. AtkEnd
 * also copies Boss5Controller's isRange, deciding whether the next swing is ranged.
 */
using UnityEngine;

public class Boss5AtkController : MonoBehaviour {

	public AudioClip swingSound;
	public AudioClip rangeSound;
	public AudioClip special_startSound;

	public GameObject swingEffect;

	EnemyData data;
	CharaController character;

	Animator anim;
	Vector3 dir;

	/// <summary>
	/// Read and cleared by the next Damaging call, so one AtkEnd with range set yields exactly one
	/// ranged swing.
	/// </summary>
	bool isrange;

	public Boss5Controller boss5;

	void PauseStep()
	{
		// Zeroing the speed halts stepping until ResumeStep restores maxSpd.
		data.currentSpd = 0;
	}

	void SpecialStart()
	{
		data.objSound.PlaySound (special_startSound);
	}

	void ResumeStep()
	{
		data.currentSpd = data.maxSpd;
	}
	// Use this for initialization
	void Awake () {
		data = GetComponentInParent<EnemyData>();
		anim = GetComponent<Animator>();
		if (GameObject.Find ("Character")) {
			character = GameObject.Find ("Character").GetComponent<CharaController> ();
		}
	}

	void Damaging()
	{
		// Spawned half a unit ahead of the boss along the aim set by AtkStart, at the template's
		// height.
		GameObject sE = (GameObject)Instantiate (swingEffect);
		sE.transform.localPosition = new Vector3 (data.transform.position.x + dir.x * 0.5f, sE.transform.position.y, data.transform.position.z + dir.z * 0.5f);
		sE.transform.localRotation = Quaternion.LookRotation (dir, Vector3.up);
		float randatkDmg = UnityEngine.Random.Range (data.atkDmg * 0.95f, data.atkDmg * 1.05f);

		// Ranged: base damage, child shown, twice the speed and a 3 second lifetime. Melee: 1.5
		// times the damage, child hidden, speed 1.
		if (isrange) {
			isrange = false;
			data.objSound.PlaySound (rangeSound);
			sE.GetComponent<AttackDetectionSwing> ().thisDamage = randatkDmg;
			sE.transform.GetChild (0).gameObject.SetActive (true);
			sE.GetComponent<Rigidbody> ().velocity = dir * 2f;
			sE.GetComponent<AttackDetectionSwing> ().exsistTime = 3f;
		} else if (!isrange) {
			data.objSound.PlaySound (swingSound);
			sE.GetComponent<AttackDetectionSwing> ().thisDamage = randatkDmg*1.5f;
			sE.transform.GetChild (0).gameObject.SetActive (false);
			sE.GetComponent<Rigidbody> ().velocity = dir * 1f;
		}
		sE.SetActive (true);
	}

	void AtkStart()
	{
		dir = (character.transform.position - data.gameObject.transform.position).normalized;
	}

	void AtkEnd()
	{
		anim.SetBool ("interruptable", true);
		anim.SetBool ("atk", false);
	
		if (boss5.isRange) {
			isrange = true;
		}
		else if (!boss5.isRange) {
			isrange = false;
		}

	}
}
