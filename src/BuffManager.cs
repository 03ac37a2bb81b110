/*
 * Keeps the list of live buff icons. `GainBuff` clones the `buffIcon` template into `buffList`;
 * lookups, refreshes and removals match by `buffName` and act only on the first match. The amount
 * getters multiply the amounts of every icon of one type. Icons also remove themselves from
 * `buffList` when their timer or count runs out. `GainBuff` does not check for duplicates, so
 * calling it for an existing name adds a second icon that later lookups never reach.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour {
	// Type 7 is the icon-only stack counter type, never multiplied into damage.
	public static class Buff { public static class BuffType { public const int Depict = 7; } }
	
	public GameObject buffIcon;
	public List<GameObject> buffList = new List<GameObject>();

	/* type 0 : Damage buff
	 * type 1 : 1skill buff
	 * type 2 : 2skill buff
	 */


	public void GainBuff(int type, string name, float time, float amount, int count = 0) {
		// The copy is parented beside the template. Its fields are set before `SetActive` so that
		// `OnEnable` sees the type, uptime and count.
		var icon = (GameObject)Instantiate (buffIcon, Vector3.zero, Quaternion.identity);
		icon.GetComponent<BuffIcon> ().type = type;
		icon.GetComponent<BuffIcon> ().buffName = name;
		icon.GetComponent<BuffIcon> ().uptime = time;
		icon.GetComponent<BuffIcon> ().amount = amount;
		icon.GetComponent<BuffIcon> ().count = count;
		icon.transform.SetParent (buffIcon.transform.parent);
		icon.transform.localScale = new Vector3 (1f, 1f, 1f);
		icon.SetActive (true);
		buffList.Add (icon);
	}

	public float GetAllDamageAmount() {
		// The amounts are multiplied, starting from 1. With no type-0 buffs the result is 1; buffs
		// of 1.2 and 1.5 give 1.8.
		float t = 1f;
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().type == 0) {
				t *= buff.GetComponent<BuffIcon> ().amount;
			}
		}
		return t;
	}

	public float GetSkill1Amount() {
		float t = 1f;
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().type == 1) {
				t *= buff.GetComponent<BuffIcon> ().amount;
			}
		}
		return t;
	}

	public float GetSkill2Amount() {
		float t = 1f;
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().type == 2) {
				t *= buff.GetComponent<BuffIcon> ().amount;
			}
		}
		return t;
	}

	/// <summary>
	/// Returns the count of the first buff with this name, or 0 if none exists, so a missing buff
	/// reads as no stacks.
	/// </summary>
	public int GetCount(string name) {
		int t = 0;
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().buffName == name) {
				t = buff.GetComponent<BuffIcon> ().count;
				break;
			}
		}
		return t;
	}

	public bool BuffExist(string name) {
		bool is_exist = false;
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon> ().buffName == name) {
				is_exist = true;
				break;
			}
		}
		return is_exist;
	}

	/// <summary>
	/// An amount of 0 keeps the stored amount, `count` is added to the stacks (a negative value
	/// removes them), and the timer restarts only when `refreshTimer` is true.
	/// </summary>
	public void RefreshBuff (string name, bool refreshTimer, float amount, int count = 0) {
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().buffName == name) {
				if (refreshTimer) {
					buff.GetComponent<BuffIcon> ().ResetTimer ();
				}
				if (amount != 0f) {
					buff.GetComponent<BuffIcon>().amount = amount;
				}
				buff.GetComponent<BuffIcon> ().AdjustCount (count);
				break;
			}
		}
	}

	/// <summary>
	/// Extends the first matching buff's timer by `prolong_time` through `ProlongTimer`.
	/// </summary>
	public void RefreshBuff (string name, float prolong_time) {
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().buffName == name) {
				buff.GetComponent<BuffIcon> ().ProlongTimer (prolong_time);
				break;
			}
		}
	}

	public void RemoveBuff (string name) {
		foreach (var buff in buffList) {
			if (buff.GetComponent<BuffIcon>().buffName == name) {
				// Removing during the `foreach` is followed at once by `break`, so the enumerator
				// is never advanced over the changed list.
				buffList.Remove (buff);
				Destroy (buff);
				break;
			}
		}
	}
}
