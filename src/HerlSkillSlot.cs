/*
 * Keeps one of three skill slots in step with the current Herl's stored power values, picking the
 * slot by its GameObject name Skill1, Skill2 or Skill3. Start finds CharacterData on the
 * DataHolder object and tints the empowered image from the saved value. OnDrop reads the static
 * DragTarget.obj, maps its name to a power id from 1 to 5, tints the image and the effect, plays
 * the effect and saves. Ini sets the slot back to white with power 0 and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HerlSkillSlot : MonoBehaviour, IDropHandler
{
	//Image Source
	public GameObject v;
	public GameObject j;
	public GameObject f;
	public GameObject w;
	public GameObject h;

	public GameObject slot;
	public Image empowered;	
	public GameObject eff;

	/// <summary>
	/// Stays null when no DataHolder object exists; drops and Ini then change only colours and
	/// nothing is stored or saved.
	/// </summary>
	private CharacterData data;
	
	// Use this for initialization
	void Start ()
	{
		if(GameObject.Find("DataHolder"))
		{
			int activedskill=0;
			data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
			
			if(this.gameObject.name=="Skill1")
			{
				activedskill=data.currentHerl.activePower1;
			}
			else if(this.gameObject.name=="Skill2")
			{
				activedskill=data.currentHerl.activePower2;
			}
			else if(this.gameObject.name=="Skill3")
			{
				activedskill=data.currentHerl.activePower3;
			}
			
			// Ids outside 1 to 5, and slots with any other name, leave the image colour as the
			// scene set it.
			if(activedskill!=0)
			{
				switch(activedskill)
				{
				case 1:
					empowered.color=new Color(1,0,0);
					break;
					
				case 2:
					empowered.color=new Color(1,1,0);
					break;
					
				case 3:
					empowered.color=new Color(0,1,0);
					break;
					
				case 4:
					empowered.color=new Color(0,0,1);
					break;
					
				case 5:
					empowered.color=new Color(1,0,1);
					break;
				}
			}
		}
	}
	
	public void OnDrop (PointerEventData eventData)
	{
		if(DragTarget.obj)
		{
			string pname=DragTarget.obj.name;
			// A name other than v, j, f, w or h keeps pid at 0, so the effect still plays and the
			// slot's stored power is written as 0.
			int pid=0;
			
			if(pname=="v") 
			{
				pid=1;
				empowered.color=new Color(1,0.1f,0.1f);
				eff.GetComponentInChildren<Image>().color=new Color(1,0.1f,0.1f);
			}
			if(pname=="j") 
			{
				pid=2;
				empowered.color=new Color(1,1,0);
				eff.GetComponentInChildren<Image>().color=new Color(1,1,0);
			}
			if(pname=="f") 
			{
				pid=3;
				empowered.color=new Color(0,1,0);
				eff.GetComponentInChildren<Image>().color=new Color(0,1,0);
			}
			if(pname=="w") 
			{
				pid=4;
				empowered.color=new Color(0,0.3f,1);
				eff.GetComponentInChildren<Image>().color=new Color(0,0.3f,1);
			}
			if(pname=="h") 
			{
				pid=5;
				empowered.color=new Color(1,0.1f,1);
				eff.GetComponentInChildren<Image>().color=new Color(1,0.1f,1);
			}
			
			eff.GetComponent<Animator>().Play("emp effect");
			
			if(data!=null)
			{
				if(this.gameObject.name=="Skill1")
				{
					data.currentHerl.SetPower1(pid);
				}
				else if(this.gameObject.name=="Skill2")
				{
					data.currentHerl.SetPower2(pid);
				}
				else if(this.gameObject.name=="Skill3")
				{
					data.currentHerl.SetPower3(pid);
				}
				
				data.SaveCharacterInfo();
			}
		}
	}
	
	public void Ini()
	{
		empowered.color=new Color(1,1,1);
		if(data!=null)
		{
			if(this.gameObject.name=="Skill1")
			{
				data.currentHerl.SetPower1(0);
			}
			else if(this.gameObject.name=="Skill2")
			{
				data.currentHerl.SetPower2(0);
			}
			else if(this.gameObject.name=="Skill3")
			{
				data.currentHerl.SetPower3(0);
			}
			
			data.SaveCharacterInfo();
		}
	}
}
