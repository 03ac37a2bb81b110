/*
 * Switches the animator off while the sprite is off-screen and back on when it is visible, unless
 * the enemy is self-destructing.
 */
using UnityEngine;

public class SpriteCull : MonoBehaviour
{
	public Animator anim;
	public EnemyData enemy;

	// Use this for initialization
	void Start ()
	{
		anim.enabled = true;
	}

	void OnBecameVisible()
	{
		if (!enemy.IsSelfDestruction())
			anim.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		if(!enemy.IsSelfDestruction())
			anim.enabled = false;
	}
}
