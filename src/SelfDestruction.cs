/*
 * Destroys its own GameObject countdown seconds after Start runs.
 */
using UnityEngine;

public class SelfDestruction : MonoBehaviour
{
	[SerializeField]
	public float countdown;

	void Start()
	{
		Invoke("DestroySelf", countdown);
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}
}
