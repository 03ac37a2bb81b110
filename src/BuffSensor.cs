/*
 * Buffs and heals the first enemy, other than type 6, to enter the trigger, then disables its own
 * collider so no other enemy is affected. Healing adds 150, capped at maxHealth, and applies only
 * to damaged enemies.
 */
using UnityEngine;

public class BuffSensor : MonoBehaviour
{
  public Enemy4Controller enemy4;

  void OnTriggerEnter(Collider col)
  {

    if (col.transform.tag == "Enemy")
    {
      if (col.gameObject.GetComponent<EnemyData>().enemyType != 6)
      {
        enemy4.castBuff.Play();
        GetComponent<Collider>().enabled = false;
        col.GetComponent<EnemyData>().GetBuff();
        if (col.GetComponent<EnemyData>().currentHealth < col.GetComponent<EnemyData>().maxHealth)
        {
          // Example: 900 of 1000 would reach 1050, so health is set to 1000.
          if ((col.GetComponent<EnemyData>().currentHealth + 150.0f) > col.GetComponent<EnemyData>().maxHealth)
          {
            col.GetComponent<EnemyData>().currentHealth = col.GetComponent<EnemyData>().maxHealth;
          }
          else
            col.GetComponent<EnemyData>().currentHealth += 150.0f;
          col.GetComponent<EnemyData>().SetHealthBar();
        }
      }
    }
  }
}
