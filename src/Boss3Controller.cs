/*
 * Drives a boss that chases and strikes the character each frame and, on a timer, breaks off into
 * a special phase. In that phase it walks to the world origin, drops its shield and rains ranged
 * strikes with glue patches at random points around it. It then restores the shield with a larger
 * aura and schedules the next phase. The normalaction flag is the hand-off: Update runs the chase
 * logic only while it is true, and DoSpecialMove clears it until SpecialMove finishes. Disable
 * halts everything once, when the enemy data reports self-destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Boss3Controller : MonoBehaviour {

	/// <summary>
	/// Visible while shielded; SpecialMove shrinks and hides it, then regrows it to aura_size when
	/// the phase ends.
	/// </summary>
	public GameObject auraEffect;

	Animator anim;
	Slider healthBar;
	Text healthText;

	/// <summary>
	/// Set false while the special phase's strikes run, and true again when the phase ends.
	/// </summary>
	public bool shielded = true;

	EnemyData data;

	GameObject character;

	Vector3 forceDir;

	/// <summary>
	/// Counts special phases since the last OnEnable; each phase widens the regrown aura by half a
	/// unit in X and Z.
	/// </summary>
	int aura_counter;

	/// <summary>
	/// Target scale for AuraFadeIn, recomputed from aura_counter at the end of each special phase.
	/// </summary>
	Vector3 aura_size;

	/// <summary>
	/// Reset to zero when a special phase ends; nothing here reads or raises it.
	/// </summary>
	public float hit_amount;

	/// <summary>
	/// While false, Update does nothing past the health display, so the special phase owns all
	/// movement.
	/// </summary>
	bool normalaction = true;



	public GameObject rangeAtk;
	public GameObject targetmark;

	public GameObject glueEffect;

	/// <summary>
	/// Makes Disable run only once, on the first frame self-destruction is reported.
	/// </summary>
	bool disable_done;

	/// <summary>
	/// Stops every source of action: the animator, pending special and ranged invokes, the
	/// self-heal invoke on the sprite's attack controller, and all coroutines, including a running
	/// SpecialMove and aura fades.
	/// </summary>
	public void Disable()
	{
		auraEffect.SetActive (false);
		anim.enabled = false;
		normalaction = false;
		Stay ();

		CancelInvoke ("DoSpecialMove");
		CancelInvoke ("RangeAttack");
		data.spriteRenderer.GetComponent<Boss3AtkController> ().CancelInvoke ("SelfHeal");
		this.StopAllCoroutines ();
	}

	void OnEnable()
	{
		// The first special phase comes 15 seconds after enabling; later ones are chained from the
		// end of SpecialMove.
		Invoke ("DoSpecialMove", 15f);

		aura_counter = 0;
	}
		

	void RangeAttack()
	{
		
		// The point is scaled by 2 to 3 overall, e.g. insideUnitCircle (0.5, 0) gives (1, 0), and
		// a ratio of 1.5 then gives (2.5, 0), so strikes land up to 6 units from the origin.
		Vector2 pos = UnityEngine.Random.insideUnitCircle * 2;
		float atkRatio = UnityEngine.Random.Range (1f, 2f);
		pos += pos * atkRatio;

		// The 2D point is mapped onto the ground plane, using its y as world Z.
		Vector3 atkPos = new Vector3 (pos.x, 0, pos.y);
		GameObject atkmark = (GameObject)Instantiate (targetmark, atkPos, Quaternion.Euler (270, 0, 0));
		atkmark.SetActive (true);

		StartCoroutine (FireRange (atkPos));

	}



	/// <summary>
	/// The projectile starts above the origin, where the boss stands during the phase, and waits
	/// inactive for a second; the glue lands at the target a second after launch.
	/// </summary>
	IEnumerator FireRange(Vector3 target)
	{
		GameObject rA = (GameObject)Instantiate (rangeAtk, new Vector3 (0, 2, 0), Quaternion.Euler (0, 0, 0));
		// Damage is double the attack damage current when the strike is created.
		rA.GetComponent<ADTombAtk> ().thisDamage = data.atkDmg * 2;
		rA.GetComponent<ADTombAtk> ().targetPos = target;

		yield return new WaitForSeconds (1f);
		rA.SetActive (true);
		yield return new WaitForSeconds (1f);
		Instantiate (glueEffect, target, Quaternion.Euler (0, 0, 0));
	}

	/// <summary>
	/// One phase lasts about 16 seconds plus the walk to the origin; it is started by name, and
	/// Disable's StopAllCoroutines can halt it.
	/// </summary>
	IEnumerator SpecialMove()
	{
		

		yield return new WaitForSeconds (1f);

		aura_counter++;

		// Direction is fixed once; the loop ends within 0.05 units of the origin along it, or past
		// it, then the position is snapped so the boss sits exactly at the origin.
		Vector3 dir = (Vector3.zero - this.transform.position).normalized;

		while (Vector3.Dot (Vector3.zero - this.transform.position, dir) > 0.05f)
		{
			Move (dir);
			yield return null;
		}
		Stay ();
		// Snapping removes the up to 0.05 unit gap the loop leaves, so the strikes in FireRange
		// launch from directly over the boss.
		this.transform.position = Vector3.zero;
		anim.SetFloat ("Dir", 1f);

		// Kinematic while at the origin, so collisions cannot push the boss off its spot during
		// the phase.
		GetComponent<Rigidbody> ().isKinematic = true;

		yield return new WaitForSeconds (0.5f);

		anim.SetBool ("special", true);

		StartCoroutine ("AuraFadeOut");

		shielded = false;

		yield return new WaitForSeconds (1f);

		// Strikes start after 0.5 s and repeat every 0.5 s until cancelled at 8 s, roughly sixteen
		// in all.
		InvokeRepeating ("RangeAttack", 0.5f, 0.5f);
		yield return new WaitForSeconds (8f);
		data.spriteRenderer.gameObject.GetComponent<Boss3AtkController>().HealEnd();
		CancelInvoke ("RangeAttack");

		yield return new WaitForSeconds (2.5f);

		anim.SetFloat ("Dir", 1f);
		anim.SetBool ("special", false);

		yield return new WaitForSeconds (3f);

		GetComponent<Rigidbody> ().isKinematic = false;
		anim.SetFloat ("Dir", 1f);
		normalaction = true;
		hit_amount = 0;

		shielded = true;

		// E.g. after the first phase the aura regrows to (1.5, 1, 1.5), after the second to (2, 1,
		// 2).
		aura_size = new Vector3(1+aura_counter * 0.5f, 1f, 1 + aura_counter * 0.5f);

		StartCoroutine ("AuraFadeIn");

		// The next phase comes 30 seconds after this one ends, not after it began.
		Invoke ("DoSpecialMove", 30f);
	}

	/// <summary>
	/// Each frame lerps from the current scale rather than the starting one, so most of the shrink
	/// happens early; the aura is then hidden regardless of its final scale.
	/// </summary>
	IEnumerator AuraFadeOut() {
		float startTime = Time.time; // Time.time contains current frame time, so remember starting point
		while (Time.time < startTime + 1f) {                             // until one second passed
			auraEffect.transform.localScale = Vector3.Lerp (auraEffect.transform.localScale, Vector3.zero, Time.time-startTime);  // lerp from A to B in one second
			yield return null;                        // wait for next frame
		}
		auraEffect.SetActive (false);
	}

	/// <summary>
	/// Shown first so the regrowth is visible; the loop ends after one second, with the last lerp
	/// factor just under 1.
	/// </summary>
	IEnumerator AuraFadeIn() {
		auraEffect.SetActive (true);
		float startTime = Time.time; // Time.time contains current frame time, so remember starting point
		while (Time.time < startTime + 1f) {                             // until one second passed
			auraEffect.transform.localScale = Vector3.Lerp (auraEffect.transform.localScale, aura_size, Time.time-startTime);  // lerp from A to B in one second
			yield return null;                        // wait for next frame
		}
	}

	/// <summary>
	/// Clears normalaction before the coroutine's first one-second wait, so Update stops chasing
	/// immediately.
	/// </summary>
	void DoSpecialMove()
	{
		normalaction = false;
		Stay ();
		StartCoroutine ("SpecialMove");
	}

	// Use this for initialization
	void Start () {
		// The animator sits on the sprite object; Start also copies maxDmg into the glue template,
		// so every glue patch instantiated later carries it.
		data = GetComponent<EnemyData>();

		anim = data.spriteRenderer.GetComponent<Animator> ();

		// The health UI is found by object names, and the bar starts full at maxHealth.
		healthBar = GameObject.Find ("BossLife").transform.Find ("LifeSlider").GetComponent<Slider>();
		healthText = GameObject.Find ("BossLife").transform.Find ("LifeText").GetComponent<Text>();
		healthBar.maxValue = data.maxHealth;
		healthBar.value = healthBar.maxValue;

		// find my character detect if it exists
		if (GameObject.Find ("Character")) {
			character = GameObject.Find ("Character");
		}

		// set data
		glueEffect.GetComponent<ADBoss3Glue>().thisDamage = data.maxDmg;

	}

	/// <summary>
	/// Destroys every glue patch in the scene, not only this boss's, then flags the enemy data for
	/// removal.
	/// </summary>
	public void CleanAllGlue()
	{
		foreach(ADBoss3Glue a in FindObjectsOfType<ADBoss3Glue>())
		{
			Destroy (a.gameObject);
		}
		data.readtodestroy = true;
	}


	// Update is called once per frame
	void Update () {

		// Once self-destruction is reported, Update returns before touching UI or movement on
		// every later frame.
		if (data.IsSelfDestruction ())
		{
			if (!disable_done)
			{
				disable_done = true;
				Disable ();
			}
			return;
		}

		healthBar.value = data.currentHealth;
		// Health is rounded up for display, e.g. 123.2 of 500 shows as "124/500".
		healthText.text = Mathf.Ceil (data.currentHealth).ToString () + "/" + data.maxHealth.ToString ();

		if (character.GetComponent<CharaController> ().isDead) {
			Stay ();
			return;
		}





		if (!normalaction) {
			return;
		}





		// Normal Attack


		float mag = (character.transform.position - transform.position).magnitude;
		Vector3 heading = (character.transform.position - transform.position).normalized;

		// Outside eyeSight the boss just stops.
		if (mag < data.eyeSight) {
			// At a distance exactly equal to atkRange neither branch runs, and the boss keeps its
			// current motion.
			if (mag < data.atkRange && !anim.GetBool ("atk")) {
				// stop moving and attack
				GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
				anim.SetBool ("run", false);
				Facing (heading);
				// The guard stops a new half-second delayed Attack from being queued on every
				// frame the boss waits in range.
				if (!IsInvoking ("Attack")) {
					Invoke ("Attack", 0.5f);
				}

			} else if (mag > data.atkRange && anim.GetBool ("interruptable")) {
				anim.SetBool ("atk", false);
				Move (heading);
			}
		} else {
			Stay ();
		}
	}

	/// <summary>
	/// Clearing interruptable keeps Update from moving the boss again until something sets that
	/// flag back.
	/// </summary>
	void Attack()
	{
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
		anim.SetBool ("interruptable", false);
		anim.SetBool ("run", false);
		anim.SetBool ("atk", true);
	}

	void Stay()
	{
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
		anim.SetBool ("run", false);
		anim.SetBool ("atk", false);
	}

	/// <summary>
	/// Picks a Dir value from which axis of the heading dominates and its sign; an exact diagonal
	/// (ratio 1) resolves the same as a mostly-X heading.
	/// </summary>
	void Facing(Vector3 heading)
	{
		// A zero Z gives an infinite ratio and falls into the mostly-X branch.
		float ratio = Mathf.Abs(heading.x / heading.z);
		if (ratio == 1) {
			if (heading.x >= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 3);
			} else if (heading.x >= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 3);
			} else if (heading.x <= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 1);
			} else if (heading.x <= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 1);
			}
		} else if (ratio.CompareTo (1) == 1) {
			if (heading.x >= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 3);
			} else if (heading.x >= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 3);
			} else if (heading.x <= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 1);
			} else if (heading.x <= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 1);
			}
		} else if (ratio.CompareTo (1) == -1) {
			if (heading.x >= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 4);
			} else if (heading.x >= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 2);
			} else if (heading.x <= 0 && heading.z <= 0) {
				anim.SetFloat ("Dir", 2);
			} else if (heading.x <= 0 && heading.z >= 0) {
				anim.SetFloat ("Dir", 4);
			}
		}
	}

	/// <summary>
	/// If something lies within one unit ahead of the current velocity, nothing changes: the old
	/// velocity, run flag and Dir stay as they were.
	/// </summary>
	void Move(Vector3 dir)
	{
		// The ray starts half a unit up, presumably to clear the ground.
		Vector3 origin = new Vector3 (transform.position.x, transform.position.y+0.5f, transform.position.z);
		if (!Physics.Raycast (origin, GetComponent<Rigidbody> ().velocity, 1))
		{
			GetComponent<Rigidbody> ().velocity = dir * data.currentSpd;
			anim.SetBool ("run", true);
			Facing (dir);
		}			
	}


}
