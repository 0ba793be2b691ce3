using UnityEngine;

public class resetbutton : MonoBehaviour {

	// One call per click, easy to handle in one place
	void OnClick () 
	{		
		MainController.i.ResetAnimation();
	}
}
