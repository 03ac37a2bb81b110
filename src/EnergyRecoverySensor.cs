/*
 * Toggles its trigger collider every 0.5 s so that each on-phase recounts the enemies inside
 * through OnTriggerEnter. At the end of each on-phase, AdjustBuff turns the count into the
 * EnRecoveryAura stack and an energy gain, then resets the tally. Enabling also grows the area
 * visual toward scale 1.6 over 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every 1 s gives energy 5 plus 2 per enemy seen in the last window and sets the aura stack to 1
/// plus that count.
/// </summary>
public class EnergyRecoverySensor : MonoBehaviour
{
    CharaController chara;
    public GameObject area;
    Collider coll;
    int buffcount = 1;
    int en = 5;

    private void OnEnable()
    {
        coll = GetComponent<Collider>();
        chara = GameObject.Find("Character").GetComponent<CharaController>();
        InvokeRepeating("ColliderControl", 0.5f, 0.5f);
        StartCoroutine("BuildArea");
        buffcount = 1;
        en = 5;
    }

    /// <summary>
    /// Example: if three enemies entered, buffcount is 4 and en becomes 5 + 2*3 = 11.
    /// </summary>
    private void AdjustBuff()
    {
        en += 2*(buffcount-1);
        // RefreshBuff receives the difference between the wanted stack and the current one; for
        // example, going from 2 to 4 passes +2.
        if(buffcount != chara.buffManager.GetCount("EnRecoveryAura"))
        {
            int temp = chara.buffManager.GetCount("EnRecoveryAura");
            chara.buffManager.RefreshBuff("EnRecoveryAura", false, 0f, buffcount - temp);
        }
        chara.GainEnergy(en);
        en = 5;
        buffcount = 1;
    }

    private void OnDisable()
    {
        if (IsInvoking("ColliderControl"))
            CancelInvoke("ColliderControl");
    }

    IEnumerator BuildArea()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            area.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.6f, 1.6f, 1.6f), (Time.time - startTime) / 0.3f);
            yield return null;
        }
    }

    private void ColliderControl()
    {
        // While the Character is dead, the collider stays in its current state and no energy is
        // given.
        if (!chara.isDead)
        {
            if (coll.enabled)
            {
                coll.enabled = false;
                AdjustBuff();
            }
            else
            {
                coll.enabled = true;
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            buffcount++;
        }
    }
}
