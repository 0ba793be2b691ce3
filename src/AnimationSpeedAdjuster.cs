/*
 * On Start, sets the speed of each named Animation state on animationObject to the speed at the
 * same index. The loop runs over the speeds array, so the names array must be at least as long.
 */
using UnityEngine;

public class AnimationSpeedAdjuster : MonoBehaviour {

	public GameObject animationObject;
	public string[] objectAnimationNames;
	public float[] objectAnimationSpeedAdjustments;


	// Use this for initialization
	void Start () 
	{
		for (int i = 0; i < objectAnimationSpeedAdjustments.Length; i++)
		{
			animationObject.animation[objectAnimationNames[i]].speed = 
				objectAnimationSpeedAdjustments[i];		
		}
	}
	
}
