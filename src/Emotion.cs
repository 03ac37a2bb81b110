using UnityEngine;

/// <summary>
/// Shows child number emotionNum for one second, then hides itself and resets the index to 0.
/// </summary>
public class Emotion : MonoBehaviour
{
    public int emotionNum;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // emotionNum must be set before activation and be a valid child index.
        transform.GetChild(emotionNum).gameObject.SetActive(true);
        Invoke("DisableSelf", 1f);
    }

    private void DisableSelf()
    {
        transform.GetChild(emotionNum).gameObject.SetActive(false);
        gameObject.SetActive(false);
        emotionNum = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
