/*
 * At Start it scales this trigger in x and y to charadata.eyesight, and it calls GotPeak on each
 * enemy that enters that range and OutOfRange on each one that leaves it.
 */
using UnityEngine;

public class EyesightController : MonoBehaviour
{
    public CharaController charadata;
    void Start()
    {
        transform.localScale = new Vector3(charadata.eyesight, charadata.eyesight, 1);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            col.GetComponent<EnemyData>().GotPeak();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            col.GetComponent<EnemyData>().OutOfRange();
        }
    }
}
