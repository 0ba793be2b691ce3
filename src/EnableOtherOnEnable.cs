/*
 * Activates a target object while this one is enabled and, if alsoDisableTargetOnDisable is set,
 * deactivates the target on disable. A missing target only logs a warning.
 */
using UnityEngine;

public class EnableOtherOnEnable : MonoBehaviour 
{
	public GameObject targetToEnable;
	public bool alsoDisableTargetOnDisable = true;
	
	void OnEnable()
	{
		if(targetToEnable == null)
		{
			Debug.LogWarning ("Target is null for: " + gameObject.name);
			return;
		}
		targetToEnable.SetActive(true);
	}
	
	void OnDisable()
	{
		if(targetToEnable == null)
		{
			Debug.LogWarning ("Target is null for: " + gameObject.name);
			return;
		}

		if(alsoDisableTargetOnDisable)
		{
			targetToEnable.SetActive(false);
		}
	}
}
