/*
 * On click, activates every non-null object in show, then deactivates every non-null object in
 * hide.
 */
using UnityEngine;


public class AuthHideShow : MonoBehaviour 
{
	public GameObject[] hide;
	public GameObject[] show;
	
	void OnClick()
	{
		foreach(GameObject go in show)
		{
			if(go != null)
				go.SetActive(true);
		}
		
		foreach(GameObject go in hide)
		{
			if(go != null)
				go.SetActive(false);
		}
	}

}
