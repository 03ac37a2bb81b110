/*
 * Reads raw touches against a GUITexture pad and four GUITexture buttons, turning a touch on the
 * pad into an eight-way direction code held in dir. Start converts each texture's transform, whose
 * position and scale are read as fractions of the screen, into pixel rectangles. The direction and
 * distance helpers measure from the pad rectangle's centre and width. Update clears dir every
 * frame and rebuilds it from the current touches, so dir is non-zero only while a finger is on the
 * pad; button touches are only logged.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour
{
	public GameObject Lpad;
	public GameObject BtnA;
	public GameObject BtnB;
	public GameObject BtnC;
	public GameObject System;

	/// <summary>
	/// Direction code for this frame, 0 when no touch is on the pad; getInputDirection gives the
	/// numbering.
	/// </summary>
	public int dir;
	
	private Rect touchZone;
	private Rect a;
	private Rect b;
	private Rect c;
	private Rect sys;
	
	private GUITexture leftPad;
	private GUITexture btnA;
	private GUITexture btnB;
	private GUITexture btnC;
	private GUITexture system;
	private bool touchEnabled;
	private Touch moveTouch;
	
	void Start()
	{
		dir=0;
		touchEnabled =true;
		
		leftPad = Lpad.GetComponent<GUITexture >();
		btnA = BtnA.GetComponent<GUITexture >();
		btnB = BtnB.GetComponent<GUITexture >();
		btnC = BtnC.GetComponent<GUITexture >();
		system = System.GetComponent<GUITexture >();
		
		touchZone = leftPad.pixelInset;
		a = btnA.pixelInset;
		b = btnB.pixelInset;
		c = btnC.pixelInset;
		sys = system.pixelInset;
		
		// Example: on a screen 1920 pixels wide with localScale.x 0.2 and position.x 0.5, width is
		// 384 and x is 960 - 192 = 768, so the rectangle is centred on the transform position.
		touchZone.width = Screen.width * Lpad.transform.localScale.x;
		touchZone.height = Screen.height * Lpad.transform.localScale.y;
		
		touchZone.x = Screen.width * Lpad.transform.position.x - touchZone.width/2;
		touchZone.y = Screen.height * Lpad.transform.position.y - touchZone.height/2;
		

		
		a.width = Screen.width * BtnA.transform.localScale.x;
		a.height = Screen.height * BtnA.transform.localScale.y;
		
		a.x = Screen.width * BtnA.transform.position.x - a.width/2;
		a.y = Screen.height * BtnA.transform.position.y - a.height/2;
		

		
		b.width = Screen.width * BtnB.transform.localScale.x;
		b.height = Screen.height * BtnB.transform.localScale.y;
		
		b.x = Screen.width * BtnB.transform.position.x - b.width/2;
		b.y = Screen.height * BtnB.transform.position.y - b.height/2;
		

		
		c.width = Screen.width * BtnC.transform.localScale.x;
		c.height = Screen.height * BtnC.transform.localScale.y;
		
		c.x = Screen.width * BtnC.transform.position.x - c.width/2;
		c.y = Screen.height * BtnC.transform.position.y - c.height/2;

		sys.width = Screen.width * System.transform.localScale.x;
		sys.height = Screen.height * System.transform.localScale.y;
		
		sys.x = Screen.width * System.transform.position.x - sys.width/2;
		sys.y = Screen.height * System.transform.position.y - sys.height/2;
	}
	
	void Awake()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		dir=0;
		
		//Update movement control
		if (touchEnabled)
		{	
			foreach(Touch touch in Input.touches)
			{
				// The pad test comes first, so a touch over both the pad and a button counts only
				// as movement. When several touches are on the pad, the last one in Input.touches
				// sets dir.
				if(leftPad.HitTest(touch.position))
				{
					dir = getInputDirection(touch.position.x, touch.position.y);
				}
				else if(btnA.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
				{
					Debug.Log("A");
				}
				else if(btnA.HitTest(touch.position) && touch.phase == TouchPhase.Stationary)
				{
					Debug.Log("A+");
				}
				else if(btnB.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
				{
					Debug.Log("B");
				}
				else if(btnC.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
				{
					Debug.Log("C");
				}
				else if(system.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
				{
					Debug.Log("S");
				}
			
			}
		}
	}
	
	/// <summary>
	/// Returns true when pos1 lies inside the circle centred on the pad rectangle, with a radius of
	/// half its width, comparing squared lengths. Example: width 200 gives radius 100, and a point
	/// 60 right and 80 above the centre gives 10000, not greater, so true.
	/// </summary>
	bool caculateDistance(Vector2 pos1,Vector2 pos2)
	{
		bool rtn=false;
		float offsetX=pos1.x-touchZone.center.x;
		float offsetY=pos1.y-touchZone.center.y;
		float rootDist = touchZone.width/2;
		if(((offsetX*offsetX+offsetY*offsetY)) > (rootDist*rootDist))
		{
			rtn = false;
		}
		else
		{
			rtn = true;
		}
		return rtn;
	}
	
	/// <summary>
	/// Returns 0 at the centre, 2 down, 4 right, 6 up, 8 left, and 1, 3, 5, 7 for the diagonals,
	/// counted anticlockwise from lower left.
	/// </summary>
	public int getInputDirection(float inputx, float inputy)
	{
	    int inputDi = 0;
	    float offsetX=inputx-touchZone.center.x;
		float offsetY=inputy-touchZone.center.y;
	    // When offsetY is 0 this gives infinity or NaN, but those inputs skip the four quadrant
	    // branches and go to the axis checks below. A touch exactly at the centre ends with 0.
	    float ratio = Mathf.Abs(offsetX) / Mathf.Abs(offsetY);
	    if(offsetX>0 && offsetY>0)
	    {
			// A ratio above 2.4 snaps to horizontal, below 0.6 to vertical, and anything between
			// goes to the diagonal. Example: offsets 30 and 20 give 1.5, so 5.
			if(ratio > 2.4)
			{
				inputDi = 4;
			}
			else if(ratio < 0.6)
			{
				inputDi= 6;
			}
			else
			{
				inputDi = 5;
			}
	    }
	    else if(offsetX>0 && offsetY<0)
	    {
			if(ratio > 2.4)
			{
				inputDi = 4;
			}
			else if(ratio  < 0.6)
			{
				inputDi = 2;
			}
			else
			{
				inputDi = 3;
			}        
	    }
	    else if(offsetX<0 && offsetY<0)
	    {
			if(ratio  > 2.4)
			{
				inputDi = 8;
			}
			else if(ratio  < 0.6)
			{
				inputDi = 2;
			}
			else
			{
				inputDi = 1;
			}
	    }
	    else if(offsetX<0 && offsetY>0)
	    {
			if(ratio > 2.4)
			{
				inputDi = 8;
			}
			else if(ratio < 0.6)
			{
				inputDi = 6;
			}
			else
			{
				inputDi = 7;
			}
	    }
	    else if(offsetX==0 && offsetY>0)
	    {
	        inputDi = 6;
	    }
	    else if(offsetX==0 && offsetY<0)
	    {
	        inputDi = 2;
	    }
	    else if(offsetX>0 && offsetY==0)
	    {
	        inputDi = 4;
	    }
	    else if(offsetX<0 && offsetY==0)
	    {
	        inputDi = 8;
	    }
	    else
	    {
	        inputDi = 0;
	    }
	    return inputDi;
	}	
}
