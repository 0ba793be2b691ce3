/*
 * Activates the verticalObject set in portrait and the horizontalObject set in landscape, checking
 * on enable and every frame, also in the editor. h remembers whether the layout is currently
 * landscape, so the sets are only switched when the orientation flips.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrientationChangeGameObjects : MonoBehaviour 
{
	public GameObject [] verticalObject;
	public GameObject [] horizontalObject;

	bool h;

	void OnEnable () 
	{
		if(Screen.width > Screen.height)
		{
			h = true;
			foreach(GameObject g in verticalObject)
			{
				g.SetActive(false);
			}
			foreach(GameObject g in horizontalObject)
			{
				g.SetActive(true);
			}
		}
		else
		{
			h =false;
			foreach(GameObject g in verticalObject)
			{
				g.SetActive(true);
			}
			foreach(GameObject g in horizontalObject)
			{
				g.SetActive(false);
			}
		}
	}

	void Update()
	{
		// A square screen matches neither test here and leaves the current sets as they are, while
		// OnEnable treats a square screen as portrait.
		if(h && Screen.width < Screen.height)
		{
			h = false;
			foreach(GameObject g in verticalObject)
			{
				g.SetActive(true);
			}
			foreach(GameObject g in horizontalObject)
			{
				g.SetActive(false);
			}
		}

		if(!h && Screen.width > Screen.height)
		{
			h = true;
			foreach(GameObject g in verticalObject)
			{
				g.SetActive(false);
			}
			foreach(GameObject g in horizontalObject)
			{
				g.SetActive(true);
			}
		}
	}
}
