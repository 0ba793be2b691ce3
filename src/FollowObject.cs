/*
 * Copies target's position each frame, and its rotation too while followRotation is set.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour 
{
    public Transform target;
    public bool followRotation = true;
    void Update() 
    {
        transform.position = target.position;
        if (followRotation)
        {
            transform.rotation = target.rotation;
        }
    }
}
