/*
 * Makes this slider trail originSlider. It jumps up at once, but when above the origin, Update
 * schedules DecreseValue once, two seconds later. DecreseValue lerps down over a second and then
 * clears isSlid for the next drop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DmgSlider : MonoBehaviour
{

	public Slider originSlider;
	Slider thisSlider;
	bool isSlid;

	void OnEnable()
	{
		isSlid = false;
		thisSlider = GetComponent<Slider> ();
	}
	void OnDisable()
	{
		// Cancels a pending delayed drop so that it cannot fire after the slider is disabled.
		if(IsInvoking("DecreseValue"))
			CancelInvoke ("DecreseValue");
	}
	
	void DecreseValue()
	{
		StartCoroutine ("Decresing");
		
	}
	IEnumerator Decresing()
	{

		float startTime = Time.time;
		
		while(Time.time < startTime + 1f)
		{
			thisSlider.value = Mathf.Lerp ( thisSlider.value, originSlider.value, (Time.time - startTime)/1f);
			yield return null;
		}
		thisSlider.value = originSlider.value;
		isSlid = false;

	}

	// Update is called once per frame
	void Update ()
	{
		thisSlider.maxValue = originSlider.maxValue;
		if (thisSlider.value > originSlider.value) 
		{

			if (!isSlid)
			{
				isSlid = true;
				Invoke ("DecreseValue", 2f);

			}
			

		} 
		else if (thisSlider.value < originSlider.value)
		{
			
			thisSlider.value = originSlider.value;
			
		}

	}
}
