/*
 * Static beep player: Awake copies the clip, so PlayBeep only has a clip to play after Awake has
 * run.
 */
using UnityEngine;

public class TrackingBeep : MonoBehaviour {
	public AudioClip beep;
	static AudioClip internal_beep;
	
	void Awake () {
		internal_beep = beep;
	}
	public static void PlayBeep()
	{
		NGUITools.PlaySound (internal_beep);
	}
}
