/*
 * Starts the tombstone's spawning when a player enters this trigger and stops it when they leave.
 */
using UnityEngine;

public class SummonSensor : MonoBehaviour
{
	public TombstoneController tombstone;

	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			tombstone.StopSpawn();
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			tombstone.StartSpawn();
		}
	}
}
