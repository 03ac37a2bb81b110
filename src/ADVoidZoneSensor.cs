/*
 * For one second after each enable, calls GainEnergy on the ADBoss4ChaserAoe of each SkillEffect
 * collider that enters, then deactivates itself.
 */
using UnityEngine;

public class ADVoidZoneSensor : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if (col.tag =="SkillEffect")
        {
            col.GetComponent<ADBoss4ChaserAoe>().GainEnergy();
        }
    }

    void OnEnable()
    {
        Invoke("CloseSelf", 1f);
    }

    void CloseSelf()
    {
        this.gameObject.SetActive(false);
    }
}
