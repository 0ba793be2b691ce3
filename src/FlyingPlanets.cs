/*
 * Flies one randomly chosen planet at a time across the view without end. After a random pause it
 * activates a planet other than the last one shown, moves it in a straight line over a random
 * duration from a start point to that point mirrored through the origin, then deactivates it. The
 * start edge alternates: the left edge on the first pass, with a random height, then the top edge,
 * with a random x, and so on.
 */
using UnityEngine;
using System.Collections;

public class FlyingPlanets : MonoBehaviour {

	public GameObject[] planetPool;
	GameObject currentPlanet;
	
	public Transform topLeftCorner;
	
	bool topSpawn;
	
	public float timeBetweenMin = 1.5f;
	public float timeBetweenMax = 3.5f;
	
	public float tweenTimeMin = 4.5f;
	public float tweenTimeMax = 6.5f;
	
	// Use this for initialization
	void Start () {
		StartCoroutine( FlyingPlanetRoutine() ); 
	}
	
	IEnumerator FlyingPlanetRoutine() { 
		currentPlanet = planetPool[ Random.Range( 0, planetPool.Length ) ];// random.Range randomly srlects an integer between those two limits 
	while( true ) { 
		yield return new WaitForSeconds( Random.Range( timeBetweenMin, timeBetweenMax ) ); 
		
		GameObject selectedPlanet = planetPool[ Random.Range( 0, planetPool.Length ) ];
		
		// Draws again, one frame per try, until the pick differs from the last planet; the length
		// check keeps a one-planet pool from looping forever.
		while( selectedPlanet == currentPlanet && planetPool.Length > 1 ) {
			selectedPlanet = planetPool[ Random.Range( 0, planetPool.Length ) ];
			yield return null;
		}
		
		selectedPlanet.SetActive( true );
			currentPlanet = selectedPlanet;
			
			float tweenTime = Random.Range( tweenTimeMin, tweenTimeMax );
			float totalTweenTime = tweenTime;
			
			// Flipping before use means the first pass, with topSpawn starting false, spawns on
			// the left edge.
			topSpawn = !topSpawn;
			Vector3 startPos = new Vector3( topSpawn ? topLeftCorner.localPosition.x : Random.Range( topLeftCorner.localPosition.x, topLeftCorner.localPosition.x * -1 ), ( !topSpawn ? topLeftCorner.localPosition.y : Random.Range( topLeftCorner.localPosition.y, topLeftCorner.localPosition.y * -1 ) ), 0 );
			Vector3 endPos = new Vector3( startPos.x * -1, startPos.y * -1, 0 );
				 
			while( tweenTime > 0 ) {
				tweenTime -= Time.deltaTime;
				
				// t = 1 - remaining/total rises from 0 to 1; on the last frame tweenTime can go
				// below zero and t above 1, which Vector3.Lerp clamps to the end point.
				currentPlanet.transform.localPosition = Vector3.Lerp( startPos, endPos, 1 - tweenTime / totalTweenTime );
			yield return null;
			}
			
			currentPlanet.SetActive( false ); 
	}
}
}
