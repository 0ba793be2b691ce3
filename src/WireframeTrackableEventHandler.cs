/*
 * At Start, registers itself with the TrackableBehaviour on the same GameObject. On every tracking
 * state change it enables or disables all Renderer, Collider and WireframeBehaviour components on
 * this object and its children. DETECTED and TRACKED count as found, and every other status counts
 * as lost. The found and lost paths differ only in the value they write and the line they log.
 */
using UnityEngine;
using Vuforia;


/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class WireframeTrackableEventHandler : MonoBehaviour,
                                              ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    /// <summary>
    /// Set in Start. It stays null when this object has no TrackableBehaviour, and in that case the
    /// handler is never registered.
    /// </summary>
    TrackableBehaviour mTrackableBehaviour;

    #endregion // PRIVATE_MEMBER_VARIABLES



    #region UNTIY_MONOBEHAVIOUR_METHODS
    
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Unity's implicit bool conversion is false for a missing or destroyed component, so
        // registration is skipped rather than failing.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
    
    #endregion // UNTIY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // previousStatus is ignored, so a change from DETECTED to TRACKED runs the found path
        // again. Re-enabling components that are already on does no harm.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED )
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS



    #region PRIVATE_METHODS

    void OnTrackingFound()
    {
        // Passing true includes components on inactive children as well as on this object. Their
        // enabled flags are set even while their GameObjects are switched off.
        Renderer[] rendererComponents = 
                            GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = 
                            GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireframeBehaviourComponents =
                            GetComponentsInChildren<WireframeBehaviour>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = true;

        // Enable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = true;

        // Enable wireframe rendering:
        foreach (WireframeBehaviour component in wireframeBehaviourComponents)
            component.enabled = true;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }


    /// <summary>
    /// Mirrors OnTrackingFound, writing false to the same three component kinds.
    /// </summary>
    void OnTrackingLost()
    {
        Renderer[] rendererComponents = 
                            GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = 
                            GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireframeBehaviourComponents =
                            GetComponentsInChildren<WireframeBehaviour>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = false;

        // Disable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = false;

        // Disable wireframe rendering:
        foreach (WireframeBehaviour component in wireframeBehaviourComponents)
            component.enabled = false;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    #endregion // PRIVATE_METHODS
}
