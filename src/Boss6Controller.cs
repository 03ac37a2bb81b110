/*
 * Drives a boss enemy that, while normalaction is true, chases the character found at Start, stops
 * within attack range to schedule Attack, and otherwise idles. Damage reported through GainBuff
 * accumulates, and each 20% of maximum health sends the boss through DoGainPower to the nearest
 * remaining light spot to gain one of five powers, after GetFirstPower has granted a random first
 * one. GainPower schedules each power's repeating effect by string-named Invoke. The wisdom power
 * fills a mana bar that, at 60, runs the four-wave ActiveWisdomPower sequence. Scripted sequences
 * clear normalaction and disable the collider until they end, and self-destruction makes Update
 * call Disable once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss6Controller : MonoBehaviour
{
  private Animator anim;
  private Slider healthBar;
  private Text healthText;

  public GameObject shadow;
  public GameObject gainpowerEffect;
  public GhostEffect ghostEffect;
  public GameObject buffEffect;

  // buff power
  public List<GameObject> power_lights;
  /// <summary>
  /// Light instances spawned by GetFirstPower; index i lines up with power_positions and power_list
  /// because DoGainPower removes the same index from all three.
  /// </summary>
  public List<GameObject> power_lights_generated;
  public Boss6AtkController boss6Atkcontroller;
  public GameObject justice_orb;
  public GameObject fortitude_orb;
  public GameObject wisdomAtk;
  public GameObject save_zone;
  public Image manaBar;
  public GameObject justiceBuffEffect;
  public GameObject phantomBishops;

  // audio
  public AudioClip justiceSound;
  public AudioClip fortitudeSound;
  public AudioClip summonpowerSound;
  public AudioClip wisdomSound;
  public AudioClip hopeSound;
  public AudioClip gainpowerSound;

  private GameObject phantoms;
  private List<Vector3> power_positions;
  /// <summary>
  /// Power types still to gain, numbered 0 to 4 as cased in GainPower.
  /// </summary>
  private List<int> power_list;
  private List<Vector3> wisdom_atkDir;

  private int justicelevel;
  private int fortitudelevel;
  /// <summary>
  /// Powers gained so far; GainPower raises it first, so each power's level is its gain order, 1
  /// for the first.
  /// </summary>
  private int buffedCount;

  private int dirTrigger = 1;
  /// <summary>
  /// False while a scripted sequence or Disable is in effect, which stops Update's chasing and all
  /// energy gain.
  /// </summary>
  private bool normalaction = true;
  private EnemyData data;
  private GameObject character;

  public bool isActiveWisdom = false;

  /// <summary>
  /// Mana toward the 60-point wisdom attack; mana_gain is added per GainEnergy call and per auto
  /// tick.
  /// </summary>
  private float energy = 0;
  private float mana_gain = 1;
  private Color tempColor;
  /// <summary>
  /// Damage taken but not yet spent on a power; GainBuff removes 20% of maxHealth per power
  /// started.
  /// </summary>
  private float damage_amount;

  private Vector3 nextSpot;
  /// <summary>
  /// Chosen spot's index into power_positions, power_list and power_lights_generated, read by
  /// DoGainPower after the walk.
  /// </summary>
  private int nextSpotIndext;
  private float tempDamage;
  /// <summary>
  /// Set once, so Update runs Disable a single time after self-destruction begins.
  /// </summary>
  private bool disable_done = false;

  private GameObject tempJusticeOrb;
  private GameObject tempFortitudeOrb;


  /// <summary>
  /// Raises atkDmg by ratio for 15 seconds; e.g. ratio 0.3 on 100 gives 130. The old value is
  /// stored in tempDamage; a buff still running is ended first, so a second call refreshes it.
  /// </summary>
  public void GainJusticeBuff(float ratio)
  {
    justiceBuffEffect.SetActive(true);
    StartCoroutine("ShowJusticeBuff");
    buffEffect.SetActive(true);
    if (IsInvoking("CancelJusticeBuff"))
    {
      CancelInvoke("CancelJusticeBuff");
      data.atkDmg = tempDamage;
    }
    tempDamage = data.atkDmg;
    data.atkDmg *= (1 + ratio);
    Invoke("CancelJusticeBuff", 15);
  }

  /// <summary>
  /// Pulses the buff effect from scale 1 up to 1.2 over 0.2 s and back over 0.3 s; the final line
  /// snaps to exactly 1 because the last frame's lerp factor stays below 1.
  /// </summary>
  IEnumerator ShowJusticeBuff()
  {
    float startTime = Time.time;
    while (Time.time < startTime + 0.2f)
    {
      justiceBuffEffect.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.2f, 1.2f, 1.2f), (Time.time - startTime) / 0.2f);
      yield return null;
    }
    startTime = Time.time;
    while (Time.time < startTime + 0.3f)
    {
      justiceBuffEffect.transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), Vector3.one, (Time.time - startTime) / 0.3f);
      yield return null;
    }
    justiceBuffEffect.transform.localScale = Vector3.one;
  }
  /// <summary>
  /// Runs 15 s after the latest GainJusticeBuff and restores the attack saved in tempDamage.
  /// </summary>
  void CancelJusticeBuff()
  {
    justiceBuffEffect.SetActive(false);
    buffEffect.SetActive(false);
    data.atkDmg = tempDamage;
  }

  /// <summary>
  /// Accumulates damage. Once the total reaches 20% of maxHealth while not attacking and with fewer
  /// than five powers, it picks the nearest spot closer than 20 units and starts DoGainPower.
  /// Example: maxHealth 1000 and amounts 150 then 80 give 230, so a power starts and 30 carries
  /// over.
  /// </summary>
  public void GainBuff(float amount)
  {
    damage_amount += amount;
    if (!anim.GetBool("atk") && damage_amount >= data.maxHealth * 0.2f && buffedCount < 5)
    {
      float tempDistance = 20;
      for (int i = 0; i < power_positions.Count; i++)
      {
        float tempdistance2 = (power_positions[i] - transform.position).magnitude;
        if (tempdistance2 < tempDistance)
        {
          nextSpotIndext = i;
          tempDistance = tempdistance2;
          nextSpot = power_positions[i];
        }
      }
      damage_amount -= data.maxHealth * 0.2f;
      StartCoroutine("DoGainPower");
    }
  }


  /// <summary>
  /// Applies a power type using the new buffedCount as its level, and its repeating effect first
  /// fires 10 s later. Example at level 2: justice orbs last 30 − 10 = 20 with buff ratio 0.2,
  /// fortitude waits 12 − 4 = 8, wisdom gains 0.5 + 2 + 0.5 = 3 mana per tick, and phantoms fly at
  /// 4.5 − 1 = 3.5. Orb settings go on the referenced orb objects, which later Instantiate calls
  /// copy.
  /// </summary>
  private void GainPower(int type)
  {
    buffedCount++;
    switch (type)
    {
      case 0:
        boss6Atkcontroller.valorLevel = buffedCount;
        InvokeRepeating("ActiveValorPower", 10, 10);
        break;
      case 1:
        justicelevel = buffedCount;
        justice_orb.GetComponent<ADBoss6JusticeOrb>().exsistTime = 30 - buffedCount * 5;
        justice_orb.GetComponent<ADBoss6JusticeOrb>().buffRatio = 0.1f * buffedCount;
        InvokeRepeating("DoActiveJusticPower", 10, 30);
        break;
      case 2:
        fortitudelevel = buffedCount;
        fortitude_orb.GetComponent<ADBoss6FortitudeOrb>().waitTime = 12 - 2 * buffedCount;
        InvokeRepeating("DoActiveFortitudePower", 10, 30);
        break;
      case 3:
        mana_gain = 0.5f + buffedCount + 0.5f;
        ActiveWisdom();
        break;
      case 4:
        float temp = 4.5f - buffedCount * 0.5f;
        for (int i = 0; i < 4; i++)
        {
          phantoms.transform.GetChild(i).GetComponent<PhantomBishopController>().flyspd = temp;
        }
        InvokeRepeating("DoActiveHopePower", 10, 60);
        break;
    }
  }

  /// <summary>
  /// Same body as GainEnergyAuto. On reaching 60 it clamps there and starts ActiveWisdomPower,
  /// whose cleared normalaction blocks further gain until it resets energy to 0. The bar is 80 wide
  /// when full, so energy 30 draws 40.
  /// </summary>
  public void GainEnergy()
  {
    if (normalaction)
    {
      if ((energy + mana_gain) >= 60)
      {
        energy = 60;
        StartCoroutine("ActiveWisdomPower");
      }
      else
      {
        energy += mana_gain;
      }
      manaBar.rectTransform.sizeDelta = new Vector2(80 * (energy / 60), manaBar.rectTransform.sizeDelta.y);
    }
  }

  /// <summary>
  /// Ticked once per second by the InvokeRepeating set up in ActiveWisdom.
  /// </summary>
  private void GainEnergyAuto()
  {
    if (normalaction)
    {
      if ((energy + mana_gain) >= 60)
      {
        energy = 60;
        StartCoroutine("ActiveWisdomPower");
      }
      else
      {
        energy += mana_gain;
      }
      manaBar.rectTransform.sizeDelta = new Vector2(80 * (energy / 60), manaBar.rectTransform.sizeDelta.y);
    }
  }

  /// <summary>
  /// While the phantom group is inactive, a call only activates it. Once it is active, each call
  /// empowers every active phantom (effect, 1.5 times attack, ResetAtk) and revives inactive ones
  /// with the boss's current attack.
  /// </summary>
  private void DoActiveHopePower()
  {
    SoundManager.instance.PlaySingleSFX(hopeSound);
    if (phantoms.activeSelf) // level 2
    {
      for (int i = 0; i < 4; i++)
      {
        if (phantoms.transform.GetChild(i).gameObject.activeSelf)
        {
          phantoms.transform.GetChild(i).Find("LevelUpEffect").GetComponent<ParticleSystem>().Play();
          phantoms.transform.GetChild(i).GetComponent<EnemyData>().atkDmg *= 1.5f;
          phantoms.transform.GetChild(i).GetComponent<PhantomBishopController>().ResetAtk();
        }
        else
        {
          phantoms.transform.GetChild(i).gameObject.SetActive(true);
          phantoms.transform.GetChild(i).GetComponent<EnemyData>().atkDmg = data.atkDmg;
        }
      }
    }
    else
    {
      phantoms.SetActive(true);
    }
  }

  /// <summary>
  /// Hides one safe-zone child 5.5 s after it was shown.
  /// </summary>
  IEnumerator CloseZone(GameObject obj)
  {
    yield return new WaitForSeconds(5.5f);
    obj.SetActive(false);
  }
  /// <summary>
  /// Walks to (0,2,0), then, in shuffled order, opens each of four safe-zone children and sends a
  /// wave with twice the attack, 4 s apart. Afterwards it returns to the origin, empties the mana
  /// bar and restores the collider and normalaction. The 2 s waits after each WalkToTarget cover
  /// its 1.5 s move plus 0.1 s pause.
  /// </summary>
  IEnumerator ActiveWisdomPower()
  {
    GetComponent<Collider>().enabled = false;
    normalaction = false;
    Stay();
    yield return new WaitForSeconds(1.0f);
    StartCoroutine("WalkToTarget", new Vector3(0, 2, 0));
    yield return new WaitForSeconds(2.0f);
    anim.SetBool("special", true);
    yield return new WaitForSeconds(1.0f);
    List<int> order = new List<int>(4);
    order.Add(0);
    order.Add(1);
    order.Add(2);
    order.Add(3);
    order.Shuffle();
    order.Shuffle();
    GameObject temp_zone = (GameObject)Instantiate(save_zone, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
    temp_zone.SetActive(true);
    for (int i = 0; i < 4; i++)
    {
      int index = order[i];
      temp_zone.transform.GetChild(index).gameObject.SetActive(true);
      StartCoroutine("CloseZone", temp_zone.transform.GetChild(index).gameObject);
      // The wave starts 4 units back along the opposite of its move direction and is rotated 90
      // degrees for even indices.
      Vector3 startPos = new Vector3(-wisdom_atkDir[index].x * 4, wisdom_atkDir[index].y, -wisdom_atkDir[index].z * 4);
      // Example: index 0 moves along (−1,0,0), starts at (4,0,0) and is turned 90 degrees; index 1
      // starts at (0,0,−4) unturned.
      GameObject temp_wave = (GameObject)Instantiate(wisdomAtk, startPos, Quaternion.Euler(0, 90 * ((index + 1) % 2), 0));
      temp_wave.GetComponent<ADBoss6WisdomAtk>().thisDamage = data.atkDmg * 2;
      temp_wave.GetComponent<ADBoss6WisdomAtk>().moveDir = wisdom_atkDir[index];
      temp_wave.SetActive(true);
      SoundManager.instance.PlaySingleSFX(wisdomSound);
      yield return new WaitForSeconds(4.0f);
    }
    yield return new WaitForSeconds(1.5f);
    // The last zone opened is hidden after 4 + 1.5 = 5.5 s, matching its CloseZone delay.
    temp_zone.transform.GetChild(order[3]).gameObject.SetActive(false);
    anim.SetBool("special", false);
    yield return new WaitForSeconds(1.0f);
    StartCoroutine("WalkToTarget", new Vector3(0, 0, 0));
    yield return new WaitForSeconds(2.0f);
    shadow.transform.localPosition = Vector3.zero;
    energy = 0;
    manaBar.rectTransform.sizeDelta = new Vector2(0, manaBar.rectTransform.sizeDelta.y);
    GetComponent<Collider>().enabled = true;
    Destroy(temp_zone);
    normalaction = true;
  }

  /// <summary>
  /// Shows the empty mana bar's parent and starts GainEnergyAuto ticks every second after a 1 s
  /// delay.
  /// </summary>
  private void ActiveWisdom()
  {
    manaBar.transform.parent.gameObject.SetActive(true);
    manaBar.rectTransform.sizeDelta = new Vector2(0, manaBar.rectTransform.sizeDelta.y);
    isActiveWisdom = true;
    InvokeRepeating("GainEnergyAuto", 1, 1);
  }

  private void DoActiveFortitudePower()
  {
    SoundManager.instance.PlaySingleSFX(fortitudeSound);
    int randX = Random.Range(0, 4);
    int randZ = Random.Range(0, 4);
    // Picks a cell of a 4×4 grid: x is −3.75, −1.25, 1.25 or 3.75, and z takes the same values
    // counting down from 3.75.
    Vector3 randpos = new Vector3(-3.75f + randX * 2.5f, 2.5f, 3.75f - randZ * 2.5f);
    tempFortitudeOrb = (GameObject)Instantiate(fortitude_orb, randpos, Quaternion.Euler(0, 0, 0));
    // Example: fortitudelevel 2 gives 3.5 + 1 = 4.5 times the current attack.
    tempFortitudeOrb.GetComponent<ADBoss6FortitudeOrb>().thisDamage = data.atkDmg * (3.5f + fortitudelevel * 0.5f);
  }

  private void DoActiveJusticPower()
  {
    SoundManager.instance.PlaySingleSFX(justiceSound);
    tempJusticeOrb = (GameObject)Instantiate(justice_orb, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
    // Scales with the level the justice power was gained at, e.g. level 3 gives 4 times the
    // current attack; data.atkDmg may already include a running justice buff.
    tempJusticeOrb.GetComponent<ADBoss6JusticeOrb>().exp_damage = data.atkDmg * (2.5f + justicelevel * 0.5f);
    tempJusticeOrb.GetComponent<ADBoss6JusticeOrb>().SetBoss6(GetComponent<Boss6Controller>());
  }

  private void ActiveValorPower()
  {
    // Repeats every 10 s and only raises the flag when it is not already set.
    if (!boss6Atkcontroller.isValorAtk)
    {
      boss6Atkcontroller.isValorAtk = true;
    }
  }

  /// <summary>
  /// Lerps in a straight line from the start position to pos over 1.5 s, facing the travel
  /// direction and offsetting the shadow by the boss's negative height. It then snaps to pos, stops
  /// the ghost trail and sets Dir to 1 after 0.1 s.
  /// </summary>
  IEnumerator WalkToTarget(Vector3 pos)
  {
    Stay();
    anim.SetBool("run", true);
    ghostEffect.ActiveGhost();
    Vector3 startPos = transform.position;
    Vector3 dir = (pos - transform.position).normalized;
    float startTime = Time.time;
    while (Time.time < (startTime + 1.5f))
    {
      transform.position = Vector3.Lerp(startPos, pos, (Time.time - startTime) / 1.5f);
      Facing(dir);
      shadow.transform.localPosition = new Vector3(0, -transform.position.y, 0);
      yield return null;
    }
    transform.position = pos;
    Stay();
    ghostEffect.DisableGhost();
    yield return new WaitForSeconds(0.1f);
    anim.SetFloat("Dir", 1);
  }

  /// <summary>
  /// Readies the boss for removal: destroys the last spawned orbs, hides the phantoms, ends every
  /// coroutine including a running walk or power sequence, removes every ADBoss6FortitudeDamage and
  /// marks data ready to destroy.
  /// </summary>
  public void CleanAllEffect()
  {
    Stay();
    Destroy(tempJusticeOrb);
    Destroy(tempFortitudeOrb);
    normalaction = false;
    phantoms.SetActive(false);
    StopAllCoroutines();
    foreach (var item in FindObjectsOfType<ADBoss6FortitudeDamage>())
    {
      Destroy(item.gameObject);
    }
    data.readtodestroy = true;
  }

  /// <summary>
  /// Saves the sprite colour in tempColor and fades it to clear over 0.5 s; FadeIn lerps back to
  /// that saved colour, so FadeOut has to run first.
  /// </summary>
  IEnumerator FadeOut()
  {
    tempColor = data.spriteRenderer.color;
    float startTime = Time.time;
    while (Time.time < (startTime + 0.5f))
    {
      data.spriteRenderer.color = Color.Lerp(tempColor, Color.clear, (Time.time - startTime) / 0.5f);
      yield return null;
    }
  }
  IEnumerator FadeIn()
  {
    float startTime = Time.time;
    while (Time.time < (startTime + 0.5f))
    {
      data.spriteRenderer.color = Color.Lerp(Color.clear, tempColor, (Time.time - startTime) / 0.5f);
      yield return null;
    }
  }

  /// <summary>
  /// Caches components and the BossLife UI, builds the spot, power-type and wave-direction lists,
  /// spawns the phantom group and begins the first-power sequence.
  /// </summary>
  void Start()
  {
    data = GetComponent<EnemyData>();
    anim = data.spriteRenderer.GetComponent<Animator>();
    healthBar = GameObject.Find("BossLife").transform.Find("LifeSlider").GetComponent<Slider>();
    healthText = GameObject.Find("BossLife").transform.Find("LifeText").GetComponent<Text>();
    healthBar.maxValue = data.maxHealth;
    healthBar.value = healthBar.maxValue;
    if (GameObject.Find("Character"))
    {
      character = GameObject.Find("Character");
    }
    power_positions = new List<Vector3>(4);
    power_positions.Add(new Vector3(2.4f, 3.0f, 2.4f));
    power_positions.Add(new Vector3(2.4f, 3.0f, -2.6f));
    power_positions.Add(new Vector3(-2.6f, 3.0f, -2.6f));
    power_positions.Add(new Vector3(-2.6f, 3.0f, 2.4f));
    power_list = new List<int>(5);
    power_list.Add(0);
    power_list.Add(1);
    power_list.Add(2);
    power_list.Add(3);
    power_list.Add(4);
    // Directions −x, +z, +x, −z; ActiveWisdomPower indexes these and the safe-zone children by the
    // same shuffled order.
    wisdom_atkDir = new List<Vector3>(4);
    wisdom_atkDir.Add(new Vector3(-1, 0, 0));
    wisdom_atkDir.Add(new Vector3(0, 0, 1));
    wisdom_atkDir.Add(new Vector3(1, 0, 0));
    wisdom_atkDir.Add(new Vector3(0, 0, -1));
    phantoms = (GameObject)Instantiate(phantomBishops, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
    StartCoroutine("GetFirstPower");
  }

  void GainPowerSound()
  {
    SoundManager.instance.PlaySingleUISFX(gainpowerSound);
  }
  /// <summary>
  /// Grants a random first power where the boss stands: index picks a type, that prefab leaves
  /// power_lights, and the other four spawn 0.5 s apart at the four spots. Removing the same index
  /// from power_list keeps it matching the spawned lights when power_lights holds one prefab per
  /// type in type order; e.g. index 2 leaves types 0, 1, 3, 4 at spots 0–3.
  /// </summary>
  IEnumerator GetFirstPower()
  {
    GetComponent<Collider>().enabled = false;
    normalaction = false;
    Stay();
    anim.SetBool("special", true);
    yield return new WaitForSeconds(1.0f);
    int index = Random.Range(0, 5);
    power_lights.RemoveAt(index);
    GainPower(index);
    gainpowerEffect.transform.Find("SealSum").GetChild(index).gameObject.SetActive(true);
    gainpowerEffect.SetActive(true);
    SoundManager.instance.PlaySingleUISFX(summonpowerSound);
    Invoke("GainPowerSound", 2.5f);
    for (int i = 0; i < 4; i++)
    {
      GameObject temp = (GameObject)Instantiate(power_lights[i], power_positions[i], Quaternion.Euler(-90, 0, 0));
      power_lights_generated.Add(temp);
      SoundManager.instance.PlaySingleUISFX(summonpowerSound);
      yield return new WaitForSeconds(0.5f);
    }
    yield return new WaitForSeconds(2.0f);
    gainpowerEffect.SetActive(false);
    // Once destroyed, the seal leaves SealSum's children, so later child indices follow
    // power_list.
    Destroy(gainpowerEffect.transform.Find("SealSum").GetChild(index).gameObject);
    anim.SetBool("special", false);
    power_list.RemoveAt(index);
    yield return new WaitForSeconds(0.5f);
    normalaction = true;
    GetComponent<Collider>().enabled = true;
  }
  /// <summary>
  /// Walks to the chosen spot at height 1.5 and gains power_list[nextSpotIndext]. It removes that
  /// index from power_list, power_positions and, 4 s later, power_lights_generated and the seal,
  /// keeping them aligned, then returns to the origin.
  /// </summary>
  IEnumerator DoGainPower()
  {
    GetComponent<Collider>().enabled = false;
    normalaction = false;
    Stay();
    yield return new WaitForSeconds(1.0f);
    StartCoroutine("WalkToTarget", new Vector3(nextSpot.x, 1.5f, nextSpot.z));
    yield return new WaitForSeconds(2.5f);
    anim.SetBool("special", true);
    yield return new WaitForSeconds(1.0f);
    SoundManager.instance.PlaySingleUISFX(summonpowerSound);
    Invoke("GainPowerSound", 2.5f);
    // The type is read before RemoveAt shifts the later entries down.
    GainPower(power_list[nextSpotIndext]);
    power_list.RemoveAt(nextSpotIndext);
    power_positions.RemoveAt(nextSpotIndext);
    gainpowerEffect.transform.Find("SealSum").GetChild(nextSpotIndext).gameObject.SetActive(true);
    gainpowerEffect.SetActive(true);
    yield return new WaitForSeconds(4.0f);
    power_lights_generated[nextSpotIndext].SetActive(false);
    power_lights_generated.RemoveAt(nextSpotIndext);
    gainpowerEffect.SetActive(false);
    Destroy(gainpowerEffect.transform.Find("SealSum").GetChild(nextSpotIndext).gameObject);
    anim.SetBool("special", false);
    yield return new WaitForSeconds(1.0f);
    StartCoroutine("WalkToTarget", Vector3.zero);
    yield return new WaitForSeconds(2.0f);
    shadow.transform.localPosition = Vector3.zero;
    normalaction = true;
    GetComponent<Collider>().enabled = true;
  }

  /// <summary>
  /// Stops the animator, cancels every repeating power, energy tick and pending Attack, then halts
  /// movement and all coroutines; normalaction stays false, so Update's chase never resumes.
  /// </summary>
  void Disable()
  {
    anim.enabled = false;
    if (IsInvoking("ActiveValorPower"))
    {
      CancelInvoke("ActiveValorPower");
    }
    if (IsInvoking("DoActiveJusticPower"))
    {
      CancelInvoke("DoActiveJusticPower");
    }
    if (IsInvoking("DoActiveFortitudePower"))
    {
      CancelInvoke("DoActiveFortitudePower");
    }
    if (IsInvoking("DoActiveHopePower"))
    {
      CancelInvoke("DoActiveHopePower");
    }
    if (IsInvoking("GainEnergyAuto"))
    {
      CancelInvoke("GainEnergyAuto");
    }
    if (IsInvoking("Attack"))
    {
      CancelInvoke("Attack");
    }
    Stay();
    normalaction = false;
    StopAllCoroutines();
  }

  void Update()
  {
    if (data.IsSelfDestruction() && !disable_done)
    {
      disable_done = true;
      Disable();
      return;
    }
    else if (!data.IsSelfDestruction())
    {
      healthBar.value = data.currentHealth;
      // Shows the ceiling of current health, e.g. 12.3 of 500 reads "13/500".
      healthText.text = Mathf.Ceil(data.currentHealth) + "/" + data.maxHealth;
      if (!character.GetComponent<CharaController>().isDead)
      {
        if (normalaction)
        {
          float distance = (character.transform.position - transform.position).magnitude;
          Vector3 heading = (character.transform.position - transform.position).normalized;

          if (distance < data.eyeSight)
          {
            // Attack fires 0.5 s later unless one is already pending; Stay cancels it if the boss
            // stops first.
            if ((distance < data.atkRange) && !anim.GetBool("atk"))
            {
              GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
              anim.SetBool("run", false);
              Facing(heading);
              if (!IsInvoking("Attack"))
                Invoke("Attack", 0.5f);
            }
            else if (data.isStucked && anim.GetBool("interruptable"))
              ChangeDirection();
            else if ((distance > data.atkRange) && anim.GetBool("interruptable"))
            {
              anim.SetBool("atk", false);
              Move(heading);
            }
          }
          else // idle
          {
            Stay();
          }
        }
      }
      else
      {
        Stay();
      }
    }
  }

  /// <summary>
  /// Sidesteps an obstacle: the sign of the cross product toward the stuck object picks the side,
  /// and Cross(heading, up) gives the perpendicular. For example, heading (0,0,1) with dirTrigger 1
  /// gives (−1,0,0). A hit within 1 unit along the current velocity stops the boss instead.
  /// </summary>
  void ChangeDirection()
  {
    Vector3 heading = (character.transform.position - transform.position).normalized;
    Vector3 cross = Vector3.Cross(heading, data.stuckObj - transform.position).normalized;
    if (cross.y < 0)
      dirTrigger = -1;
    else
      dirTrigger = 1;
    Vector3 dir = Vector3.Cross(heading, Vector3.up) * dirTrigger;
    if (Physics.Raycast(transform.position, GetComponent<Rigidbody>().velocity, 1.0f))
    {
      GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
      data.spriteRenderer.GetComponent<Animator>().SetBool("atk", false);
    }
    else
    {
      anim.SetBool("run", true);
      anim.SetBool("atk", false);
      GetComponent<Rigidbody>().velocity = dir * data.currentSpd;
      Facing(dir);
    }
  }

  /// <summary>
  /// Starts the attack animation and clears interruptable, which the stuck and move branches of
  /// Update require.
  /// </summary>
  void Attack()
  {
    GetComponent<Rigidbody>().velocity = Vector3.zero;
    anim.SetBool("interruptable", false);
    anim.SetBool("run", false);
    anim.SetBool("atk", true);
  }

  /// <summary>
  /// Cancels a pending Attack, zeroes velocity and clears both movement flags.
  /// </summary>
  void Stay()
  {
    if (IsInvoking("Attack"))
      CancelInvoke("Attack");
    GetComponent<Rigidbody>().velocity = Vector3.zero;
    anim.SetBool("run", false);
    anim.SetBool("atk", false);
  }

  /// <summary>
  /// Maps a heading to the animator's Dir: when |x| ≥ |z|, 3 for x ≥ 0 and 1 for x &lt; 0;
  /// otherwise 4 for z &gt; 0 and 2 for z &lt; 0. A zero z with nonzero x makes the ratio infinite,
  /// so only the sign of x counts.
  /// </summary>
  void Facing(Vector3 heading)
  {
    float t = Mathf.Abs(heading.x / heading.z);
    if (t == 1)
    {
      if ((heading.x >= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 3);
      }
      else if ((heading.x >= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 3);
      }
      else if ((heading.x <= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 1);
      }
      else if ((heading.x <= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 1);
      }
    }
    else if (t.CompareTo(1) == 1)
    {
      if ((heading.x >= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 3);
      }
      else if ((heading.x >= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 3);
      }
      else if ((heading.x <= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 1);
      }
      else if ((heading.x <= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 1);
      }
    }
    else if (t.CompareTo(1) == -1)
    {
      if ((heading.x >= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 4);
      }
      else if ((heading.x >= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 2);
      }
      else if ((heading.x <= 0) && (heading.z <= 0))
      {
        anim.SetFloat("Dir", 2);
      }
      else if ((heading.x <= 0) && (heading.z >= 0))
      {
        anim.SetFloat("Dir", 4);
      }
    }
  }

  void Move(Vector3 dir)
  {
    GetComponent<Rigidbody>().velocity = dir * data.currentSpd;
    anim.SetBool("atk", false);
    anim.SetBool("run", true);
    Facing(dir);
  }
}
