/*
 * Pulses the light between 0.5 and 3.5 intensity; the square root makes it climb fast, for example
 * 0.25 into the ping-pong gives 2.0.
 */
using UnityEngine;

public class FlickeringLight : MonoBehaviour {
	void Update () {
	light.intensity = Mathf.Lerp(0.5f, 3.5f, Mathf.Sqrt(Mathf.PingPong(Time.time, 1)));
	}
}
