/*
 * Latches isStucked when it touches any collider not tagged Player, keeps that collider's position
 * in stuckObj, and releases the latch 0.5 s later.
 */
using UnityEngine;

public class CollidingSensor : MonoBehaviour
{
    public bool isStucked;
    public Vector3 stuckObj;
    public GameObject chara;

    private void OnEnable()
    {
        Physics.IgnoreCollision(GetComponent<Collider>(), chara.gameObject.GetComponent<Collider>());
    }

    private void OnCollisionStay(Collision col)
    {
        // While the latch is set, further contacts are ignored, so stuckObj keeps the first
        // contact's position until release.
        if (col.gameObject.tag != "Player" && !isStucked)
        {
            isStucked = true;
            Invoke("CollidedOnce", 0.5f);
            stuckObj = col.transform.position;
        }
    }

    private void CollidedOnce()
    {
        isStucked = false;
    }
}
