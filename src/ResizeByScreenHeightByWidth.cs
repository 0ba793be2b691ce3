/*
 * Every frame, in edit mode too, sizes the object to a percentage of the screen minus padding in
 * UIRoot units, through a UIWidget's width and height if one is present and through local scale
 * otherwise. The widget lookup is repeated on each call, so adding or removing a UIWidget switches
 * the mode. With scaleHeight off and scaleHeightByWidth on, the height takes the width formula's
 * value.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ResizeByScreenHeightByWidth : MonoBehaviour {
	
	public bool scaleWidth = false;
	public float percentWidth = 1f;
	public int widthPadding = 0;
	public bool scaleHeight = false;
	public float percentHeight = 1f;
	public int heightPadding = 0;
	
	public bool scaleHeightByWidth = false;
	public bool yIsZ = false;
	
	private float scaleFactor;
	private UIRoot uiRoot;
	
	private UIWidget myWidget;
	private bool isWidget = true;
	
	void Update () {
		CheckSize();
	}
	
	public void CheckSize(){
		if(uiRoot== null){
			uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}
		
		if(GetComponent<UIWidget>() != null) {
			myWidget = GetComponent<UIWidget>();
			isWidget = true;
		} else {
			isWidget = false;
		}
		
		scaleFactor = (float)uiRoot.activeHeight/(float)Screen.height;
		
		if(isWidget) {
			if(scaleWidth){
				// A width mismatch returns early because ResizeMe rewrites the height as well.
				if(myWidget.width != Screen.width*scaleFactor*percentWidth-widthPadding){
					ResizeMe();
					return;
				}
			}
			if(scaleHeight){
				if(myWidget.height != Screen.height*scaleFactor*percentHeight-heightPadding){
					ResizeMe();
				}
			}
		} else {
			if(scaleWidth){
				if(transform.localScale.x != Screen.width*scaleFactor*percentWidth-widthPadding){
					ResizeMe();
					return;
				}
			}
			if(scaleHeight){
				if(transform.localScale.z != Screen.height*scaleFactor*percentHeight-heightPadding){
					ResizeMe();
				}
			}
		}
	}
	
	void ResizeMe(){
		if(isWidget) {
			if(scaleWidth){
				// Rounds to the nearest int, so 640.6 becomes 641.
				myWidget.width = Mathf.RoundToInt(Screen.width*scaleFactor*percentWidth-widthPadding);
			}
			if(scaleHeight){
				myWidget.height = Mathf.RoundToInt(Screen.height*scaleFactor*percentHeight-heightPadding);
			}else if(scaleHeightByWidth){
				myWidget.height = Mathf.RoundToInt(Screen.width*scaleFactor*percentWidth-widthPadding);
			}
		} else {
			Vector3 scalePos = transform.localScale;
			
			if(scaleWidth){
				scalePos.x = Screen.width*scaleFactor*percentWidth-widthPadding;
			}
			if(scaleHeight){
				// yIsZ puts the height on y and leaves z untouched.
				if(yIsZ){
					scalePos.y = Screen.height*scaleFactor*percentHeight-heightPadding;
				} else {
					scalePos.z = Screen.height*scaleFactor*percentHeight-heightPadding;
				}
			}else if(scaleHeightByWidth){
				// Runs only when scaleWidth triggered the resize, since CheckSize has no check of
				// its own for scaleHeightByWidth.
				scalePos.z = Screen.width*scaleFactor*percentWidth-widthPadding;
				if(yIsZ){
					scalePos.y = scalePos.z;
				}
			}
			
			transform.localScale = scalePos;
		}
	}
}
