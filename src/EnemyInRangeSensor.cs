using UnityEngine;

/// <summary>
/// Counts enemies that enter during each half-second window and syncs the InRangeBuff stack count
/// to it.
/// </summary>
public class EnemyInRangeSensor : MonoBehaviour
{
    CharaController chara;
    Collider collide;
    public int inrangenumber;

    private void OnEnable()
    {
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        collide = GetComponent<Collider>();
        // The collider toggles every 0.5 s; re-enabling it makes OnTriggerEnter fire again for
        // enemies already inside, so each on-phase recounts. A timer kept from an earlier enable
        // goes on, so that they do not stack.
        if (!IsInvoking("ColliderControl"))
            InvokeRepeating("ColliderControl", 0.5f, 0.5f);
    }

    private void ColliderControl()
    {
        if (!chara.isDead)
        {
            if (collide.enabled)
            {
                collide.enabled = false;
                if (chara.buffManager.BuffExist("InRangeBuff"))
                {
                    int temp = chara.buffManager.GetCount("InRangeBuff");
                    // Passes the difference so the stack equals the new count; for example 2
                    // stacks and 5 enemies pass +3.
                    chara.buffManager.RefreshBuff("InRangeBuff", false, 0, inrangenumber - temp);
                }
                else if (inrangenumber > 0)
                {
                    chara.buffManager.GainBuff(BuffManager.Buff.BuffType.Depict, "InRangeBuff", 0, 0, inrangenumber);
                }
                inrangenumber = 0;
            }
            else
            {
                collide.enabled = true;
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            inrangenumber++;
        }
    }
}
