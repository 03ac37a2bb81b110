/*
 * Steers a sub character that follows the player character at an offset, fights enemies from its
 * trigger and copes with being stuck. It keeps a main target and one spare; when the main one
 * self-destructs, loses its collider, or can't be reached within 2 seconds, the spare takes its
 * place. Movement goes through the Rigidbody of collidersensor, whose isStucked and stuckObj
 * values drive ChangeDirection. When the character dies it plays the death state once and switches
 * off the sensor collider, and it turns that collider back on when the character lives again.
 */
using UnityEngine;

public class SubCharacterController : MonoBehaviour {

	public GameObject targetObj;
	public CharaController chara;
	public GameObject lufaSprite;
	public GameObject herlSprite;
	public CollidingSensor collidersensor;

	GameObject secondObject;
	private Animator activeAnim;
	private float atkRange;
	public bool isFollowing = false;
	private Rigidbody rigid;
	/// <summary>
	/// Latch that makes the death and revival steps each run once per change of chara.isDead.
	/// </summary>
	bool doDead=false;
	/// <summary>
	/// Seconds spent stuck or walking toward the target without reaching attack range; after 2 the
	/// spare target takes over.
	/// </summary>
	float movetoatk;
	Collider objCollider;


	/// <summary>
	/// Side sign for ChangeDirection, 1 or -1.
	/// </summary>
	int dirTrigger=1;

	void CharacterDie(){
		Stay ();
		activeAnim.SetBool("isdead", true);
		collidersensor.GetComponent<Collider>().enabled = false;
		if (IsInvoking("ChooseTarget")){
			CancelInvoke("ChooseTarget");
		}
	}
	
	/// <summary>
	/// The first enemy that a linecast shows in clear sight becomes the target, and a different one
	/// becomes the spare; colliders that arrive once both are filled are ignored.
	/// </summary>
	void OnTriggerStay(Collider col){
		if (col.CompareTag("Enemy")){
			if (targetObj==null){
				if (!Physics.Linecast(col.transform.position,transform.position)){
					targetObj = col.gameObject;
					objCollider = col;
				}
			}
			else if(secondObject==null){
				if (col.gameObject!=targetObj && !Physics.Linecast(col.transform.position,transform.position)){
					secondObject=col.gameObject;
				}
			}
		}
		

	}
	
	void OnTriggerExit(Collider col){	//대상에게만 
		if (col.gameObject==targetObj) {
			targetObj = null;
		}
		if (col.gameObject==secondObject) {
			secondObject = null;
		}

	}
	
	void OnDisable(){
		if (IsInvoking("ChooseTarget")){
			CancelInvoke("ChooseTarget");
		}
		targetObj = null;
		isFollowing = false;
		CancelInvoke ("IsRunning");
	}
	
	/// <summary>
	/// Only 1 and 2 set a sprite, animator and range (0.8 or 2.0); any other value leaves them
	/// unchanged.
	/// </summary>
	public void SetSubCharacter (int num) {
		switch(num){
		case 1:
			lufaSprite.SetActive(true);
			herlSprite.SetActive(false);
			activeAnim = lufaSprite.GetComponent<Animator>();
			atkRange=0.8f;
			break;
		case 2:
			lufaSprite.SetActive(false);
			herlSprite.SetActive(true);
			activeAnim = herlSprite.GetComponent<Animator>();
			atkRange=2.0f;
			break;
		}
	}
	
	/// <summary>
	/// Velocity is applied to the sensor's Rigidbody, not to this object. Scaling x and y by
	/// chara.eyesight resizes any collider on this object.
	/// </summary>
	void OnEnable(){
		rigid = collidersensor.GetComponent<Rigidbody>();
		transform.localScale = new Vector3 (chara.eyesight, chara.eyesight, 1);

		}
	
	private void Update () {
		if (chara.isDead!=true){
		
			if (doDead){
				doDead=false;
				collidersensor.GetComponent<Collider>().enabled=true;
				activeAnim.SetBool("isdead", false);				
			}
			
		// The goal sits 0.5 units to the +x and -z side of the character.
		Vector3 goal = new Vector3(chara.gameObject.transform.position.x+0.5f, chara.gameObject.transform.position.y, chara.gameObject.transform.position.z-0.5f);
		float distance = (goal - transform.position).magnitude;
		Vector3 heading = (goal - transform.position).normalized;
		

		
		if (targetObj==null && secondObject==null && distance > 0.5){
			activeAnim.SetBool("atk", false);
			isFollowing = true;
		}
		if (isFollowing) {
			// When over 5 units behind, the sensor jumps straight to the goal rather than walking
			// there.
			if (distance>5) {
				collidersensor.transform.position = goal;
			}

			if (collidersensor.isStucked) {
				ChangeDirection();
			}
			else if(distance>1.0f){
				Move(heading);
			}
			else{
				isFollowing=false;
			}
		}
		else if (targetObj != null && targetObj.GetComponent<EnemyData>().IsSelfDestruction()!=true) {
			// Steers around while stuck, unless an attack is under way; being stuck for more than
			// 2 seconds hands over to the spare, if there is one.
			if (collidersensor.isStucked && activeAnim.GetBool("atk")!=true) {
				ChangeDirection();
				movetoatk+=Time.deltaTime;

				if (movetoatk>2.0f){
					movetoatk=0;
					if(secondObject!=null){
						targetObj=secondObject;
						objCollider = secondObject.GetComponent<Collider>();
						secondObject=null;
					}
				}
			} 
			else if(targetObj.GetComponent<EnemyData>().IsSelfDestruction() || !objCollider.enabled){
				targetObj=null;
				if(secondObject!=null){
					targetObj=secondObject;
					objCollider = secondObject.GetComponent<Collider>();
					secondObject=null;
				}
			}
			else if (distance > 3.0f) {
				activeAnim.SetBool("interruptable", true);
				activeAnim.SetBool("atk", false);
				targetObj = null;
				secondObject = null;
				isFollowing=true;
				
			}
			else if(targetObj!=null && targetObj.GetComponent<EnemyData>().currentHealth>0){
			float mag = (targetObj.transform.position-transform.position).magnitude;
			Vector3 moveheading = (targetObj.transform.position-transform.position).normalized;
			
			if(mag<atkRange){ 
				FacingCharacter(moveheading);
				Attack();
				movetoatk=0;
			}
			else if (activeAnim.GetBool("interruptable")==true){
				Move(moveheading);
				movetoatk+=Time.deltaTime;

				
				if (movetoatk>2.0f){
					movetoatk=0;
					if(secondObject!=null){
						targetObj=secondObject;
						objCollider = secondObject.GetComponent<Collider>();
						secondObject=null;
					}
				}
			}
			}
			else if(targetObj==null && secondObject!=null){
				activeAnim.SetBool("atk", false);
				targetObj = secondObject;
				objCollider = secondObject.GetComponent<Collider>();
				secondObject=null;
			}
		}
		else if (targetObj != null && targetObj.GetComponent<EnemyData>().IsSelfDestruction()==true) {
			targetObj=null;
			if(secondObject!=null){
				targetObj=secondObject;
				objCollider = secondObject.GetComponent<Collider>();
				secondObject=null;
			}
		}
		else{
			Stay ();
		}
			

		}
		else if (!doDead){
			doDead=true;
			CharacterDie();
		}
	}
	
	/// <summary>
	/// Sidesteps at right angles to the line toward the character. The y sign of the cross product
	/// picks the side: for headDir (0,0,1) and an obstacle at +x, y is 1, so newDir is (-1,0,0),
	/// away from it. If something lies within 1 unit along the current velocity, it stops instead.
	/// </summary>
	void ChangeDirection(){
		Vector3 headDir = (chara.transform.position - transform.position).normalized;

		Vector3 dir = Vector3.Cross(headDir,collidersensor.stuckObj-transform.position).normalized;
		if (dir.y<0){
			dirTrigger = -1;
		}
		else{
			dirTrigger = 1;
		}
		
		Vector3 newDir;
		
		newDir = Vector3.Cross (headDir, Vector3.up)*dirTrigger;

		if (Physics.Raycast(transform.position, rigid.velocity, 1)){
			rigid.velocity=new Vector3(0,0,0);
			activeAnim.SetBool("atk", false);
		}
		else{
			activeAnim.SetBool("run", true);
			activeAnim.SetBool("atk", false);
			rigid.velocity = headDir*chara.currentSpd * 1.5f;
			rigid.velocity = newDir*chara.currentSpd;
			FacingCharacter (newDir);
			
		}
	}
	
	void Attack(){
		rigid.velocity = new Vector3(0,0,0);
		activeAnim.SetBool("interruptable", false);
		activeAnim.SetBool("run", false);
		activeAnim.SetBool("atk", true);			//공격 
		
	}
	void Stay(){
		rigid.velocity = new Vector3(0,0,0);
		activeAnim.SetBool("run", false);
		activeAnim.SetBool("atk", false);
	}
	
	/// <summary>
	/// Same 8-way mapping as the phantom's, but with thresholds 2.5 and 0.4 instead of 2.4 and 0.6,
	/// so fewer headings count as diagonal.
	/// </summary>
	void FacingCharacter(Vector3 heading){
		int dir=0;
		float c= Mathf.Abs(heading.x/heading.z);
		if (heading.x>0 && heading.z>0){
			if (c>2.5){
				dir=5;
			}
			else if (c<0.4){
				dir=7;
			}
			else{
				dir=6;
			}
		}
		else if (heading.x>0 && heading.z<0){
			if (c>2.5){
				dir=5;
			}
				
			else if(c<0.4){
				dir=3;
			}
			else{
				
				dir=4;
			}
		}
		else if (heading.x<0 && heading.z<0){
			if (c>2.5){
				dir=1;
			}
				
			else if(c<0.4){
				dir=3;
			}
			else{
				dir=2;
			}
		}
		else if (heading.x<0 && heading.z>0){
			if (c>2.5){
				dir=1;
			}
				
			else if(c<0.4){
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
	
	void Move(Vector3 dir){
		activeAnim.SetBool("atk", false);
		activeAnim.SetBool("run", true);
		// Fixed speed of 1.6, not scaled by currentSpd as the sidestep in ChangeDirection is.
		rigid.velocity = dir*1.6f;
		FacingCharacter (dir);
		
	}
}
