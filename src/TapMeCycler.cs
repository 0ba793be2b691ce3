/*
 * Moves a hint object from target to target forever, with a squash and release at each stop.
 */
using UnityEngine;
using System.Collections;

public class TapMeCycler : MonoBehaviour
{
    public GameObject tapMe;
    public Transform[] tapTargets;
    private int tapTargetsIndex;
    public float timeBetweenTaps = 1.0f;

    void OnEnable()
    {
        StartCoroutine(TapCycle());
    }

    IEnumerator TapCycle()
    {
        yield return null;

        while (true)
        {
            // The index advances before use, so the first move goes to target 1, or target 0 when
            // there is only one. Each cycle takes 1 + 0.25 + 0.25 + timeBetweenTaps seconds, which
            // is 2.5 with the default.
            tapTargetsIndex++;
            if (tapTargetsIndex >= tapTargets.Length) tapTargetsIndex = 0;

            iTween.MoveTo(tapMe, iTween.Hash(
             "position", tapTargets[tapTargetsIndex].position,
             "time", 1f,
             "isLocal", false));
            yield return new WaitForSeconds(1.0f);

            iTween.ScaleTo(tapMe, Vector3.one * 0.75f, 0.25f);
            yield return new WaitForSeconds(0.25f);

            iTween.ScaleTo(tapMe, Vector3.one, 0.25f);
            yield return new WaitForSeconds(0.25f);

            yield return new WaitForSeconds(timeBetweenTaps);
        }
    }
}
