using UnityEngine;

public class CharaControllerO : MonoBehaviour {

	public LeftPad joyStick;
	private Animator anim;


	// Use this for initialization
	void Start () {

		anim = this.GetComponent<Animator>();

	}
		
	// Update is called once per frame
	void Update () {

		if(LeftPad.dir > 0){
			move(LeftPad.dir);
		}else{
			anim.SetBool("run",false);
		}

	}

	/// <summary>
	/// LeftPad.dir 1 to 8 maps to animator layers 0 to 7; only the current direction's layer gets
	/// weight 1.
	/// </summary>
	void move(int dir){
		dir -=1;
		for(int i=0;i<=7;i++){
			anim.SetLayerWeight (i, 0);
		}
		anim.SetLayerWeight (dir, 1);
		anim.SetBool ("run", true);
	}


}
