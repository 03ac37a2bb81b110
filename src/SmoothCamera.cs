using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from the character and eases it there with SmoothDamp.
/// </summary>
public class SmoothCamera : MonoBehaviour
{
    public Transform charaTransform;
    Vector3 targetPosition;
    public float smoothTime = 0.3f;
    Vector3 velocity = Vector3.zero;
    public bool isFixed=true;

    void Start()
    {
        // Offset is -13.5 on x and z with height always 11, e.g. a character at (2, 0, 5) gives a
        // target of (-11.5, 11, -8.5).
        targetPosition = new Vector3(-13.5f + charaTransform.position.x, 11, -13.5f + charaTransform.position.z);
    }

    void RefreshPos()
    {
        if ((charaTransform.position - targetPosition).magnitude > 0.2f)
        {
            targetPosition = new Vector3(-13.5f + charaTransform.position.x, 11, -13.5f + charaTransform.position.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isFixed)
        {
            // targetPosition sits about 22 units from the hero, so the camera eases towards it on
            // every frame.
            if ((charaTransform.position - targetPosition).magnitude > 0.5f)
            {
                targetPosition = new Vector3(-13.5f + charaTransform.position.x, 11, -13.5f + charaTransform.position.z);
                transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
            }
        }

    }
}
