/*
 * Leaves after-images behind a moving body by reusing a pool of five clones of ghostingSprite.
 * ActiveGhost starts a repeating Ghosting call unless one is already running. Each call activates
 * the first inactive clone, copying the target's sprite, combined scale and rotation, and placing
 * it 0.2 seconds back along the body's velocity. DisableGhost stops the repeats, and a clone is
 * reused only while it is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostEffect : MonoBehaviour {
	public bool followbody;
	public SpriteRenderer targetSprite;
	public Rigidbody targetBody;
	public SpriteRenderer ghostingSprite;
	public float ghostingFrequency;
	private List<GameObject> ghostingList;
	// Use this for initialization
	void Start () {
		// Cleared before cloning, so the five copies start out invisible.
		ghostingSprite.color = Color.clear;
		ghostingList = new List<GameObject>(5);
		for (int i=0; i<5; i++){
			GameObject temp = Instantiate(ghostingSprite.gameObject);
			ghostingList.Add (temp);
		}
	}

	public void ActiveGhost(){
		if (IsInvoking ("Ghosting") == false) {
			InvokeRepeating ("Ghosting", 0.1f, ghostingFrequency);
		}
	}

	public void DisableGhost (){
		ghostingSprite.color = Color.clear;
		CancelInvoke ("Ghosting");
		StopAllCoroutines();
	}

	void Ghosting(){
		foreach (GameObject ghost in ghostingList){
			if (ghost.activeSelf == false){
				ghost.GetComponent<SpriteRenderer>().sprite = targetSprite.sprite;
				ghost.transform.localScale = new Vector3(targetSprite.transform.localScale.x*targetBody.transform.localScale.x,targetSprite.transform.localScale.y*targetBody.transform.localScale.y,targetBody.transform.localScale.z);
				ghost.GetComponent<SpriteRenderer>().color = new Color(0.0f,0.78431374f,1.0f,0.47058824f);
				Vector3 posghost = targetBody.transform.position - (targetBody.velocity*0.2f);
				ghost.transform.position = posghost;

				
				if (!followbody){
					// Without followbody, the ghost takes the sprite's local y instead of the
					// body's world y.
					ghost.transform.position = new Vector3(posghost.x, targetSprite.transform.localPosition.y, posghost.z);
				}
				
				ghost.transform.rotation = targetSprite.transform.localRotation;
					
				ghost.SetActive (true);
				break;
			}
		}
	}

	
}
