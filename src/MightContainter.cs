using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills one power gauge and its level label for whichever hero's panel is active.
/// </summary>
public class MightContainter : MonoBehaviour {
	private CharacterData charaData;
	public GameObject lufaSum;
	public GameObject herlSum;
	public int index;
	private int thisexp;
	private int thislevel;


	public void ShowCharaMight () {
	
		if (GameObject.Find ("DataHolder")) {
			charaData = GameObject.Find ("DataHolder").GetComponent<CharacterData> ();
			if (lufaSum.activeSelf){
				// index selects which power slot to read from powerExp and powerLevel.
				thisexp = charaData.currentLufa.powerExp [index];
				thislevel = charaData.currentLufa.powerLevel [index];
			} else if (herlSum.activeSelf) {
				thisexp = charaData.currentHerl.powerExp [index];
				thislevel = charaData.currentHerl.powerLevel [index];
			}
			// The next level's cost, 100 + 25 per level, counts as a full bar. For example, 50 exp at
			// level 2 gives a fill of 50/150.
			float fill = thisexp / (100F + thislevel * 25F);
			GetComponent<Image> ().fillAmount = fill;
			// The level text is read from the second child, so the child order in the prefab
			// matters.
			gameObject.transform.GetChild (1).GetComponent<Text> ().text = thislevel.ToString ();
		}
	}

	void Start () {
		ShowCharaMight ();
	}
	void Update(){
	}
}
