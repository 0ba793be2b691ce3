/*
 * Every frame, including in edit mode, sets local scale to a percentage of the screen minus
 * padding in UIRoot units. Width goes on x and height goes on z, or on y when yIsZ is set; with
 * scaleHeight off and scaleHeightByWidth on, z takes the width formula's value.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class ResizeByScreen_WidthByHeight : MonoBehaviour {
	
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
	
	void Update () {
		CheckSize();
	}
	
	/// <summary>
	/// When started as a coroutine, runs CheckSize once after a quarter second.
	/// </summary>
	IEnumerator WaitAndCheckSize () {
		yield return new WaitForSeconds(0.25f);
		CheckSize();
	}
	
	public void CheckSize(){
		if(uiRoot== null){
			uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}
		
		// On a 1080 pixel high screen with activeHeight 720, percentWidth 0.5 on a 1920 wide
		// screen gives scale x 640 minus widthPadding.
		float curScale = (float)uiRoot.activeHeight/(float)Screen.height;
		scaleFactor = curScale;
		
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
	
	void ResizeMe(){
		Vector3 scalePos = transform.localScale;
		
		if(scaleWidth){
			scalePos.x = Screen.width*scaleFactor*percentWidth-widthPadding;
		}
		if(scaleHeight){
			if(yIsZ){
				scalePos.y = Screen.height*scaleFactor*percentHeight-heightPadding;
			} else {
				scalePos.z = Screen.height*scaleFactor*percentHeight-heightPadding;
			}
		}else if(scaleHeightByWidth){
			scalePos.z = Screen.width*scaleFactor*percentWidth-widthPadding;
			if(yIsZ){
				scalePos.y = scalePos.z;
			}
		}
		
		transform.localScale = scalePos;
	}
}
