/*
 * At start, gives each mesh under this object a convex MeshCollider and a Rigidbody, turns off
 * collisions between the pieces, and pushes them apart with an explosion impulse centered on this
 * object.
 */
using UnityEngine;

public class ShatterMaker : MonoBehaviour
{
    void Start()
    {
        MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
        
        foreach(MeshRenderer rend in rends)
        {            
            MeshCollider mc = rend.gameObject.AddComponent<MeshCollider>();
            mc.convex = true;

            rend.gameObject.AddComponent<Rigidbody>();
        }

        foreach (MeshRenderer rend in rends)
        {
            foreach (MeshRenderer subRend in rends)
            {
                Physics.IgnoreCollision(rend.collider, subRend.collider);
            }
            // Force 100, radius 15 and upwards modifier 15, applied as an impulse.
            rend.rigidbody.AddExplosionForce(100, transform.position, 15, 15, ForceMode.Impulse);
        }
    }
}
