/*
 * Floor trap on a 10-second cycle: it fades in, stays armed for five seconds, fades out, and fires
 * an arrow when a Player enters it while armed. The Visible coroutine drives the cycle by
 * switching the collider that gates OnTriggerEnter. On a trigger, SetDirection raycasts along four
 * horizontal axes at height 0.6 and picks an axis and a side. ActiveArrow then clones the chosen
 * inactive arrow template near that wall, moving toward the trap at speed 7.
 */
using UnityEngine;
using System.Collections;

public class ArrowTrap : MonoBehaviour {
    public AudioClip shotSound;
    public GameObject arrowN;
    public GameObject arrowE;
    public GameObject arrowW;
    public GameObject arrowS;
    public SpriteRenderer sprite;
    private GameObject activedArrow;
    private Vector3 startPos;
    private Color showcolor;
    private Color darkcolor;
    private Collider col;
    private Vector3 arrowVelocity;


    void Awake()
    {
        // Both colors use 0–1 channels, so byte values are divided by 255: a semi-transparent
        // green when armed and a fainter black when idle.
        showcolor = new Color(0f, 100f / 255f, 0f, 120 / 255f);
        darkcolor = new Color(0f, 0f, 0f, 80 / 255f);
        col = GetComponent<Collider>();
        // The collider starts off, so the trap cannot fire until Visible arms it.
        col.enabled = false;
        float rnd = Random.Range(0f, 5f);
        // The random first delay of 0–5 seconds spreads traps apart. Each 10-second period holds
        // about 0.5s of fade-in, 5s armed, 0.5s of fade-out and roughly 4s idle.
        InvokeRepeating("BecomeVisible", rnd, 10f);
    }

    void Start()
    {
        // The templates stay inactive in the scene; only the clones made in ActiveArrow are
        // activated.
        arrowN.SetActive(false);
        arrowE.SetActive(false);
        arrowW.SetActive(false);
        arrowS.SetActive(false);
    }

    void BecomeVisible()
    {
        StartCoroutine("Visible");
    }

    IEnumerator Visible()
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            sprite.color = Color.Lerp(darkcolor, showcolor, (Time.time - startTime) / 0.5f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Armed window: OnTriggerEnter can fire an arrow only during these five seconds.
        col.enabled = true;
        yield return new WaitForSeconds(5f);
        col.enabled = false;
        startTime = Time.time;
        while (Time.time < startTime + 0.5f)
        {
            sprite.color = Color.Lerp(showcolor, darkcolor, (Time.time - startTime) / 0.5f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    void SetDirection()
    {
        RaycastHit hitN, hitE, hitW, hitS;
        Physics.Raycast(new Vector3(this.transform.position.x, 0.6f, this.transform.position.z), Vector3.right, out hitN);
        Physics.Raycast(new Vector3(this.transform.position.x, 0.6f, this.transform.position.z), -Vector3.forward, out hitE);
        Physics.Raycast(new Vector3(this.transform.position.x, 0.6f, this.transform.position.z), -Vector3.right, out hitW);
        Physics.Raycast(new Vector3(this.transform.position.x, 0.6f, this.transform.position.z), Vector3.forward, out hitS);
        // A ray that hits nothing leaves distance 0. If the wall on the +x side is farther than
        // the one on the -z side, the arrow travels along x, otherwise along z; for example, hitN
        // 6 against hitE 3 picks x.
        if (hitN.distance > hitE.distance)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    activedArrow = arrowN;
                    // The arrow starts 0.5 units short of the wall the ray hit and flies back
                    // toward the trap; a trap at x=2 with hitN.distance 6 spawns it at x=7.5
                    // moving at -7, so it reaches the trap in about 0.79s.
                    startPos = new Vector3(this.transform.position.x + hitN.distance - 0.5f, 0.6f, this.transform.position.z);
                    arrowVelocity = new Vector3(-7f, 0f, 0f);
                    break;
                case 1:
                    activedArrow = arrowS;
                    startPos = new Vector3(this.transform.position.x - hitW.distance + 0.5f, 0.6f, this.transform.position.z);
                    arrowVelocity = new Vector3(7f, 0f, 0f);
                    break;
            }
        }
        else
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    activedArrow = arrowE;
                    startPos = new Vector3(this.transform.position.x, 0.6f, this.transform.position.z - hitE.distance + 0.5f);
                    arrowVelocity = new Vector3(0f, 0f, 7f);
                    break;
                case 1:
                    activedArrow = arrowW;
                    startPos = new Vector3(this.transform.position.x, 0.6f, this.transform.position.z + hitS.distance - 0.5f);
                    arrowVelocity = new Vector3(0f, 0f, -7f);
                    break;
            }
        }
    }

    public void ActiveArrow()
    {
        SetDirection();
        SoundManager.instance.PlaySingleSFX(shotSound);
        // The clone is made from the inactive template, given its velocity and position, and only
        // then activated.
        GameObject arrowobj = (GameObject)Instantiate(activedArrow, startPos, Quaternion.Euler(0f, 0f, 0f));
        arrowobj.GetComponent<Rigidbody>().velocity = arrowVelocity;
        arrowobj.transform.position = startPos;
        arrowobj.SetActive(true);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            ActiveArrow();
        }
    }
}
