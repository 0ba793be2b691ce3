/*
 * Every frame, copies widget's alpha onto this object's UIWidget, or one minus it when inverse is
 * set, so 0.3 becomes 0.7.
 */
using UnityEngine;

public class CopyAlpha : MonoBehaviour {
	public UIWidget widget;
	
	private UIWidget mWidget;
	
	public bool inverse = false;
	
	// Use this for initialization
	void Start () {
		mWidget = GetComponent<UIWidget> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (inverse) {
			mWidget.alpha = 1 - widget.alpha;
		} else {
			mWidget.alpha = widget.alpha;
		}
	}
}
