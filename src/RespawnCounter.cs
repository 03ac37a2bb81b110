/*
 * Shows a countdown from 30 and lowers it each second. One second after it reaches 0, about 31 s
 * in, the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespawnCounter : MonoBehaviour
{
	public Text counter;
	int count = 30;

	void Start ()
	{
		counter.text = count.ToString ();
		InvokeRepeating ("CountDown", 1f, 1f);
	}

	void DestroySelf()
	{
		Destroy (gameObject);
	}

	void CountDown()
	{
		count--;
		counter.text = count.ToString ();
		if (count == 0) {
			Invoke ("DestroySelf", 1f);
		}
	}
}
