/*
 * Makes a UI element draggable. While dragged it follows the pointer and is published in the
 * static obj, which HerlSealSlot reads on drop. On release it snaps back to its starting local
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragTargetSeal : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public static GameObject obj;

    public Canvas myCanvas;

    GameObject seal;
    Vector3 startPos;

    void Start()
    {
        seal = this.gameObject;
    }
    public void OnBeginDrag (PointerEventData eventData)
    {
        obj = seal;
        startPos = obj.transform.localPosition;
        // Turning off raycast blocking lets the pointer reach a drop target underneath the dragged
        // element; OnEndDrag turns it back on.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag (PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag (PointerEventData eventData)
    {
        obj = null;
        transform.localPosition = startPos;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
