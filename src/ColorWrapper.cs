/*
 * Copies the public color onto the required UIWidget whenever it changes; Awake seeds lastColor,
 * so the starting value is not applied until the color first changes.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class ColorWrapper : MonoBehaviour {
    public Color color = Color.white;
    private Color lastColor;
    private UIWidget mWidget;
	
	void Awake(){
		mWidget = GetComponent<UIWidget> ();
        lastColor = color;
	}
	
	void Update () {
        if (lastColor != color)
        {
            mWidget.color = color;
            lastColor = color;
        }
	}
}
