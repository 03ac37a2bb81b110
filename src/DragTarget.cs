using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragTarget : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	CharacterData charaData;
	public GameObject lufaSum, herlSum;
	/// <summary>
	/// A static field is shared by every DragTarget instance.
	/// </summary>
	public static GameObject obj;
	public Image expBar;
	public Text level;
	public GameObject might;
	public int index;


	int thisexp;
	int thislevel;


	public void ShowCharaMight()
	{
		if(GameObject.Find ("DataHolder"))
		{
			charaData = GameObject.Find ("DataHolder").GetComponent<CharacterData>();
			if(lufaSum.activeSelf)
			{
				// Neither panel active leaves the values from the previous call.
				thisexp = charaData.currentLufa.powerExp[index];
					thislevel = charaData.currentLufa.powerLevel[index];
				
			}
			else if(herlSum.activeSelf)
			{
				thisexp = charaData.currentHerl.powerExp[index];
				thislevel = charaData.currentHerl.powerLevel[index];
				
			}
			// Each level is 37 units wide and the next level's cost, 100 + 25 per level, fills one.
			// Example: level 2 with 75 exp gives 74+18.5 = 92.5.
			expBar.rectTransform.sizeDelta = new Vector2(thislevel*37+(thisexp*37f/(100f+thislevel*25f)), expBar.rectTransform.sizeDelta.y);
			level.text = (thislevel).ToString();
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		obj = gameObject;
	}

	public void OnDrag (PointerEventData eventData)
	{
	}

	// Cleared after the drop, since Unity calls OnDrop before OnEndDrag.
	public void OnEndDrag (PointerEventData eventData)
	{
		obj = null;
	}

	// Use this for initialization
	void Start ()
	{
		ShowCharaMight ();
	
	}
	

	// Update is called once per frame
	void Update ()
	{

	
	}
}
