/*
 * Lets its GameObject be removed, either by destroying it or by deactivating it.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	public void DestroySelf()
	{
		Destroy(transform.gameObject);
	}

	private void CloseSelf()
	{
		gameObject.SetActive(false);
	}
}
