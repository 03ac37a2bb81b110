/*
 * Drives a companion that follows the player character, picks up an enemy it can see inside its
 * trigger, walks to it and plays the attack animation in range. Update chooses between following
 * and fighting each frame: losing the target or drifting over 3 units from the character switches
 * it back to following. OnEnable copies whichever sprite the character shows and sets the attack
 * range for it, and an optional lifetime shrinks a UI bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhantomController : MonoBehaviour {
	public GameObject targetObj;
	public CharaController chara;
	public GameObject lufaSprite;
	public GameObject herlSprite;
	
	private Animator activeAnim;
	private float atkRange;
	public bool isFollowing;
	public Image timeFill;
	private float timer;
	public bool isSealEffect;
	public float lifetime=1.0f;
	
	/// <summary>
	/// Takes a target only when it has none, is not following, and a linecast from the enemy to the
	/// phantom hits no collider.
	/// </summary>
	void OnTriggerStay(Collider col){
		if (col.gameObject.tag=="Enemy" && targetObj==null){
			if (!Physics.Linecast(col.transform.position,transform.position)){
				if (!isFollowing){
					targetObj = col.gameObject;
				}
			}
		}
	}

	void OnTriggerExit(Collider col){	//대상에게만 
		if (col.gameObject==targetObj) {
			targetObj = null;
		}
	}
	
	/// <summary>
	/// Clears the timer, target and following flag so the next OnEnable starts with a full bar and
	/// no target.
	/// </summary>
	void OnDisable(){
		timer=0;
		targetObj = null;
		isFollowing = false;
	}
	
	/// <summary>
	/// Lufa's sprite gives an attack range of 0.8 and Herl's 2.0. A seal-spawned phantom gets
	/// lifetime 0, which stops Update's countdown, and its bar is hidden.
	/// </summary>
	void OnEnable () {
		if(chara.lufaSprite.activeSelf){
			lufaSprite.SetActive(true);
			herlSprite.SetActive(false);
			activeAnim = lufaSprite.GetComponent<Animator>();
			atkRange=0.8f;
		}
		else if(chara.herlSprite.activeSelf){
			lufaSprite.SetActive (false);
			herlSprite.SetActive (true);
			activeAnim = herlSprite.GetComponent<Animator>();
			atkRange=2.0f;
		}
		if (isSealEffect) {
			lifetime = 0;
			timeFill.transform.parent.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (lifetime>0) {
			timer+=Time.deltaTime;
			// Width falls from 50 toward 0 over lifetime seconds; with lifetime 1 and timer 0.25
			// it is 50 × 0.75 = 37.5.
			timeFill.rectTransform.sizeDelta = new Vector2(50*(1-(timer/lifetime)), timeFill.rectTransform.sizeDelta.y);
		}
		
		Vector3 goal = new Vector3(chara.gameObject.transform.position.x, chara.gameObject.transform.position.y, chara.gameObject.transform.position.z);
		float distance = (goal - transform.position).magnitude;
		Vector3 heading = (goal - transform.position).normalized;
		
		// Following starts beyond 0.5 units but stops only once within 1.0, so between 0.5 and 1.0
		// with no target it sets the flag and then stops in the same frame.
		if (targetObj==null && distance > 0.5){
			activeAnim.SetBool("atk", false);
			isFollowing = true;
		}
		if (isFollowing==true) {
			if(distance>1.0f){
				Move(heading);
			}
			else{
				isFollowing=false;
				Stay ();
			}
		}
		else if (targetObj != null){

			// Leash: over 3 units from the character, the target is dropped and the phantom heads
			// back.
			if (distance > 3.0f) {
				activeAnim.SetBool("interruptable", true);
				activeAnim.SetBool("atk", false);
				targetObj = null;
				isFollowing=true;

			} 

			if(targetObj!=null && targetObj.GetComponent<EnemyData>().currentHealth>0){
			
			float mag = (targetObj.transform.position-transform.position).magnitude;
			Vector3 moveheading = (targetObj.transform.position-transform.position).normalized;
			// In range it faces and attacks; otherwise it moves only once the animator reports
			// interruptable, so an attack already under way is not cut short.
			if(mag<atkRange){
				FacingCharacter(moveheading);
				Attack();
			}
			else if (activeAnim.GetBool("interruptable")==true){
				Move(moveheading);
			}
			}
			else{
				activeAnim.SetBool("atk", false);
				isFollowing=true;
				targetObj=null;
			}
		}
	}

	void Attack(){
		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
		activeAnim.SetBool("interruptable", false);
		activeAnim.SetBool("run", false);
		activeAnim.SetBool("atk", true);			//공격 
	}
	void Stay(){
		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
		activeAnim.SetBool("run", false);
		activeAnim.SetBool("atk", false);
	}
	
	/// <summary>
	/// Maps a heading to a direction index 1 to 8 from |x/z|: above 2.4 gives 5 or 1, below 0.6
	/// gives 7 or 3, anything between gives a diagonal. For (0.8, 0, 0.6) the ratio is 1.33, so 6;
	/// a zero heading writes 0.
	/// </summary>
	void FacingCharacter(Vector3 heading){
		int dir=0;
		float ratio= Mathf.Abs(heading.x/heading.z);
		if (heading.x>0 && heading.z>0){
			if (ratio>2.4){
				dir=5;
			}
			else if (ratio<0.6){
				dir=7;
			}
			else{
				dir=6;
			}
		}
		else if (heading.x>0 && heading.z<0){
			if (ratio>2.4){
				dir=5;
			}
			
			else if(ratio<0.6){
				dir=3;
			}
			else{
				dir=4;
			}
		}
		else if (heading.x<0 && heading.z<0){
			if (ratio>2.4){
				dir=1;
			}
			
			else if(ratio<0.6){
				dir=3;
			}
			else{
				dir=2;
			}
		}
		else if (heading.x<0 && heading.z>0){
			if (ratio>2.4){
				dir=1;
			}
			
			else if(ratio<0.6){
				dir=7;
			}
			else{
				dir=8;
			}
		}
		else if (heading.x==0 && heading.z>0){
			dir=7;
		}
		else if (heading.x==0 && heading.z<0){
			dir=3;
		}
		else if (heading.x>0 && heading.z==0){
			dir=5;
		}
		else if (heading.x<0 && heading.z==0){
			dir=1;
		}
		activeAnim.SetFloat ("Dir", (float) dir);
	}
	
	/// <summary>
	/// Speed is 1.5 times the character's currentSpd.
	/// </summary>
	void Move(Vector3 dir){
		activeAnim.SetBool("atk", false);
		activeAnim.SetBool("run", true);
		GetComponent<Rigidbody>().velocity=dir*1.5f*chara.currentSpd;
		FacingCharacter (dir);
	}
}
