/*
 * Shows one buff's icon; instances are created and listed by `BuffManager`. On enable it shows the
 * child icon for its type, starts a removal timer when `uptime` is positive, and shows a stack
 * count when `count` is positive. `FixedUpdate` fills the timer image and refreshes the count
 * text. With neither a timer nor a count the icon stays until removed from outside.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffIcon : MonoBehaviour {

	public GameObject iconSum;
	public BuffManager manager;
	public Text countText;
	Image timerImage;
	public string buffName;
	public float uptime;
	public int type = -1; 
	public float amount = -1f;
	public int count = -1;
	float timer;

	public void AdjustCount (int num) {
		// Acts only when the count text is shown, that is when `count` started above 0; reaching 0
		// or below removes the buff.
		if (countText.gameObject.activeSelf) {
			count += num;
			if (count <= 0) {
				DestroySelf ();
			}
		}
	}

	public void ResetTimer() {
		if (timerImage.gameObject.activeSelf) {
			timer = 0f;
			// Reschedules only while a removal is pending, so a buff without a timer is not given
			// one.
			if (IsInvoking ("DestroySelf")) {
				CancelInvoke ("DestroySelf");
				Invoke ("DestroySelf", uptime);
			}
		}
	}

	public void ProlongTimer(float t) {
		if (timerImage.gameObject.activeSelf) {
			// Sets the remaining time to `t` plus what was left: uptime 10 with 4 elapsed,
			// prolonged by 5, becomes 11 counted from now.
			uptime = uptime - timer + t;
			timer = 0f;
			if (IsInvoking ("DestroySelf")) {
				CancelInvoke ("DestroySelf");
				Invoke ("DestroySelf", uptime);
			}
		}
	}

	void OnEnable() {
		iconSum.transform.GetChild (type).gameObject.SetActive (true);
		// `timerImage` is only set here, so the timer methods need the icon to have been enabled
		// first.
		timerImage = iconSum.transform.GetChild (type).transform.GetChild (0).transform.GetComponent<Image>(); 
		if (uptime > 0f) {
			Invoke ("DestroySelf", uptime);
			timerImage.gameObject.SetActive (true);
		}
		if (count > 0) {
			countText.gameObject.SetActive (true);
		}
	}

	void DestroySelf() {
		manager.buffList.Remove (gameObject);
		Destroy (gameObject);
	}

	void FixedUpdate() {
		if (uptime > 0f) {
			timer += Time.fixedDeltaTime;
			timerImage.fillAmount = timer / uptime;
		}

		if (count > 0) {
			countText.text = count.ToString ();
		}
	}
}
