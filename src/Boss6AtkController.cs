/*
 * Carries out one boss attack in stages. AtkStart aims at the hero; AtkBreak either readies the
 * strike or, for a valor attack, charges while re-aiming; Damaging spawns the attack object;
 * AtkEnd resets the animator flags. Damaging picks the object by checking isValorAtk first, then
 * isPhantom, and otherwise fires a basic shot. Stats and sound come from EnemyData on a parent
 * object. Damaging reads dir, which the aiming steps write, so aiming must come first.
 */
using UnityEngine;

public class Boss6AtkController : MonoBehaviour
{
    private EnemyData data;
    private CharaController character;
    private Animator anim;

    public AudioClip valorSound;
    public AudioClip atkSound;

    public GameObject phantom_atkEffect;
    public GameObject basic_atkEffect;
    public GameObject valor_atkEffect;

    public ParticleSystem chargeEffect;

    public bool isValorAtk;
    public bool isPhantom;
    /// <summary>
    /// Unit vector from the boss root to the hero at the last aim; Damaging reads it.
    /// </summary>
    private Vector3 dir;
    /// <summary>
    /// The phantom shot faces and flies along this vector.
    /// </summary>
    public Vector3 phantomDir;
    public float phantomAtkSpd;
    /// <summary>
    /// Raises valor damage and shortens its charge: level 1 aims for 2.5 s and hits for 2× atkDmg,
    /// and level 3 aims for 1.5 s and hits for 3×.
    /// </summary>
    public int valorLevel = 1;

    void Awake()
    {
        data = GetComponentInParent<EnemyData>();
        anim = GetComponent<Animator>();

        if (GameObject.Find("Character"))
        {
            character = GameObject.Find("Character").GetComponent<CharaController>();
        }
    }

    void StopAiming()
    {
        CancelInvoke("AimingCharacter");
        anim.SetBool("ready", true);
    }

    void AimingCharacter()
    {
        // dir runs from the boss root to the hero and is not flattened, so it includes any height
        // difference.
        dir = (character.transform.position - data.gameObject.transform.position).normalized;
        Facing(dir);
    }

    void AtkStart()
    {
        dir = (character.transform.position - data.gameObject.transform.position).normalized;
        // Phantom attacks face phantomDir instead, but dir is still refreshed.
        if (isPhantom)
        {
            Facing(phantomDir);
        }   
    }

    void AtkBreak()
    {
        if (isValorAtk)
        {
            chargeEffect.Play();
            // The repeat interval is the frame time at this moment, so the aim updates about once
            // a frame until StopAiming cancels it and sets ready.
            InvokeRepeating("AimingCharacter", 0f,Time.deltaTime);
            Invoke("StopAiming", 3f - .5f * valorLevel);
        }
        else
        {
            anim.SetBool("ready", true);
        }
    }

    void Damaging()
    {
        if(isValorAtk)
        {
            data.objSound.PlaySound(valorSound);
            chargeEffect.Stop();

            RaycastHit hit;

            Vector3 atkPoint = new Vector3(transform.position.x, transform.position.y + .5f, transform.position.z);
            // The ray has no length limit, and with no hit no beam appears, though the sound and
            // the charge stop still happen. The beam is centered halfway to the hit and stretched
            // along z to its distance: a hit 8 units away gives a center 4 units out and a z scale
            // of 8.
            if (Physics.Raycast(atkPoint, dir, out hit))
            {
                GameObject clone = Instantiate(valor_atkEffect);
                clone.transform.position = transform.position + hit.distance * .5f * dir;
                clone.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);
                clone.transform.localScale = new Vector3(1f, 1f, hit.distance);
                clone.GetComponent<ADBoss6ValorAtk>().firstDamage = data.atkDmg * (1.5f + valorLevel * 0.5f);
                clone.SetActive(true);
            }
        }
        else if (isPhantom)
        {
            data.objSound.PlaySound(atkSound);
            GameObject clone = Instantiate(phantom_atkEffect);
            // Spawns half a unit toward phantomDir in x and z and keeps the prefab's own height.
            clone.transform.localPosition = new Vector3(data.transform.position.x + phantomDir.x * 0.5f, clone.transform.position.y, data.transform.position.z + phantomDir.z * 0.5f);
            clone.transform.localRotation = Quaternion.LookRotation(phantomDir, Vector3.up);

            // Damage varies by ±5%: atkDmg 100 rolls between 95 and 105.
            float thisDamage = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);

            clone.GetComponent<Rigidbody>().velocity = phantomDir * phantomAtkSpd;
            clone.GetComponent<ADBoss6PhantomAtk>().thisDamage = thisDamage;
            // A lifetime of 12 / speed limits travel to 12 times phantomDir's length; speed 6
            // lasts 2 s.
            clone.GetComponent<ADBoss6PhantomAtk>().exsistTime = 12f / phantomAtkSpd;
            clone.SetActive(true);
        }
        else
        {
            data.objSound.PlaySound(atkSound);
            GameObject clone = Instantiate(basic_atkEffect);
            clone.transform.localPosition = new Vector3(data.transform.position.x + dir.x * 0.5f, clone.transform.position.y, data.transform.position.z + dir.z * 0.5f);
            clone.transform.localRotation = Quaternion.LookRotation(dir, Vector3.up);

            float thisDamage = Random.Range(data.atkDmg * 0.95f, data.atkDmg * 1.05f);

            // Basic shots move at 2 units per second along dir, including any vertical part.
            clone.GetComponent<Rigidbody>().velocity = dir * 2f;
            clone.GetComponent<ADBoss6Atk>().thisDamage = thisDamage;
            clone.SetActive(true);
        }

    }

    /// <summary>
    /// Clears the valor flag but leaves isPhantom as it is.
    /// </summary>
    void AtkEnd()
    {
        anim.SetBool("interruptable", true);

        anim.SetBool("atk", false);
        anim.SetBool("ready", false);
        if (isValorAtk)
        {
            isValorAtk = false;
        }
        
    }

    /// <summary>
    /// Picks the quadrant first, then the dominant axis: x dominance gives Dir 3 or 1 by the sign
    /// of x, and z dominance gives 4 or 2 by the sign of z. A ratio of exactly 1 matches neither
    /// branch, so Dir keeps its previous value.
    /// </summary>
    void Facing(Vector3 heading)
    {
        float tangent;

        if (heading.x >= 0 && heading.z >= 0)
        {
            tangent = Mathf.Abs(heading.x / heading.z);
            if (tangent.CompareTo(1) == 1)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (tangent.CompareTo(1) == -1)
            {
                anim.SetFloat("Dir", 4);
            }
        }
        else if (heading.x >= 0 && heading.z <= 0)
        {
            tangent = Mathf.Abs(heading.x / heading.z);
            if (tangent.CompareTo(1) == 1)
            {
                anim.SetFloat("Dir", 3);
            }
            else if (tangent.CompareTo(1) == -1)
            {
                anim.SetFloat("Dir", 2);
            }
        }
        else if (heading.x <= 0 && heading.z <= 0)
        {
            tangent = Mathf.Abs(heading.x / heading.z);
            if (tangent.CompareTo(1) == 1)
            {
                anim.SetFloat("Dir", 1);
            }
            else if (tangent.CompareTo(1) == -1)
            {
                anim.SetFloat("Dir", 2);
            }
        }
        else if (heading.x <= 0 && heading.z >= 0)
        {
            tangent = Mathf.Abs(heading.x / heading.z);
            if (tangent.CompareTo(1) == 1)
            {
                anim.SetFloat("Dir", 1);
            }
            else if (tangent.CompareTo(1) == -1)
            {
                anim.SetFloat("Dir", 4);
            }
        }
    }
}
