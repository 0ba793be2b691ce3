using UnityEngine;

/// <summary>
/// Apply to a renderer's gameobject to animate its _MainTexture material property
/// Use this script as a template for submitting modifications (if you have any).
/// </summary>

public class MaterialScroller : MonoBehaviour {
	
	// Vector to scroll in.
	public Vector2 scrollAmount;
	
	/// <summary>
	/// called at first frame.  Fails if scrollAmount are 0.
	/// </summary>
	void Start () {
		if(scrollAmount == Vector2.zero) {
			enabled = false;
		}
	}
	
	/// <summary>
	/// Updates the material the object has.
	/// </summary>
	void Update () {
		Vector2 offset = renderer.material.mainTextureOffset;
		offset += scrollAmount*Time.deltaTime;
		//keeps within 0-1 for both x and y
		if(offset.x > 1){ offset.x -= 1; }
		if(offset.x < 0){ offset.x += 1; }
		if(offset.y > 1){ offset.y -= 1; }
		if(offset.y < 0){ offset.y += 1; }		
		renderer.material.mainTextureOffset = offset;
	}
	
	/// <summary>
	/// Changes the scroll amount.
	/// </summary>
	/// <param name='_newAmount'>
	/// _New amount.
	/// </param>
	void ChangeScrollAmount(Vector2 _newAmount) {
		scrollAmount = _newAmount;
	}
}
