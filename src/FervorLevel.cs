/*
 * While enabled, polls ScenarioData every fixed time step, starting after 0.1 s. It shows the
 * fervor level and fills the bar at fervorExp / 200, so 100 exp fills half. Disabling the
 * component stops the polling.
 */
using UnityEngine;
using UnityEngine.UI;
public class FervorLevel : MonoBehaviour {

    public Text fvLevel;
    public Image fvBar;
    ScenarioData data;
    void OnEnable()
    {
        if (GameObject.Find("DataHolder"))
        {
            data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
            fvLevel.text = data.fervorLevel.ToString();
            if (!IsInvoking("CheckExp"))
            {
                InvokeRepeating("CheckExp", 0.1f, Time.fixedDeltaTime);
            }
        }
    }

    void OnDisable()
    {
        if (IsInvoking("CheckExp"))
        {
            CancelInvoke("CheckExp");
        }
    }

    void CheckExp()
    {

        fvBar.fillAmount = data.fervorExp / 200f;
        fvLevel.text = data.fervorLevel.ToString();
    }
}
