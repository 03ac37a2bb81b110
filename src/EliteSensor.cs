using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises atkDmg by 5% per enemy inside the trigger, up to five (+25%), measured from the value
/// captured on enable.
/// </summary>
public class EliteSensor : MonoBehaviour
{
  public EnemyData data;
  public Text buffNotice;

  private int buffCount = 0;
  private float basicAtk;
  // The enemies counted in, so that one killed or hidden inside, which sends no exit, is counted out.
  private List<Collider> counted = new List<Collider>();

  private void OnEnable()
  {
    // Re-enabling with a buff applied captures the buffed value as the new base.
    basicAtk = data.atkDmg;
    buffNotice.gameObject.SetActive(true);
    buffNotice.text = "+" + buffCount;
  }

  private void OnTriggerEnter(Collider col)
  {
    if (col.tag == "Enemy" && buffCount < 5)
    {
      buffCount++;
      counted.Add(col);
      data.atkDmg = basicAtk * (1 + 0.05f * buffCount);
      buffNotice.text = "+" + buffCount;
      buffNotice.GetComponent<Animator>().Play("PopText");
    }
  }

  private void Update()
  {
    for (int i = counted.Count - 1; i >= 0; i--)
    {
      Collider col = counted[i];
      if (col == null)
        counted.RemoveAt(i);
      else if (!col.gameObject.activeInHierarchy || col.GetComponent<EnemyData>().IsSelfDestruction())
        OnTriggerExit(col);
    }
  }

  private void OnTriggerExit(Collider col)
  {
    // One that began to self-destruct inside was counted out by Update, so its exit is not.
    EnemyData enemy = col.GetComponent<EnemyData>();
    if (!counted.Remove(col) && enemy != null && enemy.IsSelfDestruction())
      return;
    if (col.tag == "Enemy" && buffCount > 0)
    {
      buffCount--;
      data.atkDmg = basicAtk * (1 + 0.05f * buffCount);
      buffNotice.text = "+" + buffCount;
      buffNotice.GetComponent<Animator>().Play("PopText");
    }
  }
}
