/*
 * Sweeps linePositioner between ping_Line and pong_Line, taking lineSpeed seconds each way, and
 * flips scanLine by 180 degrees depending on whether it is moving down or up.
 */
using UnityEngine;

public class PauseScanline : MonoBehaviour {

	public Transform ping_Line;
	public Transform pong_Line;
	public Transform linePositioner;	
	public float lineSpeed = 5f;
	public float dotsSpeed = 1f;
	public UITexture scanLine;
	
	private float lastY;
	
	void Update () {
		linePositioner.transform.position = Vector3.Lerp(ping_Line.position, pong_Line.position, Mathf.PingPong(Time.time, lineSpeed)/lineSpeed);
		// Compares with last frame's local y, and an unchanged y counts as rising.
		if(linePositioner.localPosition.y < lastY){
			scanLine.transform.rotation = Quaternion.identity;
		}else{
			scanLine.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		}
		lastY = linePositioner.localPosition.y;
	}
}
