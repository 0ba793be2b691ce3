/*
 * Scales the object so that its width equals the screen width in UIRoot units times setScale, on
 * enable and whenever the screen width or setScale changes. A widget is resized through width and
 * height by the same factor, while any other object gets a uniform local scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleGraphic : MonoBehaviour {
	
	private UIRoot uir;
	private UIWidget widget;
	private float setWidth;

	private float mScale = 1f;
	public float setScale = 1f;
	
	void OnEnable () {
		uir = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		widget = GetComponent<UIWidget>();
		
		if(widget != null){
			transform.localScale = Vector3.one;
		}
		
		setWidth = Screen.width;
		
		UpdateScale();
	}
	
	// Update is called once per frame
	void Update () {
		if(setWidth != Screen.width || setScale != mScale){
			UpdateScale();
			setWidth = Screen.width;
			mScale = setScale;
		}
	}
	
	void UpdateScale(){
		// With activeHeight 720 and a 1080 by 1920 screen, endScale is 1280.
		float endScale = (float)uir.activeHeight/(float)Screen.height*(float)Screen.width;
		float getScale = 1f;
		if(widget != null) {
			getScale = endScale/widget.width*setScale;
			widget.width = (int)(widget.width*getScale);
			widget.height = (int)(widget.height*getScale);
		} else {
			getScale = endScale/transform.localScale.x*setScale;
			transform.localScale *= getScale;
		}	
	}
}
