/*
 * Puts boss6Atk in phantom mode and feeds it an attack direction. While enabled, Update schedules
 * Attack atkFrame seconds after each attack ends. Every 10 s GainBuff shortens that gap by 0.5 s,
 * down to a floor of 0.5 s: 2.5, 2.0, 1.5, 1.0, then 0.5 after 40 s. Disabling cancels both timers
 * and zeroes phantomDir.
 */
using UnityEngine;

public class PhantomBishopController : MonoBehaviour
{
	public Boss6AtkController boss6Atk;
	private EnemyData data;
	private Animator anim;
	public float flyspd;
	public float atkFrame = 2.5f;

	// for spreading special attack
	private float atkrangeX = 1f;
	private float atkrangeZ = 1f;

	// since atk controller may be disabled without onDisable being called 
	public void ResetAtk()
	{
		atkFrame = 2.5f;
		data.currentHealth = data.maxHealth;
		anim.SetBool ("interruptable", true);
		anim.SetBool ("atk", false);
	}

	void OnEnable ()
	{
		boss6Atk.isPhantom = true;
		boss6Atk.phantomAtkSpd = flyspd;
		data = GetComponent<EnemyData> ();
		anim = data.spriteRenderer.GetComponent<Animator> ();
		ResetAtk ();
		atkrangeX = 1f;
		atkrangeZ = 1f;
		// The signs aim the spread back toward the origin. For a phantom at x = 3, z = 2, both
		// ranges become −1, so Attack picks directions with x and z between −1 and 0.
		if (transform.position.z > 0f) {
			atkrangeZ = -1f;
		}
		if (transform.position.x > 0f) {
			atkrangeX = -1f;
		}
		InvokeRepeating ("GainBuff", 10f, 10f);
		data.currentHealth = data.maxHealth;	// initialize
		data.SetHealthBar();
	}
	
	void Update ()
	{
		if (!anim.GetBool("atk") && !IsInvoking("Attack")) {
			Invoke ("Attack", atkFrame);
		}
	}

	void OnDisable()
	{
		if (IsInvoking ("Attack")) {
			CancelInvoke ("Attack");
		}
		CancelInvoke ("GainBuff");
		boss6Atk.phantomDir = Vector3.zero;
	}

	// attack!
	void Attack()
	{
		Vector3 atkSpread = new Vector3 (Random.Range (0f, atkrangeX), 0f, Random.Range (0f, atkrangeZ)).normalized;
		boss6Atk.phantomDir = atkSpread;
		anim.SetBool ("interruptable", false);
		anim.SetBool ("atk", true);
	}

	void GainBuff()
	{
		if(atkFrame > 0.5f)
			atkFrame -= 0.5f;
	}
}
