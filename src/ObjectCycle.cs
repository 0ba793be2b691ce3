/*
 * Shows one of CycleObjects at a time, moves to the next every cycleTime seconds, and wraps back
 * to the first. cycleIndex survives disable and enable, so re-enabling resumes at the last object
 * shown. A click with dismissOnClick set resets the cycle to the first object and deactivates this
 * object.
 */
using UnityEngine;

public class ObjectCycle : MonoBehaviour 
{
    public GameObject[] CycleObjects;
    public float cycleTime = 1f;
    public bool dismissOnClick;
    float cycleTimeCache;
    int cycleIndex;

    void OnEnable()
    {
        foreach(GameObject go in CycleObjects)
        {
            go.SetActive(false);
        }
        // Needs at least one element; the index is the one kept from the previous enable.
        CycleObjects[cycleIndex].SetActive(true);
        cycleTimeCache = Time.time;
    }

    void Update()
    {
        if (Time.time - cycleTimeCache > cycleTime)
        {
            cycleIndex++;
            if (cycleIndex >= CycleObjects.Length) cycleIndex = 0;
            foreach(GameObject go in CycleObjects)
            {
                go.SetActive(false);
            }
            CycleObjects[cycleIndex].SetActive(true);
            cycleTimeCache = Time.time;
        }
    }

    void OnClick()
    {
        if(dismissOnClick)
        {
            foreach(GameObject go in CycleObjects)
            {
                go.SetActive(false);
            }
            CycleObjects[0].SetActive(true);
            cycleIndex = 0;
            gameObject.SetActive(false);
        }
    }

}
