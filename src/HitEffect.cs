/*
 * Flashes a sprite on hit by swapping in spriteflash for 0.1 s, then restoring the material cached
 * in Awake.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour
{
	public Material spriteflash;
	public SpriteRenderer originsprite;
	private Material spritenormal;

	void Awake()
	{
		spritenormal = originsprite.material;
	}

	public void Hit()
	{
		originsprite.material = spriteflash;
		Invoke ("ResumeMaterial", 0.1f);
	}

	void ResumeMaterial()
	{
		originsprite.material = spritenormal;
	}
}
