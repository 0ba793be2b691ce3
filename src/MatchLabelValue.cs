/*
 * Copies the target label's text into this label every frame, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class MatchLabelValue : MonoBehaviour {
	public UILabel targetLabel; //what to match
	
	UILabel myLabel;
	
	void Awake()
	{
		myLabel = GetComponent<UILabel>();
	}
	
	void Update () {
		if(myLabel.text != targetLabel.text)
		{
			myLabel.text = targetLabel.text;
		}
	}
}
