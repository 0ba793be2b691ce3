// Stand-in for the game engine's (UnityEngine) application services: Application (scene loading,
// paths, OpenURL, screenshots), Screen, Time on the simulated clock, Input fed by the host,
// PlayerPrefs in a file, Debug log, WWW for local files, SystemInfo, Handheld, RenderSettings,
// Physics ray picking against collider boxes, and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { English, German }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum KeyCode { None = 0, Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7 }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Application
	{
		static string dataPath;
		/// <summary>A setting: a folder under the working directory unless the host or a test points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>The device's language; a test may set it.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		/// <summary>The level loads at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name, null); }
		public static void LoadLevel(int index) { Engine.LoadLevel(Engine.SceneName(index), null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.LoadLevel(name, op); return op; }

		/// <summary>The OS would open the URL; here it is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>The renderer would grab the screen; here a blank PNG of the screen size is written.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			var tex = new Texture2D(Screen.width, Screen.height);
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), tex.EncodeToPNG());
			Debug.Log("Screenshot: " + fileName);
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return Engine.time; } }
		public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }
	}

	public class Gyroscope
	{
		public bool enabled;
		/// <summary>Fed by the host; at start the device is held upright.</summary>
		public Quaternion attitude = Quaternion.Euler(90f, 0f, 0f);
	}

	/// <summary>Mouse or first touch, and keys, as the host feeds them for the next frame.</summary>
	public static class Input
	{
		static bool button, buttonBefore;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>(), keysFed = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static readonly Gyroscope gyro = new Gyroscope();
		/// <summary>Fed by the host: the positions of the touching fingers (none, one or two).</summary>
		public static Vector2[] touches = new Vector2[0];

		/// <summary>Used by the host: touch positions for the next frame (none lifts the finger).</summary>
		public static void Feed(params Vector2[] fingers)
		{
			touches = fingers;
			if (fingers.Length > 0) mousePosition = fingers[0];
		}
		/// <summary>Used by the host: a key held for the next frame.</summary>
		public static void FeedKey(KeyCode key) { keysFed.Add(key); }

		internal static void BeginFrame()
		{
			buttonBefore = button;
			button = touches.Length > 0;
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			keys.Clear();
			keys.UnionWith(keysFed);
			keysFed.Clear();
		}

		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && button && !buttonBefore; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !button && buttonBefore; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
	}

	/// <summary>Preferences kept as lines of key, kind and value in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where the log goes; the host prints it, a test may collect it.</summary>
		public static Action<LogType, string> logger = (type, message) => Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
		public static void Log(object message) { logger(LogType.Log, message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { logger(LogType.Warning, message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { logger(LogType.Error, message == null ? "Null" : message.ToString()); }
		public static void LogException(Exception e) { logger(LogType.Exception, e.ToString()); }
	}

	/// <summary>Reads file:// URLs and plain paths at once; any other URL answers with an error (no network here).</summary>
	public class WWW
	{
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://")) error = "Could not resolve host: no network";
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else bytes = File.ReadAllBytes(path);
		}

		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (bytes != null) tex.LoadImage(bytes); }
		public void Dispose() { bytes = null; }

		public static string EscapeURL(string s)
		{
			var sb = new System.Text.StringBuilder();
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if (char.IsLetterOrDigit(c) && b < 128 || "-_.".IndexOf(c) >= 0) sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "Host PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceUniqueIdentifier { get { return "host-device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int maxTextureSize { get { return 4096; } }
		/// <summary>A setting: the host says whether the device has a gyroscope.</summary>
		public static bool supportsGyroscope = true;
	}

	public static class Handheld
	{
		/// <summary>The device would play the movie full screen; here it is logged.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public static class RenderSettings { public static bool fog; }

	/// <summary>The renderer would draw; nothing is drawn here.</summary>
	public static class Graphics { public static void DrawTexture(Rect screenRect, Texture texture) { } }

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(builtIn, layerName); }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray) { return RaycastAll(ray).Length > 0; }
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			RaycastHit[] hits = RaycastAll(ray);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>Every enabled collider on an active object whose box the ray crosses, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Find(typeof(Collider), false))
			{
				if (!c.enabled) continue;
				Matrix4x4 toLocal = c.transform.worldToLocalMatrix;
				Vector3 o = toLocal.MultiplyPoint(ray.origin), d = toLocal.MultiplyVector(ray.direction);
				Vector3 min = c.BoxCenter - c.BoxSize * 0.5f, max = c.BoxCenter + c.BoxSize * 0.5f;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = o[i] < min[i] || o[i] > max[i]; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || far < Math.Max(near, 0f)) continue;
				Vector3 point = c.transform.localToWorldMatrix.MultiplyPoint(o + d * Math.Max(near, 0f));
				hits.Add(new RaycastHit { collider = c, point = point, distance = Vector3.Distance(ray.origin, point) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b) { }
	}
}
