/*
 * Links ad playback to a creed level: ShowingAds asks the ad SDK to play an ad unless the level
 * label reads MAX, and a completed ad raises the level.
 */
using UnityEngine;
using UnityEngine.UI;
using Together;

public class ShowAds : MonoBehaviour {
	public ExpController creed6;
	public Text debugtext;

	// Use this for initialization
	void Start () {
		TGSDK.AdShowSuccessCallback = (msg) => {
			debugtext.text="success"+msg;
			Debug.Log("success"+msg);
		};

		TGSDK.AdShowFailedCallback = (msg) => {
			debugtext.text="fail"+msg;
			Debug.Log("fail"+msg);
		};

		TGSDK.AdCompleteCallback = (msg) => {
			debugtext.text="complete"+msg;
			Debug.Log("complete"+msg);
			// Only a completed view raises the level; success and failure only log.
			creed6.IncreseCreed6Level();
		};
	}

	public void ShowingAds() {
		if(creed6.expNum.text!="MAX") {
			debugtext.text="proceed";
			if (TGSDK.CouldShowAd("YOUR_AD_SCENE_ID")) {
				TGSDK.ShowAd("YOUR_AD_SCENE_ID");
			}
		}else {
			debugtext.text="MAX";
		}
	}
}
