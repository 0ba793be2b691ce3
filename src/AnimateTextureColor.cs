/*
 * Every frame, writes alpha into the alpha channel of targetRenderer's material color and leaves
 * red, green and blue unchanged.
 */
using UnityEngine;

public class AnimateTextureColor : MonoBehaviour {
	public float alpha;
	public Renderer targetRenderer;
	
	// Update is called once per frame
	void Update () {
		Color targetColor = targetRenderer.material.color;
		targetColor.a = alpha;
		targetRenderer.material.color = targetColor;
	}
}
