/*
 * Each frame it splits the Character's currentEnergy across four bar images of 50 units each,
 * filling earlier bars fully and the current bar by its remainder. SetEnergy switches to the
 * four-bar frame and shows the fourth bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyManager : MonoBehaviour
{
    CharaController chara;
    public Image E1;
    public Image E2;
    public Image E3;
    public Image E4;
    public GameObject e4Frame;
    public GameObject e3Frame;
    void Start()
    {
        chara = GetComponent<CharaController>();
    }

    public void SetEnergy()
    {
        e4Frame.SetActive(true);
        e3Frame.SetActive(false);
        E4.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Example: energy 120 falls in the third branch, so E1 and E2 are full and E3 is 120 % 50
        // / 50 = 0.4. Above 200 no branch runs, and the bars keep their previous fills.
        if (chara.currentEnergy <= 50)
        {
            E1.fillAmount = chara.currentEnergy / 50f;
            E2.fillAmount = 0;
            E3.fillAmount = 0;
            E4.fillAmount = 0;
        }
        else if (chara.currentEnergy <= 100)
        {
            E1.fillAmount = 1;
            // An exact multiple of 50 gives a remainder of 0, so this case keeps the bar full; for
            // example, 100 shows E2 full instead of empty.
            if(chara.currentEnergy%50 == 0)
                E2.fillAmount = 1f;
            else
                E2.fillAmount = chara.currentEnergy % 50 / 50f;
            E3.fillAmount = 0;
            E4.fillAmount = 0;
        }
        else if (chara.currentEnergy <= 150)
        {
            E1.fillAmount = 1;
            E2.fillAmount = 1;
            if (chara.currentEnergy % 50 == 0)
                E3.fillAmount = 1f;
            else
                E3.fillAmount = chara.currentEnergy % 50 / 50f;
            E4.fillAmount = 0;
        }
        else if (chara.currentEnergy <= 200)
        {
            E1.fillAmount = 1;
            E2.fillAmount = 1;
            E3.fillAmount = 1;
            if (chara.currentEnergy % 50 == 0)
                E4.fillAmount = 1f;
            else
                E4.fillAmount = chara.currentEnergy % 50 / 50f;
        }
    }
}
