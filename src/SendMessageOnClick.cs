/*
 * On click, or on Escape when TriggerOnEscape is set, sends messageToSend to target, and a missing
 * receiver is not an error.
 */
using UnityEngine;

public class SendMessageOnClick : MonoBehaviour {
	
	public bool TriggerOnEscape = false;
	public GameObject target;
	public string messageToSend;
	
	void Update () {
		if(TriggerOnEscape && Input.GetKeyDown(KeyCode.Escape)){
			OnClick();
		}
	}
	
	void OnClick(){
		if(target){
			target.SendMessage(messageToSend, SendMessageOptions.DontRequireReceiver);
		}
	}
}
