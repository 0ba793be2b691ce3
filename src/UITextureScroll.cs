using UnityEngine;

/// <summary>
/// Apply to a renderer's gameobject to animate its _MainTexture material property
/// Use this script as a template for submitting modifications (if you have any).
/// </summary>

[RequireComponent(typeof(UITexture))]
public class UITextureScroll : MonoBehaviour {
	
	// Vector to scroll in.
	public Vector2 scrollAmount;
	
	private UITexture myTexture;
	
	/// <summary>
	/// called at first frame.  Fails if scrollAmount are 0.
	/// </summary>
	void Start () {
		if(scrollAmount == Vector2.zero) {
			enabled = false;
		}
		myTexture = GetComponent<UITexture>();
	}
	
	/// <summary>
	/// Updates the material the object has.
	/// </summary>
	void Update () {		
		Vector2 offset = new Vector2(myTexture.uvRect.x, myTexture.uvRect.y);
		offset += scrollAmount*Time.deltaTime;
		
		//keeps within 0-1 for both x and y
		if(offset.x > 1){ offset.x -= 1; }
		if(offset.x < 0){ offset.x += 1; }
		if(offset.y > 1){ offset.y -= 1; }
		if(offset.y < 0){ offset.y += 1; }		
		
		myTexture.uvRect = new Rect(offset.x, offset.y, myTexture.uvRect.width, myTexture.uvRect.height);
	}
	
	public void ManualScroll(Vector2 manualScroll){
		Vector2 offset = new Vector2(myTexture.uvRect.x, myTexture.uvRect.y);
		offset += manualScroll*Time.deltaTime;
		
		//keeps within 0-1 for both x and y
		if(offset.x > 1){ offset.x -= 1; }
		if(offset.x < 0){ offset.x += 1; }
		if(offset.y > 1){ offset.y -= 1; }
		if(offset.y < 0){ offset.y += 1; }		
		
		myTexture.uvRect = new Rect(offset.x, offset.y, myTexture.uvRect.width, myTexture.uvRect.height);
	}

}
