/*
 * Each frame sweeps the sprite's fill from 0 to 1 and back, taking one second each way.
 */
using UnityEngine;

public class Filltweener : MonoBehaviour {
	private UISprite mySprite;
	
	void Awake () {
		mySprite = GetComponent<UISprite>();
	}
	
	void Update () {
		mySprite.fillAmount = Mathf.PingPong(Time.time, 1);
	}
}
