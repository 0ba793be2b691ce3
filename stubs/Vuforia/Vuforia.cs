// Stand-in for the Vuforia AR SDK (a device and tracker SDK): trackables whose status the host
// sets (a found target is placed in front of the AR camera, as the tracker moves targets), the
// camera device, trackers, hints, the factory hooks and the abstract behaviours the project's
// Vuforia scripts derive from. Nothing is tracked for real.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }

		const float DistanceFromCamera = 10f;
		/// <summary>Sideways offsets of the targets found at the same time, so that they do not overlap.</summary>
		static readonly float[] slotOffsets = { 0f, -6f, 6f, -12f, 12f };
		static readonly List<TrackableBehaviour> slots = new List<TrackableBehaviour>();
		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		public Status CurrentStatus { get; private set; }
		public string TrackableName { get { return name; } }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
			handler.OnTrackableStateChanged(CurrentStatus, CurrentStatus);
		}

		bool Found { get { return CurrentStatus == Status.TRACKED || CurrentStatus == Status.DETECTED || CurrentStatus == Status.EXTENDED_TRACKED; } }

		/// <summary>Used by the host: the AR camera finds (TRACKED) or loses (NOT_FOUND) this target.</summary>
		public void SetStatus(Status status)
		{
			Status previous = CurrentStatus;
			CurrentStatus = status;
			for (int i = 0; i < slots.Count; i++) if (slots[i] == null || !slots[i].Found) slots[i] = null;
			if (Found && !slots.Contains(this))
			{
				int free = slots.IndexOf(null);
				if (free < 0) slots.Add(this); else slots[free] = this;
			}
			Place();
			foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
		}

		/// <summary>While found, the tracker keeps the target in front of the AR camera, facing it.</summary>
		void Update() { Place(); }

		void Place()
		{
			if (!Found) return;
			var ar = FindObjectOfType(typeof(VuforiaAbstractBehaviour)) as VuforiaAbstractBehaviour;
			Camera cam = ar != null ? ar.GetComponentInChildren<Camera>() : Camera.main;
			if (cam == null) return;
			float side = slotOffsets[Math.Min(slots.IndexOf(this), slotOffsets.Length - 1)];
			transform.position = cam.transform.position + cam.transform.forward * DistanceFromCamera + cam.transform.right * side;
			transform.rotation = cam.transform.rotation * Quaternion.Euler(-90f, 0f, 0f);
		}
	}

	public class CameraDevice
	{
		public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

		public static readonly CameraDevice Instance = new CameraDevice();
		public bool Started { get; private set; }
		public CameraDirection Direction { get; private set; }

		public bool Init(CameraDirection direction) { Direction = direction; return true; }
		public bool Deinit() { Direction = CameraDirection.CAMERA_DEFAULT; return true; }
		public bool Start() { Started = true; Debug.Log("Device camera started: " + Direction); return true; }
		public bool Stop() { Started = false; return true; }
		/// <summary>
		/// The mode is ignored and true is always returned, while the real SDK returns false for a
		/// focus mode the device does not support.
		/// </summary>
		public bool SetFocusMode(FocusMode mode) { return true; }
	}

	public abstract class Tracker
	{
		public bool IsActive { get; private set; }
		public bool Start() { IsActive = true; return true; }
		public void Stop() { IsActive = false; }
	}
	public class ObjectTracker : Tracker { }
	public class MarkerTracker : Tracker { }

	public class TrackerManager
	{
		public static readonly TrackerManager Instance = new TrackerManager();
		readonly List<Tracker> trackers = new List<Tracker> { new ObjectTracker(), new MarkerTracker() };
		public T GetTracker<T>() where T : Tracker { return trackers.OfType<T>().FirstOrDefault(); }
	}

	public static class VuforiaUnity
	{
		public enum VuforiaHint { HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS }
		static readonly Dictionary<VuforiaHint, int> hints = new Dictionary<VuforiaHint, int>();
		public static bool SetHint(VuforiaHint hint, int value) { hints[hint] = value; return true; }
		public static int GetHint(VuforiaHint hint) { int v; return hints.TryGetValue(hint, out v) ? v : 0; }
	}

	public static class VuforiaRuntimeUtilities
	{
		public static bool IsVuforiaEnabled() { return true; }
		/// <summary>
		/// Always false here; the real SDK returns true while running in the Unity editor's play
		/// mode.
		/// </summary>
		public static bool IsPlayMode() { return false; }
	}

	[AttributeUsage(AttributeTargets.Method)] public sealed class FactorySetter : Attribute { }
	public interface IBehaviourComponentFactory { }
	public static class BehaviourComponentFactory { public static IBehaviourComponentFactory Instance { get; set; } }
	public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory { }

	public interface IUnityPlayer { }
	public class NullUnityPlayer : IUnityPlayer { }
	public class AndroidUnityPlayer : IUnityPlayer { }
	public class IOSUnityPlayer : IUnityPlayer { }
	public class PlayModeUnityPlayer : IUnityPlayer { }

	public class VuforiaAbstractBehaviour : MonoBehaviour
	{
		public void SetUnityPlayerImplementation(IUnityPlayer player) { }
	}

	/// <summary>Keeps the AR camera across scene loads; a copy in a later scene removes itself.</summary>
	public class KeepAliveAbstractBehaviour : MonoBehaviour
	{
		static KeepAliveAbstractBehaviour instance;
		void Awake()
		{
			if (instance != null && instance != this) { Destroy(gameObject); return; }
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public class DatabaseLoadBehaviour : MonoBehaviour
	{
		public void AddOSSpecificExternalDatasetSearchDirs() { Debug.Log("Dataset search dir: " + Application.persistentDataPath + "/QCAR"); }
	}

	public class WireframeBehaviour : MonoBehaviour { }
	public class MaskOutAbstractBehaviour : MonoBehaviour { public Material maskMaterial; }
	public class TurnOffAbstractBehaviour : MonoBehaviour { }
	public class MarkerAbstractBehaviour : TrackableBehaviour { }
	public class MultiTargetAbstractBehaviour : TrackableBehaviour { }
	public class ObjectTargetAbstractBehaviour : TrackableBehaviour { }
	public class WordAbstractBehaviour : TrackableBehaviour { }
	public class PropAbstractBehaviour : TrackableBehaviour { }
	public class SurfaceAbstractBehaviour : TrackableBehaviour { }
	public class VirtualButtonAbstractBehaviour : MonoBehaviour { }
	public class WebCamAbstractBehaviour : MonoBehaviour { }
	public class VideoTextureRendererAbstractBehaviour : MonoBehaviour { }
	public class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
	public class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
	public class TextRecoAbstractBehaviour : MonoBehaviour { }
	public class SmartTerrainTrackerAbstractBehaviour : MonoBehaviour { }
	public class ReconstructionAbstractBehaviour : MonoBehaviour { }
	public class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
}
