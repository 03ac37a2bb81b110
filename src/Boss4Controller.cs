/*
 * Runs a boss's health display, chase and attack, and a mana meter that drives its special move.
 * Mana rises by 1 each second while the boss is not attacking, and by 6 per GainMana call. It
 * raises attack damage up to 1.5 times maxDmg and widens the bar. When a gain would pass 60,
 * damage resets to maxDmg and SpecialMove plays, then the automatic gain restarts.
 * Boss4AtkController also clears and restores normalaction to halt this class's Update during its
 * ranged sequence.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class Boss4Controller : MonoBehaviour {

	Slider healthBar;
	Text healthText;
	EnemyData data;
	GameObject character;

	/// <summary>
	/// Ranges 0 to 60 and drives the damage multiplier and bar width.
	/// </summary>
	float mana;

	/// <summary>
	/// Blocks all mana gain from the moment the special triggers until it ends.
	/// </summary>
	bool isSpecial;

	public Image manaBar;

	/// <summary>
	/// Public because the attack controller toggles it; while false, Update skips the chase logic.
	/// </summary>
	public bool normalaction = true;

	Animator anim;

	bool disable_done;

	/// <summary>
	/// Destroys every chaser and chaser zone in the scene, then flags the enemy data for removal.
	/// </summary>
	public void CleanAllEffect()
	{
		foreach(ADBoss4Chaser a in FindObjectsOfType<ADBoss4Chaser>())
		{
			Destroy (a.gameObject);
		}

		foreach(ADBoss4ChaserAoe a in FindObjectsOfType<ADBoss4ChaserAoe>())
		{
			Destroy (a.gameObject);
		}

		data.readtodestroy = true;

	}

	/// <summary>
	/// Called once from Update after self-destruction; it stops the mana timer and any running
	/// special move.
	/// </summary>
	void Disable()
	{
		anim.enabled = false;
		if (IsInvoking ("GainManaAuto"))
		{
			CancelInvoke ("GainManaAuto");
			
		}

		this.StopAllCoroutines ();
		normalaction = false;
		Stay ();
	}

	void OnEnable()
	{
		// Only the bar is emptied here, so the mana value and damage bonus carry over from before.
		manaBar.rectTransform.sizeDelta = new Vector2 (0, manaBar.rectTransform.sizeDelta.y);
		InvokeRepeating ("GainManaAuto", 1, 1);
	}

	void GainManaAuto()
	{
		// No gain while an attack is under way or a special is pending.
		if (!isSpecial && !anim.GetBool ("atk")) {
			// A full meter of 60 only triggers on the next tick, so damage sits at 1.5 times
			// maxDmg for at least a second.
			if ( mana + 1 > 60) {
				data.atkDmg = data.maxDmg;
				mana = 60;
				isSpecial = true;
				CancelInvoke ("GainManaAuto");
				StartCoroutine ("SpecialMove");
			} else {
				mana += 1;
				// E.g. mana 30 gives maxDmg * 1.25 and a bar 40 pixels wide out of 80.
				data.atkDmg = data.maxDmg * (1+mana / 120f);
			}
			manaBar.rectTransform.sizeDelta = new Vector2 (80 * (mana / 60), manaBar.rectTransform.sizeDelta.y);
		}
	}

	public void GainMana()
	{
		if (!isSpecial) {
			// E.g. 54 plus 6 stores exactly 60, but 56 plus 6 triggers the special.
			if (mana + 6 > 60) {
				data.atkDmg = data.maxDmg;
				mana = 60;
				isSpecial = true;
				// Cancelling prevents the timer from also starting SpecialMove while this one
				// runs.
				CancelInvoke ("GainManaAuto");
				StartCoroutine ("SpecialMove");
			} else {
				mana += 6;
				data.atkDmg = data.maxDmg * (1 + mana / 120f);
			}
			manaBar.rectTransform.sizeDelta = new Vector2 (80 * (mana / 60), manaBar.rectTransform.sizeDelta.y);
		}
	}
	/// <summary>
	/// Runs about 2.5 seconds; mana and the bar are emptied after the first half second.
	/// </summary>
	IEnumerator SpecialMove()
	{
		Stay ();
		normalaction = false;
		yield return new WaitForSeconds (0.5f);
		mana = 0;
		manaBar.rectTransform.sizeDelta = new Vector2 (80 * (mana / 60), manaBar.rectTransform.sizeDelta.y);

		anim.SetBool ("special", true);

		yield return new WaitForSeconds (2f);
		isSpecial = false;
		normalaction = true;

		// Restarting here resumes the meter that the trigger cancelled.
		InvokeRepeating ("GainManaAuto", 1, 1);

		anim.SetBool ("special", false);
	}

	// Use this for initialization
	void Start () {
		data = GetComponent<EnemyData>();
		// The animator sits on the sprite object that the enemy data points to.
		anim = data.spriteRenderer.GetComponent<Animator>();
		healthBar = GameObject.Find ("BossLife").transform.Find ("LifeSlider").GetComponent<Slider>();
		healthText = GameObject.Find ("BossLife").transform.Find ("LifeText").GetComponent<Text>();
		healthBar.maxValue = data.maxHealth;
		healthBar.value = healthBar.maxValue;

		// find my character detect if it exists
		if (GameObject.Find ("Character")) {
			character = GameObject.Find ("Character");
		}
	}

	// Update is called once per frame
	void Update () {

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
		healthText.text = Mathf.Ceil (data.currentHealth).ToString () + "/" + data.maxHealth.ToString ();

		// While the character is dead the boss stands still; normalaction is not touched.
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

		if (mag < data.eyeSight) {
			// Unlike the Boss3 chase there is no delay: Attack sets atk, so this branch does not
			// repeat on the next frame.
			if (mag < data.atkRange && !anim.GetBool ("atk")) {
				// stop moving and attack
				GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
				anim.SetBool ("run", false);
				Facing (heading);
				Attack ();

			} else if (mag > data.atkRange && anim.GetBool ("interruptable")) {
				// Leaving range also clears the dagger chain flag that the attack controller sets.
				anim.SetBool ("atk", false);
				anim.SetBool ("atkdagger", false);
				Move (heading);
			}
		} else {
			Stay ();
		}
	}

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
	/// Same axis-dominance choice as Boss4AtkController, except that an exact diagonal resolves
	/// like a mostly-X heading instead of leaving Dir unchanged.
	/// </summary>
	void Facing(Vector3 heading)
	{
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

	void Move(Vector3 dir)
	{
		Vector3 origin = new Vector3 (transform.position.x, transform.position.y+0.5f, transform.position.z);
		// If something lies within one unit along the current velocity, nothing changes this
		// frame.
		if (!Physics.Raycast (origin, GetComponent<Rigidbody>().velocity, 1f))
		{
			anim.SetBool ("atk", false);
			GetComponent<Rigidbody> ().velocity = dir * data.currentSpd;
			anim.SetBool ("run", true);
			Facing (dir);
		}			
	}
}
