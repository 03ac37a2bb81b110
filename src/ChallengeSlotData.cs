/*
 * Holds the record a list slot shows; the slot builder fills it.
 */
using UnityEngine;

public class ChallengeSlotData : MonoBehaviour {

	public ChallengeRecord record;

}
