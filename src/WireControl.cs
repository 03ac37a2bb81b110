/*
 * Lets the player drag a handle along a wire to charge the character's energy. A press claims the
 * pointer, and dragging moves the handle horizontally between startPos and endPos. Releasing
 * starts a 0.2 s return to startPos. A release at endPos plays the effect and sound and grants
 * energy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class WireControl : MonoBehaviour ,IDragHandler, IPointerDownHandler,IPointerUpHandler{

	public Image wire;
	public ParticleSystem enegryEffect;
	CharaController chara;
	public AudioClip chargeSound;


	/// <summary>
	/// -1 means no pointer holds the handle; only the pointer that pressed first can drag or
	/// release it.
	/// </summary>
	int pointerID = -1;
	Vector3 startPos, endPos;
	bool powercharge = false;
	bool draging = false;
	RectTransform thisRect;

	float offset;

	public void OnDrag(PointerEventData eventData){

		if (draging && eventData.pointerId == pointerID) {
			// Pointer x is measured from the right screen edge, divided by the x scale of the
			// object named UI, shifted by offset and then clamped to the wire.
			float posx = (eventData.position.x - Screen.width) / GameObject.Find ("UI").GetComponent<RectTransform> ().localScale.x + offset;
			if (posx < startPos.x) {
				posx = startPos.x;

			} else if (posx > endPos.x) {
				posx = endPos.x;
			}
			thisRect.anchoredPosition = new Vector2 (posx, thisRect.anchoredPosition.y);

		}

	}

	public void OnPointerDown(PointerEventData eventData){

		if (!draging) {
			draging = true;
			pointerID = eventData.pointerId;
		}

	}

	public void OnPointerUp(PointerEventData eventData){

		if (eventData.pointerId == pointerID) {
			draging = false;
			StartCoroutine("ReleaseHandle");

			pointerID = -1;
			Vector2 temp = thisRect.anchoredPosition;

			// Exact equality holds when OnDrag clamped the handle to endPos. Without powercharge,
			// energy rounds up to the next multiple of 50 (for example, 120 gains 30). If it is
			// already a multiple, it gains 50 only when the result stays within maxEnergy. With
			// powercharge, energy fills up to maxEnergy.
			if (temp.x.CompareTo(endPos.x) == 0) {
				enegryEffect.Play ();
				SoundManager.instance.PlaySingleUISFX (chargeSound);
				if (!powercharge) {
					if (chara.currentEnergy % 50 != 0)
						chara.GainEnergy (50 - (chara.currentEnergy % 50));
					else if (chara.currentEnergy % 50 == 0 && (chara.currentEnergy + 50) <= chara.maxEnergy) {
						chara.GainEnergy (50);
					}
				} else if (powercharge) {
					chara.GainEnergy (chara.maxEnergy - chara.currentEnergy);
				}
			}

		}
	}

	IEnumerator ReleaseHandle(){
		Vector3 tempPos = thisRect.anchoredPosition;
		float startTime = Time.time;
		while (Time.time < startTime + 0.2f) {
			thisRect.anchoredPosition = Vector3.Lerp (tempPos, startPos, (Time.time - startTime) / 0.2f);
			yield return null;
		}
		thisRect.anchoredPosition = startPos;
	}

	// Use this for initialization
	void Start () {

		thisRect = GetComponent<RectTransform> ();
		startPos = thisRect.anchoredPosition;
		// For a wire 155 units wide, the end lies 124 units right of the start and offset is 78.
		endPos = new Vector3 (startPos.x + 124f * wire.GetComponent<RectTransform> ().rect.width/155f, startPos.y, startPos.z);
		chara = GameObject.Find ("Character").GetComponent<CharaController> ();

		offset = 78f *wire.GetComponent<RectTransform> ().rect.width/155f;


		if (chara.GetComponent<LufaSkillManager> ().aoeSkill1BunusLevel > 0) {
			powercharge = true;
		}

	}
}
