using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LabelsDepthSorting : MonoBehaviour {
	
    public int startDepth = 0;
    private int count;
    public bool refresh;
    private List<UIPanel> panels;
    // Do this at the beginning of the scene to find all panels.
    void Awake () {
			GetPanels ();
    }

    // Find all panels and stick them into a list.
    void GetPanels () {
			panels = new List<UIPanel>();
			panels.AddRange(gameObject.GetComponentsInChildren<UIPanel>()); //order is wildcard
			count = panels.Count; // record count, so we know to update
    }

    void Update () {
	if(refresh || (count != gameObject.GetComponentsInChildren<UIPanel>().Length)) {
			refresh = false;
			GetPanels(); // update the panels.
		}

		if(Viewer.i != null && Viewer.i.gameObject.activeSelf) {
			panels.Sort(delegate (UIPanel y, UIPanel x) { //compares floats, nothing stringy
				return x.transform.position.z.CompareTo(y.transform.position.z);
			});
		} else {
			panels.Sort(delegate (UIPanel x, UIPanel y) { //compares floats, nothing stringy
		       return Vector3.SqrMagnitude(Camera.main.transform.position-y.transform.position).CompareTo(Vector3.SqrMagnitude(Camera.main.transform.position-x.transform.position));
    	    });
		}
		
		// For each panel, tag on the new depth.
		for (int i = 0; i < panels.Count; i++) {
		        panels[i].depth = startDepth+i;
		}		
    }
}
