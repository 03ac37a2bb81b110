/*
 * Does for the current Lufa's three active powers what the Herl slot does, choosing the slot by
 * the name Skill1, Skill2 or Skill3. Start tints the empowered image from the saved power. OnDrop
 * maps the name of the dragged DragTarget.obj (v, j, f, w or h) to ids 1 to 5, tints the image and
 * its effect, plays the effect animation and saves. Ini sets the slot back to white with power 0.
 * Each change also calls the skill panel's matching ShowLufaSkill method once currentLufa holds
 * the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class LufaSkillSlot : MonoBehaviour,IDropHandler
{
	//Image Source
	public GameObject v;
	public GameObject j;
	public GameObject f;
	public GameObject w;
	public GameObject h;
	
	public Image empowered;	
	public GameObject eff;
	public SkillPanelController skillPanel;
	
	/// <summary>
	/// Null without a DataHolder object; drops and Ini then only change colours and neither store a
	/// value nor refresh the panel.
	/// </summary>
	private CharacterData data;
	
	// Use this for initialization
	void Start ()
	{
		if(GameObject.Find("DataHolder"))
		{
			int lufaskill=0;
			data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
			
			if(this.gameObject.name=="Skill1")
			{
				lufaskill=data.currentLufa.activePower1;
			}
			else if(this.gameObject.name=="Skill2")
			{
				lufaskill=data.currentLufa.activePower2;
			}
			else if(this.gameObject.name=="Skill3")
			{
				lufaskill=data.currentLufa.activePower3;
			}
			
			// Zero means no power; ids above 5 also leave the colour unchanged.
			if(lufaskill!=0)
			{
				switch(lufaskill)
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
			// Stays 0 for a name it does not recognise; the effect still plays and the stored
			// power is cleared.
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
					// Stored before the panel refresh, so the panel is called after currentLufa
					// already holds the new id.
					data.currentLufa.SetPower1(pid);
					skillPanel.ShowLufaSkill1();
				}
				else if(this.gameObject.name=="Skill2")
				{
					data.currentLufa.SetPower2(pid);
					skillPanel.ShowLufaSkill2();
				}
				else if(this.gameObject.name=="Skill3")
				{
					data.currentLufa.SetPower3(pid);
					skillPanel.ShowLufaSkill3();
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
				data.currentLufa.SetPower1(0);
				skillPanel.ShowLufaSkill1();
			}
			else if(this.gameObject.name=="Skill2")
			{
				data.currentLufa.SetPower2(0);
				skillPanel.ShowLufaSkill2();
			}
			else if(this.gameObject.name=="Skill3")
			{
				data.currentLufa.SetPower3(0);
				skillPanel.ShowLufaSkill3();
			}
			
			data.SaveCharacterInfo();
		}
	}
}
