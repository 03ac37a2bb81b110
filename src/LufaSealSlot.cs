/*
 * Shows and stores the single active seal; a seal object placed as this slot's second child stands
 * for CharacterData.activedSeal. Start rebuilds that child from a saved id of 1 to 5 by copying
 * the matching prefab. OnDrop replaces the child with a copy of the dragged DragTargetSeal.obj and
 * saves the new id. Ini removes the child and saves 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LufaSealSlot : MonoBehaviour, IDropHandler
{
	//Image Source
	public GameObject v;
	public GameObject j;
	public GameObject f;
	public GameObject w;
	public GameObject h;
	
	//Item
	private CharacterData data;
	public SkillPanelController skillPanel;
	
	// Use this for initialization
	void Start ()
	{
	if(GameObject.Find("DataHolder"))
		{
			GameObject source=null;
			data = GameObject.Find("DataHolder").GetComponent<CharacterData>();

			if(data.activedSeal>0 && data.activedSeal<=5)
			{
				switch(data.activedSeal)
				{
				case 1:
					source=Instantiate(v);
					break;
					
				case 2:
					source=Instantiate(j);
					break;
					
				case 3:
					source=Instantiate(f);
					break;
					
				case 4:
					source=Instantiate(w);
					break;
					
				case 5:
					source=Instantiate(h);
					break;
				}
				source.SetActive(true);
				source.transform.SetParent(this.transform);
				source.transform.localPosition=new Vector3(0,0,0);
				source.transform.localScale=new Vector3(1,1,1);
			}
		}
	}
	
	public void OnDrop(PointerEventData eventData)
	{
		if(DragTargetSeal.obj)
		{
			//change type
			string pname=DragTargetSeal.obj.name;
			//change image
			if(this.transform.childCount==2)
			{
				Destroy(this.transform.GetChild(1).gameObject);
			}
			
			GameObject newitem = Instantiate(DragTargetSeal.obj);

			newitem.transform.SetParent(this.transform);
			newitem.transform.localPosition=new Vector3(0,0,0);
			newitem.transform.localScale=new Vector3(1,1,1);

			
			if(data!=null)
			{
				// Any name other than SealV, SealJ, SealF, SealW or SealH saves 0, although the
				// copy stays on screen.
				int pid=0;
				if(pname=="SealV") 
				{
					pid=1;
				}
				else if(pname=="SealJ") 
				{
					pid=2;
				}
				else if(pname=="SealF") 
				{
					pid=3;
				}
				else if(pname=="SealW") 
				{
					pid=4;
				}
				else if(pname=="SealH") 
				{
					pid=5;
				}
				
				data.activedSeal=pid;
				data.SaveCharacterInfo();
			}
		}

	}
	
	public void Ini()
	{
		if(this.transform.childCount==2)
		{
			Destroy(this.transform.GetChild(1).gameObject);
			if(data!=null)
			{
				data.activedSeal=0;
				data.SaveCharacterInfo();
			}
		}
	}
}
