/*
 * Component whose Start and Update are empty, so it has no runtime behaviour.
 */
using UnityEngine;

public class ArrowLuncher : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
