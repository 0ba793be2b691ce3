/*
 * Pops the listed objects into view: the first enable stores each object's scale and sets it to
 * zero, then after a delay a coroutine grows them back with a quadratic ease over scaleUpTime. A
 * later enable restarts the growth only if the last run did not reach 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScaleAssets : MonoBehaviour {

	public GameObject[] scaleObjects;
	public float percentile;
	public float delay = 1.75f;
	public float scaleUpTime = 1f;
	
	private Dictionary<GameObject, Vector3> scales = new Dictionary<GameObject, Vector3>();
	private bool firstEnable;
	
	void OnEnable () 
	{
        // Scales are recorded only once, so re-enabling never stores the zero scale as the target.
        if(firstEnable) { if(percentile < 1) StartCoroutine(DoMathCo()); return; }
        firstEnable = true;

		scales = new Dictionary<GameObject, Vector3>();
		foreach(GameObject go in scaleObjects) 
		{
			scales.Add(go, go.transform.localScale);
			go.transform.localScale = Vector3.zero;			
		}
		
		StartCoroutine(DoMathCo());
	}
	
	IEnumerator DoMathCo ()
	{
		yield return new WaitForSeconds(delay);
		percentile = 0;
		float startTime = Time.timeSinceLevelLoad;

		while(percentile < 1)
		{
			percentile = (Time.timeSinceLevelLoad - startTime) / scaleUpTime;
			// Squaring eases in: halfway through scaleUpTime the objects are at 0.25 of full size.
			percentile = percentile * percentile;
			
			foreach(GameObject go in scaleObjects) 
			{
				go.transform.localScale = percentile * scales[go];
			}
			yield return null;
		}
		// The last loop value can pass 1, so each object is snapped to its stored scale.
		foreach(GameObject go in scaleObjects) 
		{
			go.transform.localScale = scales[go];
		}
	}
}
