/*
 * Keeps the object at a fraction of the screen size, converted to UIRoot units, checking on enable
 * and every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionByScreen : MonoBehaviour {
	
	public bool setX = false;
	public float positionByX = 0f;
	public int offsetX = 0;
	public bool setY = false;
	public float positionByY = 0f;
	public int offsetY = 0;
	
	public bool keepUpdating = false;
	
	private UIRoot uiRoot;
	private float scaleFactor;
	
	void Start () {
	}
	
	void OnEnable () {
		CheckPosition();
	}
	
	// Update is called once per frame
	void Update () {
		CheckPosition();
	}
	
	void CheckPosition(){
		if(uiRoot == null){
			uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		}
		
		// With activeHeight 720 on a 1080 pixel high screen the factor is 0.667, so positionByX
		// 0.5 on a 1920 wide screen gives x 640 plus offsetX.
		float curScale = (float)uiRoot.activeHeight/(float)Screen.height;
		scaleFactor = curScale;
		
		// A mismatch on either axis calls RePosition, which still writes only the axes whose set
		// flag is on.
		if(transform.localPosition.x != Screen.width*positionByX*scaleFactor+offsetX){
			RePosition();
		}else if(transform.localPosition.y != Screen.height*positionByY*scaleFactor+offsetY){
			RePosition();
		}
	}
	
	void RePosition(){
		Vector3 tempPos = transform.localPosition;
		
		if(setX){
			tempPos.x = Screen.width*positionByX*scaleFactor+offsetX;
		}
		if(setY){
			tempPos.y = Screen.height*positionByY*scaleFactor+offsetY;
		}
		
		transform.localPosition = tempPos;
	}
}
