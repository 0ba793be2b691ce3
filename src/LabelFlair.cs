/*
 * Pops a set of labels in one after another. OnEnable gathers and hides them, ScaleLabelsIn starts
 * the sequence only once per enable, and the coroutine scales each label up with a particle burst
 * and a rising audio pitch. Labels and pivots are paired by index after both are sorted by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LabelFlair : MonoBehaviour
{

    public GameObject labelParticle;
    public bool labelsScaledIn;

    public float waitForSeconds = 2.0f;
    public float timeBetweenLabels = 0.15f;

    List<GameObject> labels = new List<GameObject>();
    List<Transform> pivots = new List<Transform>();

    public float audioPitchMin = 0.8f, audioPitchMax = 1.2f;

    void OnEnable()
    {
        // Children are gathered only once, and later enables reuse the lists. Sorting is by
        // string, so label i meets pivot i only when both sets are named alike. There must be at
        // least as many pivots as labels.
        if (labels.Count == 0 || pivots.Count == 0)
        {
            labels = new List<GameObject>();
            pivots = new List<Transform>();

            foreach (Transform t in transform.Find("Labels"))
            {
                labels.Add(t.gameObject);
            }
            foreach (Transform t in transform.Find("Pivots"))
            {
                pivots.Add(t);
            }


            labels = labels.OrderBy(go => go.name).ToList();
            pivots = pivots.OrderBy(go => go.name).ToList();
        }
        foreach (GameObject g in labels)
        {
            g.transform.localScale = Vector3.one * 0.001f;

            // Removing a leftover tween keeps an interrupted pop-in from growing the label back
            // after it was shrunk.
            if (g.GetComponent<iTween>())
            {
                Destroy(g.GetComponent<iTween>());
            }
        }
        labelsScaledIn = false;
    }

    public void ScaleLabelsIn()
    {
        if (labelsScaledIn) return;
        labelsScaledIn = true;
        StartCoroutine(LabelsPopIn());
    }

    IEnumerator LabelsPopIn()
    {
        yield return null;
        yield return new WaitForSeconds(waitForSeconds);

        for (int i = 0; i < labels.Count; i++)
        {
            iTween.ScaleTo(labels[i], Vector3.one, 0.5f);
            //Instantiate the prefab that contains the particles and then destroy it after 2 seconds
            Destroy(Instantiate(labelParticle, pivots[i].position, pivots[i].rotation) as GameObject, 2.0f);


            audio.Stop();
            // Pitch climbs with the index but never reaches the max. With four labels and the
            // defaults it is 0.8, 0.9, 1.0 and 1.1.
            audio.pitch = Mathf.Lerp(audioPitchMin, audioPitchMax, ((float)i) / labels.Count);
            audio.Play();
            yield return new WaitForSeconds(timeBetweenLabels);
        }
    }
}
