/*
 * On each enable it plays a sound, opens its trigger for 0.25 s and deactivates itself at 0.5 s;
 * every enemy it touches in that window whose SoulHarvest returns true heals the Character.
 */
using UnityEngine;

public class DotSensor : MonoBehaviour
{
    public AudioClip activeSound;

    private void OnEnable()
    {
        SoundManager.instance.PlaySingleSFX(activeSound);
        GetComponent<Collider>().enabled = true;
        Invoke("CloseCollider", 0.25f);
        Invoke("CloseSelf", 0.5f);
    }

    private void CloseCollider()
    {
        GetComponent<Collider>().enabled = false;
    }

    private void CloseSelf()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            if (col.GetComponent<EnemyData>().SoulHarvest())
            {
                // The heal amount is 0.03 per harvested enemy, and the Character is looked up by
                // name on every such hit.
                GameObject.Find("Character").GetComponent<CharaController>().gotNormalHeal(0.03f);
            }
        }
    }
}
