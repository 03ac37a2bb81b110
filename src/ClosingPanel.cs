using UnityEngine;
using UnityEngine.UI;

public class ClosingPanel : MonoBehaviour {
	public Button startBtn;
	public Button conBtn;
	public Button sysBtn;
	public GameObject thispanel;

	/// <summary>
	/// Closings this panel.
	/// </summary>
	public void closing(){
		// Hides the panel and restores the three menu buttons: clears their isHidden animator flag
		// and re-enables clicks.
		thispanel.SetActive (false);
		startBtn.animator.SetBool ("isHidden",false);
		conBtn.animator.SetBool ("isHidden",false);
		sysBtn.animator.SetBool ("isHidden",false);
		startBtn.interactable = true;
		conBtn.interactable = true;
		sysBtn.interactable = true;
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
