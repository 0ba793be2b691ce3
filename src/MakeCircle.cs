/*
 * When makeCircle is ticked, in edit mode too, lays the children out on a helix once and clears
 * the flag. Children are sorted by name, spaced evenly by index through loops turns of radius
 * girth, spread over height centred on zero, and then can be turned to face the parent or the
 * previous child.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MakeCircle : MonoBehaviour {
	
	public float girth = 5;
	public float height = 5;
	public float loops = 1;
	
	public bool makeCircle = false;

	public enum PointStyle
	{
		None,
		Center,
		Previous,
	}
	
	public PointStyle mPoint = PointStyle.None;
	
	void Start () {
	}
	
	void Update () {
		if(makeCircle){
			DOMATH();
			makeCircle = false;
		}
	}
	
	void DOMATH(){
		if(transform.childCount == 0){
			Debug.LogWarning("No Childrens :(");
			return;
		}else if(transform.childCount == 1){
			Debug.LogWarning("One Childrens. :(");
			return;
		}
		
		List<Transform> childrenTransform = new List<Transform>();
		for(int i=0; i<transform.childCount; i++){
			childrenTransform.Add(transform.GetChild(i));
		}

		childrenTransform.Sort(delegate(Transform x, Transform y) {
			return x.name.CompareTo(y.name);
		});
		
		for(int i=0; i<childrenTransform.Count; i++){
			// With 4 children and loops 1, percent is 0, 0.25, 0.5 and 0.75, so the points sit 90
			// degrees apart, y runs from -2.5 to 1.25 for height 5, and the last point never lands
			// on the first.
			float percent = (float)i/(float)childrenTransform.Count;
			float val = 1;
			Debug.Log(val);
			float x = val * girth * Mathf.Sin(2 * Mathf.PI * percent*loops);
			float z = val * girth * Mathf.Cos(2 * Mathf.PI * percent*loops);
			float y = height*(percent-0.5f);
			childrenTransform[i].localPosition = new Vector3(x, y, z);
		}
		
		for(int i=0; i<childrenTransform.Count; i++){
			switch (mPoint)
			{
			    case PointStyle.Center:
					childrenTransform[i].LookAt(transform);
			        break;
				case PointStyle.Previous:
					// The first child wraps around to face the last one, which closes the ring.
					int pre = i-1;
					if(pre < 0){
						pre = childrenTransform.Count-1;
					}
					childrenTransform[i].LookAt(childrenTransform[pre]);
					break;
			    default:
			        break;
			}
		}
	}
}
