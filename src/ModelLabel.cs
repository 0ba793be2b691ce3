/*
 * Keeps a label in place when its model is removed: Start moves the label up to its grandparent
 * and remembers the old parent, and Update destroys the label once that parent is gone.
 */
using UnityEngine;

public class ModelLabel : MonoBehaviour {

    private GameObject  myActiveObject;



	void Start ()
    {
        myActiveObject = transform.parent.gameObject;
        transform.parent = transform.parent.parent;
	}
	
	void Update () 
    {
        if(myActiveObject == null)
        {
            Destroy(gameObject);
        }
	}
}
