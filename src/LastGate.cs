/*
 * Shows the confirm buttons while a player-tagged collider is inside this trigger and hides them
 * on exit.
 */
using UnityEngine;

public class LastGate : MonoBehaviour
{
	public GameObject confirmbtns;

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Player")) {
			confirmbtns.SetActive (true);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			confirmbtns.SetActive(false);
		}
	}
}
