/*
 * Sizes the object to a percentage of the screen minus padding, converted to UIRoot units, on
 * enable and every frame including edit mode. A clipped panel gets its clip size changed, a widget
 * without a panel gets its width and height changed, and any other object gets its local scale x
 * and z changed. The UIRoot is found once and kept in a static field that every instance shares.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResizeByScreen : MonoBehaviour {
	
	public bool scaleWidth = false;
	public float percentWidth = 1f;
	public int widthPadding = 0;
	public bool scaleHeight = false;
	public float percentHeight = 1f;
	public int heightPadding = 0;
	
	public bool zOne = false;
	
	public bool setHeightToWidth = false;
	public bool yIsZ = false;
	
	private float scaleFactor;
	
	private UIWidget widget;
	private UIPanel panel;
	private static UIRoot uiRoot;
	
	void OnEnable () {
		widget = GetComponent<UIWidget>();
		panel = GetComponent<UIPanel>();
		
		if(uiRoot == null){
			uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}
		
		// A panel takes priority over a widget on the same object.
		if(widget != null && panel == null){
			CheckSizeWidget();
		}else if(panel != null){
			CheckSizePanel();
		}else{
			CheckSize();
		}
	}
	
	// Update is called once per frame
	void Update () {		
		if(widget != null && panel == null){
			CheckSizeWidget();
		}else if(panel != null){
			CheckSizePanel();
		}else{
			CheckSize();
		}
		
		// setHeightToWidth overrides scaleHeight by clearing it every frame, so ResizeMe takes its
		// else branch.
		if(setHeightToWidth){
			scaleHeight = false;
		}
		
		// Widgets are sized through width and height, so the scale-only options are switched off.
		if(widget){
			setHeightToWidth = zOne = yIsZ = false;
		}
	}
	
	void CheckSize(){
		float curScale = (float)uiRoot.activeHeight/(float)Screen.height;
		scaleFactor = curScale;
		
		if(scaleWidth){
			// ResizeMe also rewrites the height, so a width mismatch returns without checking the
			// height.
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
			scalePos.z = Screen.height*scaleFactor*percentHeight-heightPadding;
			
			// With yIsZ, y copies the height value; zOne then forces z to 1, leaving the size on y
			// only.
			if(yIsZ){
				scalePos.y = scalePos.z;
			}
			if(zOne){
				scalePos.z = 1f;
			}
		}else if(setHeightToWidth){
			scalePos.z = Screen.width*scaleFactor*percentWidth-widthPadding;
			
			if(yIsZ){
				scalePos.y = scalePos.z;
			}
			if(zOne){
				scalePos.z = 1f;
			}
		}
		
		transform.localScale = scalePos;
	}
	
	void CheckSizeWidget(){
		float curScale = (float)uiRoot.activeHeight/(float)Screen.height;
		scaleFactor = curScale;
		
		if(scaleWidth){
			if(widget.width != Screen.width*scaleFactor*percentWidth-widthPadding){
				ResizeMeWidget();
			}
		}
		if(scaleHeight){
			if(widget.height != Screen.height*scaleFactor*percentHeight-heightPadding){
				ResizeMeWidget();
			}
		}
	}
	
	void ResizeMeWidget(){
		if(scaleWidth){
			// The cast truncates, so a target of 640.7 becomes 640.
			widget.width = (int)(Screen.width*scaleFactor*percentWidth-widthPadding);
		}
		if(scaleHeight){
			widget.height = (int)(Screen.height*scaleFactor*percentHeight-heightPadding);
		}
	}
	
	void CheckSizePanel(){
		float curScale = (float)uiRoot.activeHeight/(float)Screen.height;
		scaleFactor = curScale;
		// Only clipped panels change: z and w of clipRange are resized, while x and y keep their
		// values.
		if(panel.clipping != UIDrawCall.Clipping.None){
			Vector4 sArea = panel.clipRange;
			if(scaleWidth){
				sArea.z = Screen.width*curScale*percentWidth-widthPadding;
			}
			if(scaleHeight){
				sArea.w = Screen.height*curScale*percentHeight-heightPadding;
			}
			panel.clipRange = sArea;
		}
	}
}
