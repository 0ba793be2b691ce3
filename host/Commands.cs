// The host's typed commands (see README): they feed touches, keys, tracking and screen changes to
// the engine stand-in, run frames, and print what an object shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Vuforia;

namespace Host
{
	/// <summary>
	/// Handles one typed line at a time. Every command that feeds input or changes the screen runs
	/// at least one frame afterwards, so scripts see the change before the next command.
	/// </summary>
	public class Commands
	{
		readonly TextWriter output;

		public Commands(TextWriter output) { this.output = output; }

		/// <summary>
		/// Invariant culture, so "0.5" parses the same under any machine locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command line; false for quit.</summary>
		public bool Execute(string line)
		{
			// Runs of spaces are dropped, so "  tap   Cover " gives the words tap and Cover.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			// rest keeps the inner spaces after the command word, which object paths such as "UI
			// Root/Options" need.
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try
			{
				switch (words[0])
				{
					case "quit": Engine.Quit(); return false;
					// Seconds become whole frames by rounding: if FrameTime were 0.02, wait 1
					// would run 50 frames.
					case "wait": Frames(Mathf.RoundToInt(F(words[1]) / Engine.FrameTime)); break;
					case "frames": Frames(int.Parse(words[1])); break;
					case "click":
						// Sends OnClick straight to the object without a touch, so it reaches
						// objects no camera sees; DontRequireReceiver keeps an object with no
						// handler from raising an error.
						Find(rest).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
						Frames(1);
						break;
					case "tap":
						// Exactly two numeric words are taken as screen coordinates; anything else
						// is an object path that ScreenPoint projects.
						Vector2 at = words.Length == 3 && IsNumber(words[1]) ? new Vector2(F(words[1]), F(words[2])) : ScreenPoint(Find(rest));
						Touch(new[] { at }, new[] { at });
						break;
					case "drag":
						var from = new Vector2(F(words[1]), F(words[2]));
						// drag x y dx dy moves one finger from (x, y) to (x + dx, y + dy).
						Touch(new[] { from }, new[] { from + new Vector2(F(words[3]), F(words[4])) });
						break;
					case "pinch":
						float d = F(words[1]) / 2f;
						var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
						// The fingers start |d| + 100 either side of the screen centre and each
						// moves d outward. pinch 100 gives d = 50 and a half-gap going from 150 to
						// 200; pinch -100 goes from 150 to 100, so neither finger comes closer
						// than 100 to the centre.
						var apart = new Vector2(Math.Abs(d) + 100, 0);
						Touch(new[] { c - apart, c + apart }, new[] { c - apart - new Vector2(d, 0), c + apart + new Vector2(d, 0) });
						break;
					case "key":
						// The key name must match a KeyCode member. An unknown name throws
						// ArgumentException, which becomes an error line below.
						Input.FeedKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
						Frames(1);
						break;
					case "type":
						int split = rest.Length;
						while (split > 0 && !Exists(rest.Substring(0, split))) split = rest.LastIndexOf(' ', split - 1);
						// If no prefix matches, split ends at -1, Math.Max turns it into an empty
						// path and Find throws. If the whole line matches, an empty string is
						// typed.
						Find(rest.Substring(0, Math.Max(split, 0))).GetComponent<UIInput>().value = split < rest.Length ? rest.Substring(split + 1) : string.Empty;
						Frames(1);
						break;
					case "track":
					case "lose":
						// Only the status changes here; the frame after it lets the tracking
						// handlers react.
						Find(rest).GetComponent<TrackableBehaviour>().SetStatus(words[0] == "track" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
						Frames(1);
						break;
					case "gyro":
						Input.gyro.attitude = new Quaternion(F(words[1]), F(words[2]), F(words[3]), F(words[4]));
						Frames(1);
						break;
					case "screen":
						Screen.width = int.Parse(words[1]);
						Screen.height = int.Parse(words[2]);
						// A screen wider than tall is LandscapeLeft; a square or taller screen is
						// Portrait.
						Screen.orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
						Frames(1);
						break;
					case "show": output.WriteLine(Show(Find(rest))); break;
					case "scene":
						output.WriteLine("scene " + Application.loadedLevelName + ": " + string.Join(", ", Engine.Roots.Select(r => r.name)));
						break;
					default: output.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
			{
				output.WriteLine("error: " + e.Message);
			}
			// Errors and unknown commands still return true; only quit ends input.
			return true;
		}

		static bool IsNumber(string s) { float f; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

		public static void Frames(int n)
		{
			// n of zero or less runs no frame.
			for (int i = 0; i < n; i++) Engine.RunFrame();
		}

		/// <summary>Fingers go down at start, move to end in a few frames, then lift.</summary>
		static void Touch(Vector2[] start, Vector2[] end)
		{
			const int steps = 5;
			// Fingers in start and end are paired by index. A tap with equal ends takes two frames
			// (down, up); a move adds five frames at 20%, 40%, 60%, 80% and 100% of the way, seven
			// in all.
			bool moves = !start.SequenceEqual(end);
			Input.Feed(start);
			Frames(1);
			for (int s = 1; moves && s <= steps; s++)
			{
				Input.Feed(start.Select((p, i) => Vector2.Lerp(p, end[i], s / (float)steps)).ToArray());
				Frames(1);
			}
			// Feeding no points lifts every finger, and the last frame delivers the release.
			Input.Feed();
			Frames(1);
		}

		static bool Exists(string path)
		{
			// Existence is tested by letting Find throw.
			try { Find(path); return true; }
			catch (ArgumentException) { return false; }
		}

		/// <summary>An object by scene path ("UI Root/Options/MusicToggle"), active or not.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			// Roots sharing the first name are tried in turn, and the first whose subtree holds
			// the rest of the path wins; a one-part path returns the root itself.
			foreach (GameObject root in Engine.Roots.Where(r => r.name == parts[0]))
			{
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null) return t.gameObject;
			}
			throw new ArgumentException("no object at " + path);
		}

		/// <summary>Where the object appears on screen: through the UI camera for widgets, else through the first camera that sees it (Camera.main first).</summary>
		public static Vector2 ScreenPoint(GameObject go)
		{
			// Anything under a UIRoot is treated as a widget and projected through the UI camera.
			if (go.transform.GetComponentInParents<UIRoot>() != null) return UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
			// Camera.main is put first, so it may appear twice; null and disabled cameras are
			// skipped.
			var cams = new[] { Camera.main }.Concat(UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()).Where(c => c != null && c.enabled);
			foreach (Camera cam in cams)
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				// A point counts only when it is in front of the camera (z > 0) and inside the
				// screen rectangle.
				if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) return p;
			}
			// If no camera sees it, Camera.main's projection is used, even off screen.
			return Camera.main.WorldToScreenPoint(go.transform.position);
		}

		static string Show(GameObject go)
		{
			var sb = new StringBuilder();
			// Three states: active; set active but under an inactive parent; or inactive itself.
			sb.Append(go.name).Append(go.activeInHierarchy ? " active" : go.activeSelf ? " active (parent inactive)" : " inactive");
			var label = go.GetComponent<UILabel>();
			if (label != null) sb.Append(" text=\"").Append(label.text).Append('"');
			var input = go.GetComponent<UIInput>();
			if (input != null) sb.Append(" input=\"").Append(input.value).Append('"');
			var toggle = go.GetComponent<UIToggle>();
			if (toggle != null) sb.Append(" value=").Append(toggle.value);
			var bar = go.GetComponent<UIProgressBar>();
			// UIToggle and UIProgressBar both print as value=, the bar with two decimals.
			if (bar != null) sb.Append(" value=").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
			var widget = go.GetComponent<UIWidget>();
			// A disabled widget component is reported as hidden, after its size and colour.
			if (widget != null) sb.Append(" size=").Append(widget.width).Append('x').Append(widget.height).Append(" color=").Append(widget.color).Append(widget.enabled ? "" : " hidden");
			var texture = go.GetComponent<UITexture>();
			if (texture != null && texture.mainTexture != null) sb.Append(" texture=").Append(texture.mainTexture.name);
			var rend = go.GetComponent<Renderer>();
			if (rend != null) sb.Append(" renderer=").Append(rend.enabled ? "on" : "off").Append(rend.sharedMaterial != null && rend.sharedMaterial.mainTexture != null ? " texture=" + rend.sharedMaterial.mainTexture.name : "");
			var audio = go.GetComponent<AudioSource>();
			if (audio != null) sb.Append(" audio=").Append(audio.clip != null ? audio.clip.name : "none").Append(audio.isPlaying ? " playing" : " stopped").Append(" volume=").Append(audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
			var cam = go.GetComponent<Camera>();
			if (cam != null) sb.Append(" camera=").Append(cam.enabled ? "on" : "off").Append(" fov=").Append(cam.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture));
			sb.Append(" position=").Append(go.transform.localPosition).Append(" rotation=").Append(go.transform.localRotation).Append(" scale=").Append(go.transform.localScale);
			if (go.transform.childCount > 0)
				sb.Append(" children=[").Append(string.Join(", ", go.transform.Cast<Transform>().Select(c => c.name + (c.gameObject.activeSelf ? "" : " (off)")))).Append(']');
			return sb.ToString();
		}
	}
}
