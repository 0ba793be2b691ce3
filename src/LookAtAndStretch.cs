using UnityEngine;

/*
Goal: have a cylinder object with known scale that always looks at a target.
Scale it along z to touch the target. Create a thickness that is not affected by distance.
*/

[ExecuteInEditMode]
public class LookAtAndStretch : MonoBehaviour {
	public Transform target;
	public float localThickness = 1;
	void OnEnable(){ // OK to be here
		Set();
	}
	void LateUpdate(){ // OK to be here
		Set();
	}
	void Set(){
		if(target == null) return;
		transform.LookAt(target); // point towards target
		Vector3 zScale = new Vector3(localThickness,localThickness,1);
		zScale.z = (target.transform.position-transform.position).magnitude;
		if(transform.localScale != transform.lossyScale) { // need to adjust for parent scaling
			zScale.z /= transform.lossyScale.z/transform.localScale.z;	
		}	
		transform.localScale = zScale;
	}
}
