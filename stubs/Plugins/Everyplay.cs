// Stand-in for the Everyplay recording plug-in: a recording flag; the sharing modal is logged.
using UnityEngine;

public static class Everyplay
{
	static bool recording;

	public static bool IsReadyForRecording() { return true; }
	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; Debug.Log("Everyplay: recording started"); }
	public static void StopRecording() { recording = false; Debug.Log("Everyplay: recording stopped"); }
	public static void ShowSharingModal() { Debug.Log("Everyplay: sharing modal shown"); }
}
