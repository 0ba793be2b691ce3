/*
 * On click, deactivates HideThese and then activates ShowThese, skipping null entries, so an
 * object in both lists ends up active.
 */
using UnityEngine;

public class HideShow : MonoBehaviour {
	public GameObject[] HideThese;
	public GameObject[] ShowThese;
	
	public void OnClick(){
		foreach(GameObject ob in HideThese){
			if(ob){
				ob.SetActive(false);
			}
		}
		
		foreach(GameObject ob in ShowThese){
			if(ob){
				ob.SetActive(true);
			}
		}		
	}
}
