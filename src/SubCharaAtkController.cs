/*
 * Deals a sub character's attack damage to SubCharacterController's current target.
 */
using UnityEngine;

public class SubCharaAtkController : MonoBehaviour {

	bool doDamage1=false;
	bool doDamage2=false;
	bool inRange=false;
	Animator anim;
	public SubCharacterController sbc;
	public ParticleSystem atkEffect;
	public AudioClip atkSound;
	
	/// <summary>
	/// Step1 and Step2 do nothing.
	/// </summary>
	void Step1(){

	}
	void Step2(){

	}
	
	/// <summary>
	/// Hits for base damage and turns the effect's parent toward the target; the sound plays only
	/// when SoundManager reports more than two idle sources.
	/// </summary>
	void CreateBolt(){
		if (sbc.targetObj!=null){
			sbc.targetObj.GetComponent<EnemyData>().gotDamage(sbc.chara.GetDamage(0));
			Vector3 neweffectDir = sbc.targetObj.transform.position-transform.position;
			atkEffect.gameObject.transform.parent.rotation = Quaternion.LookRotation(neweffectDir);
			atkEffect.Play();
			if (SoundManager.instance.IdleCount()>2)
				SoundManager.instance.PlaySingleSFX(atkSound);
		}
	}
	// Use this for initialization
	void Start () {
	
		anim = GetComponent<Animator>();

	}
	
	/// <summary>
	/// Deals double damage once per AtkStart and places the effect at the target's x and z, at
	/// height 0.5.
	/// </summary>
	void Damaging1 () {
		if (doDamage1 && sbc.targetObj!=null) {
			sbc.targetObj.GetComponent<EnemyData>().gotDamage(sbc.chara.GetDamage(0)*2);

			doDamage1 = false;
			atkEffect.gameObject.transform.position = new Vector3(sbc.targetObj.transform.position.x,0.5f,sbc.targetObj.transform.position.z);
			atkEffect.Play();
			if (SoundManager.instance.IdleCount()>2)
				SoundManager.instance.PlaySingleSFX(atkSound);

		}
	}
	/// <summary>
	/// Hits once per AtkStart for base damage, with no effect or sound.
	/// </summary>
	void Damaging2 () {
		if (doDamage2 && sbc.targetObj!=null) {
			sbc.targetObj.GetComponent<EnemyData>().gotDamage(sbc.chara.GetDamage(0));

			doDamage2 = false;
			
		}
	}
	/// <summary>
	/// Disarms both hits so events late in the animation deal nothing.
	/// </summary>
	void AtkEnd(){
		anim.SetBool("interruptable", true);
		doDamage1 = false;
		doDamage2 = false;
		atkEffect.Stop();
	}
	void AtkStart(){
		doDamage1 = true;
		doDamage2 = true;
	}
	
	/// <summary>
	/// Without a target it marks the animator interruptable, so the controller may move again.
	/// </summary>
	void Update () {
		if (sbc.targetObj==null) {
			anim.SetBool("interruptable", true);
		}
		
	}
}
