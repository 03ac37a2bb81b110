/*
 * Shows the scenario director's enlight button while the player is inside the trigger and hides it
 * on exit. EnlightCandlestick plays the light, disables the collider so the button stops
 * appearing, and turns on the second effect 3.5 s later. When the scene starts already enlighted,
 * the collider is disabled in Start.
 */
using UnityEngine;

public class CandlestickController : MonoBehaviour
{
  public ParticleSystem lightEffect;
  public GameObject lightEffect2;
  public AudioClip enlightSound;
  private ScenarioDirector director;

  void OnTriggerEnter(Collider col)
  {
    if (col.CompareTag("Player"))
    {
      director.enlightBtn.SetActive(true);
    }
  }

  void OnTriggerExit(Collider col)
  {
    if (col.CompareTag("Player"))
    {
      director.enlightBtn.SetActive(false);
    }
  }

  void Start()
  {
    director = GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>();
    if (ScenarioDirector.enlighted)
    {
      GetComponent<SphereCollider>().enabled = false;
    }
  }

  public void EnlightCandlestick()
  {
    SoundManager.instance.PlaySingleUISFX(enlightSound);
    lightEffect.Play();
    GetComponent<SphereCollider>().enabled = false;
    Invoke("LightOut", 3.5f);
  }

  void LightOut()
  {
    lightEffect2.SetActive(true);
  }
}
