/*
 * On every enable, shows a random funFacts entry in the label.
 */
using UnityEngine;

public class FunFactRandomizer : MonoBehaviour {
	
	public UILabel funFactLabel;
	
	public string[] funFacts;
	
	void OnEnable () {
		funFactLabel.text = funFacts[Random.Range(0, funFacts.Length)];
	}
}
