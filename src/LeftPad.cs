/*
 * Turns a UI pointer press and drag on the left pad into an eight-way direction and a unit aim
 * vector, both held in static fields. Only the first pointer to press is followed, tracked by
 * pointID, so other fingers cannot steer it. While enabled, RefreshDir sends the current direction
 * to the CharaController on the Character object every 0.1 seconds. Disabling stops that and sends
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LeftPad : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public static int dir;
	public static Vector2 atkDirRatio;
	public GameObject lufabtnSum;
	public GameObject herlbtnSum;
	public GameObject wire;
	
	public RectTransform uicanvas;
	public Image lPad;
	
	private bool moved=false;
	private Rect touchZone;
	private CharaController chara;
	
	private float offset;
	
	/// <summary>
	/// -1 means no pointer owns the pad; pointer up from the owner releases it and sets dir to 0.
	/// </summary>
	private int pointID=-1;
	
	public void OnPointerUp (PointerEventData eventData)
	{
		if(eventData.pointerId==pointID)
		{
			moved=false;
			dir=0;
			
			pointID=-1;
		}	
	}
	
	public void OnDrag (PointerEventData eventData)
	{
		if(eventData.pointerId==pointID)
		{
			dir = getInputDirection(eventData.position.x,eventData.position.y);
		}	
	}
	
	public void OnPointerDown (PointerEventData eventData)
	{
		if(!moved && pointID==-1)
		{
			moved=true;
			pointID=eventData.pointerId;
	
			dir = getInputDirection(eventData.position.x,eventData.position.y);	
		}
	}
	
	void OnEnable()
	{
		dir=0;
		moved=false;
		
		if(!IsInvoking("RefreshDir"))
		{
			InvokeRepeating("RefreshDir", 0.2f, 0.1f);
		}
	}
	
	void OnDisable()
	{
		if(IsInvoking("RefreshDir"))
		{
			CancelInvoke("RefreshDir");
		}
		
		moved=false;
		pointID=-1;
		dir=0;
		
		if(chara!=null)
		{
			chara.ReceiveDir(0);
		}
	}
	
	void Awake ()
	{

		chara = GameObject.Find("Character").GetComponent<CharaController>();
	} 
	
	// Use this for initialization
	void Start ()
	{
		offset=transform.GetComponent<RectTransform>().anchoredPosition.x;
	
		float phyScreenRatio = (float)Screen.width/(float)Screen.height;
		
		// Screens more than 1.4 times as wide as they are high, such as 1920 by 1080 at about
		// 1.78, grow the pad's sizeDelta by 1.3 and scale both button groups by the same factor.
		if(phyScreenRatio>1.4f)
		{
			RectTransform lpadRect=transform.GetComponent<RectTransform>();
			Vector3 scale=new Vector3(transform.localScale.x * 1.3f,transform.localScale.y * 1.3f,1);
			Vector2 sizeDelta=new Vector2(lpadRect.sizeDelta.x * 1.3f,lpadRect.sizeDelta.y * 1.3f);
			
			lpadRect.sizeDelta=sizeDelta;
			lufabtnSum.transform.localScale=scale;
			herlbtnSum.transform.localScale=scale;
		}
		
		// Read after the resize so that getInputDirection works from the enlarged width.
		touchZone=lPad.GetComponent<RectTransform>().rect;
	}
	
	void RefreshDir()
	{
		chara.ReceiveDir(dir);
	}
	
	int getInputDirection(float inputx, float inputy)
	{
    	int di = 0;
		
		// The reference point on both axes is half the pad width plus its anchored x, times the
		// canvas x scale. Example: width 200, offset 50 and scale 1 give 150, so a pointer at 250,
		// 150 gives offsets 100 and 0, which is direction 4.
		float offsetX=inputx-(touchZone.width/2+offset) * uicanvas.localScale.x;
		float offsetY=inputy-(touchZone.width/2+offset) * uicanvas.localScale.x;

		atkDirRatio = new Vector2(offsetX,offsetY).normalized;
		
		if(offsetX!=0 && offsetY!=0)
		{
			float ratio = Mathf.Abs(offsetX) / Mathf.Abs(offsetY);
		    if(offsetX>0 && offsetY>0)
		    {
				// 2.41 and 0.41 lie close to tan 67.5° and tan 22.5°, so each of the eight sectors
				// spans about 45 degrees.
				if(ratio.CompareTo(2.41f)>0)
				{
					di = 4;
				}
				else if(ratio.CompareTo(0.41f)<0)
				{
					di= 6;
				}
				else
				{
					di = 5;
				}
		    }
		    else if(offsetX>0 && offsetY<0)
		    {
				if(ratio.CompareTo(2.41f)>0)
				{
					di = 4;
				}
				else if(ratio.CompareTo(0.41f)<0)
				{
					di = 2;
				}
				else
				{
					di = 3;
				}        
		    }
		    else if(offsetX<0 && offsetY<0)
		    {
				if(ratio.CompareTo(2.41f)>0)
				{
					di = 8;
				}
				else if(ratio.CompareTo(0.41f)<0)
				{
					di = 2;
				}
				else
				{
					di = 1;
				}
		    }
		    else if(offsetX<0 && offsetY>0)
		    {
				if(ratio.CompareTo(2.41f)>0)
				{
					di = 8;
				}
				else if(ratio.CompareTo(0.41f)<0)
				{
					di = 6;
				}
				else
				{
					di = 7;
				}
		    }
		}
		else if(offsetX==0 && offsetY>0)
		{
			di = 6;
		}
		else if(offsetX==0 && offsetY<0)
		{
			di = 2;
		}
		else if(offsetX>0 && offsetY==0)
		{
			di = 4;
		}
		else if(offsetX<0 && offsetY==0)
		{
			di = 8;
		}

		return di;
	}
}
