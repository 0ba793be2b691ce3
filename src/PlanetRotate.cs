/*
 * Spins the object by rotateAmount degrees per second, in local or world space.
 */
using UnityEngine;

public class PlanetRotate : MonoBehaviour {
    public Vector3 rotateAmount;
    public bool isLocal = true;
	void Update ()
    {
        transform.Rotate(rotateAmount * Time.deltaTime, isLocal ? Space.Self : Space.World);
	}
}
