/*
 * Places a boss marker on a UI map. While the room's image is visible, the marker sits just above
 * the room; while it is hidden, the marker sits on an edge point in the room's direction.
 * SetPosition arms it, and Update hides it when the room is completed or no position is set. Once
 * hidden, Update stops, so only SetPosition brings it back.
 */
using UnityEngine;

public class BossMapMark : MonoBehaviour
{
    public GameObject mapSum;
    private GameObject bossRoom;
    private int posX = -1;
    private int posY = -1;

    public void SetPosition(int x, int y, GameObject room)
    {
        posX = x;
        posY = y;
        bossRoom = room;
        gameObject.SetActive(true);
    }
    void Update()
    {
        if (posX >= 0 && posY >= 0 && bossRoom != null)
        {
            gameObject.SetActive(true);
            // Example: a room at (300,0) plus a map offset of (100,0) gives (400,0). While
            // visible, the marker goes to (400,40); while hidden, it goes to (420,0).
            var direction = (bossRoom.transform.localPosition + mapSum.transform.localPosition).normalized;
            var pos = bossRoom.transform.localPosition + mapSum.transform.localPosition;
            pos = new Vector3(pos.x, pos.y + 40, 0);

            if (bossRoom.GetComponent<MapRoomInfo>().completed)
            {
                gameObject.SetActive(false);
                return;
            }

            if (bossRoom.GetComponent<UnityEngine.UI.Image>().color.a != 0)
            {
                transform.localPosition = pos;
            }
            else
            {
            float edgeX = 0f;
            float edgeY = 0f;
            edgeX = direction.x * 420f;
            edgeY = direction.y * 300f;
            transform.localPosition = new Vector3(edgeX, edgeY, 0);
            }
            return;
        }
        gameObject.SetActive(false);
    }
}
