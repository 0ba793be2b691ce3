/*
 * Deactivates a target object while this one is enabled and, if alsoEnableTargetOnDisable is set,
 * reactivates the target when this one is disabled. A missing target is only logged.
 */
using UnityEngine;

public class DisableOtherOnEnable : MonoBehaviour
{
    public GameObject targetToDisable;
    public bool alsoEnableTargetOnDisable = true;

    void OnEnable()
    {
        if (targetToDisable == null)
        {
            Debug.LogWarning("Target is null for: " + gameObject.name);
            return;
        }
        targetToDisable.SetActive(false);
    }

    void OnDisable()
    {
        if (targetToDisable == null)
        {
            Debug.LogWarning("Target is null for: " + gameObject.name);
            return;
        }

        if (alsoEnableTargetOnDisable)
        {
            targetToDisable.SetActive(true);
        }
    }
}
