/*
 * Drives a scripted character figure that shows either the Lufa or the Herl sprite. Awake picks
 * one from DataHolder's active character and binds activeAnim to it. The public calls fade the
 * sprites, show emotions or start the start animation. MoveTo arms Update, which walks the
 * Rigidbody toward a point and steers the animator's Dir value from the heading each frame, then
 * stops within 0.1 units.
 */
using UnityEngine;

public class DummyController : MonoBehaviour
{
    public GameObject dummyLufa;
    public GameObject dummyHerl;
    public GameObject startLufa;
    public GameObject startHerl;
    public GameObject selfShadow;
    public Animator startAnim;
    public GameObject emotionFrame;
    public ParticleSystem levelupEffect;
    /// <summary>
    /// Set by MoveTo and cleared by Update on arrival; while it is false, Update does nothing.
    /// </summary>
    private bool doMove = false;
    private Animator activeAnim;
    private Vector3 destination;
    private bool disappearAfterMove;
    /// <summary>
    /// Dir value applied once the destination is reached, replacing the heading-based value used
    /// while walking.
    /// </summary>
    private int faceDir;

    
    /// <summary>
    /// Each activation starts fully visible with the shadow on and the start animation hidden,
    /// whatever FirstRoomSituation or StartingAnim left behind.
    /// </summary>
    private void OnEnable()
    {
        dummyLufa.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        dummyHerl.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        startAnim.gameObject.SetActive(false);
        selfShadow.SetActive(true);
    }

    public void ShowEmotion(int i)
    {
        emotionFrame.GetComponent<Emotion>().emotionNum = i;
        emotionFrame.SetActive(true);
    }

    /// <summary>
    /// Without a DataHolder, the active flags set in the scene decide the sprite. The second block
    /// then binds activeAnim and the matching start object, and Lufa wins whenever it is active.
    /// </summary>
    private void Awake()
    {
        if (GameObject.Find("DataHolder"))
        {
            // Character index 1 selects Herl; any other value selects Lufa.
            if (GameObject.Find("DataHolder").GetComponent<CharacterData>().GetActiveCharacter() == 1)
            {
                dummyLufa.SetActive(false);
                dummyHerl.SetActive(true);
            }
            else
            {
                dummyLufa.SetActive(true);
                dummyHerl.SetActive(false);
            }
        }
            
        if(dummyLufa.activeSelf)
        {
            activeAnim = dummyLufa.GetComponent<Animator>();
            startLufa.SetActive(true);
            startHerl.SetActive(false);
        }
        else
        {
            activeAnim = dummyHerl.GetComponent<Animator>();
            startLufa.SetActive(false);
            startHerl.SetActive(true);
        }
    }

    public void ShowCharacter()
    {
        dummyLufa.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        dummyHerl.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        startAnim.gameObject.SetActive(false);
        selfShadow.SetActive(true);
    }

    public void FirstRoomSituation()
    {
        // Alpha 0 hides both sprites while keeping them active, so activeAnim keeps running;
        // ShowCharacter or MoveTo bring alpha back to 1.
        dummyLufa.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        dummyHerl.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        selfShadow.SetActive(false);
    }

    public void StartingAnim()
    {
        startAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// The Update loop does the walking; facing is applied on arrival and disappear
    /// deactivates the object then.
    /// </summary>
    public void MoveTo(Vector3 des, int facing, bool disappear)
    {
        // Only the sprite bound to activeAnim is made visible again here.
        activeAnim.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        startAnim.gameObject.SetActive(false);
        doMove = true;
        destination = des;
        disappearAfterMove = disappear;
        faceDir = facing;
    }

    public void Facing(float dir)
    {
        activeAnim.SetFloat("Dir", dir);
    }

    /// <summary>
    /// Maps the XZ heading to a Dir value from 1 to 8 by quadrant and the slope |x/z|. Above 2.4
    /// counts as mostly along x (5 for +x, 1 for -x), below 0.6 as mostly along z (7 for +z, 3 for
    /// -z), otherwise a diagonal 6, 4, 2 or 8. Example: heading (0.8, 0, 0.6) has slope 1.33 in the
    /// +x+z quadrant, giving Dir 6.
    /// </summary>
    private void FacingCharacter(Vector3 heading)
    {
        int dir = 0;
        // When z is 0 this division gives infinity or NaN, but the quadrant branches need a
        // nonzero z, so the axis-aligned branches below decide those cases. A zero heading matches
        // no branch and leaves Dir at 0.
        float slope = Mathf.Abs(heading.x / heading.z);
        if (heading.x > 0 && heading.z > 0)
        {
            if (slope > 2.4)
                dir = 5;
            else if (slope < 0.6)
                dir = 7;
            else
                dir = 6;
        }
        else if (heading.x > 0 && heading.z < 0)
        {
            if (slope > 2.4)
                dir = 5;
            else if (slope < 0.6)
                dir = 3;
            else
                dir = 4;
        }
        else if (heading.x < 0 && heading.z < 0)
        {
            if (slope > 2.4)
                dir = 1;
            else if (slope < 0.6)
                dir = 3;
            else
                dir = 2;
        }
        else if (heading.x < 0 && heading.z > 0)
        {
            if (slope > 2.4)
                dir = 1;
            else if (slope < 0.6)
                dir = 7;
            else
                dir = 8;
        }
        else if (heading.x == 0 && heading.z > 0)
            dir = 7;
        else if (heading.x == 0 && heading.z < 0)
            dir = 3;
        else if (heading.x > 0 && heading.z == 0)
            dir = 5;
        else if (heading.x < 0 && heading.z == 0)
            dir = 1;
        activeAnim.SetFloat("Dir", dir);
    }

    void Update()
    {
        if(doMove)
        {
            // 0.1 is the arrival radius. Velocity is overwritten every frame, so the figure moves
            // straight at 1.5 units/s and is re-aimed each frame.
            if((destination-transform.position).magnitude > 0.1)
            {
                Vector3 heading = (destination-transform.position).normalized;
                activeAnim.SetBool("run", true);
                GetComponent<Rigidbody>().velocity = heading*1.5f;
                FacingCharacter(heading);
            }
            else
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0f,0f,0f);
                activeAnim.SetBool("run", false);
                // The int faceDir is passed to the float Dir parameter.
                Facing(faceDir);
                doMove = false;
                // Deactivating stops Update, so the figure stays where it arrived until it is
                // enabled again.
                if(disappearAfterMove)
                    gameObject.SetActive(false);
            }
        }
    }
}
