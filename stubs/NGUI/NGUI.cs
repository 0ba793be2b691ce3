// Stand-in for the NGUI widget kit: widgets hold what the scripts read and write; toggles, buttons
// and sliders call their delegate lists with `current` set; UICamera turns a tap on a collider
// into OnClick, as NGUI does. Own code, only the members the scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>A script method to call, by target and name, as wired in a scene.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.target == null) continue;
			MethodInfo m = d.target.GetType().GetMethod(d.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m.Invoke(d.target, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget { public string text = string.Empty; }

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	public float alpha = 1f;
	public UIDrawCall.Clipping clipping;
	public Vector4 clipRange;
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the content back to its start.</summary>
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	/// <summary>Setting a new value calls onChange with current set; in a group, checking one clears the others.</summary>
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (value && group != 0)
				foreach (UIToggle other in FindObjectsOfType(typeof(UIToggle)).Cast<UIToggle>())
					if (other != this && other.group == group) other.value = false;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value) return;
		value = !value;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string text = string.Empty;
	/// <summary>The text, shown by the input's label.</summary>
	public string value { get { return text; } set { text = value; if (label != null) label.text = value; } }
}

/// <summary>Turns a tap (a touch that goes down and up on the same collider without moving far) into OnClick on it.</summary>
public class UICamera : MonoBehaviour
{
	static Vector2 downAt;
	static bool moved;
	static GameObject pressed;

	public static Camera mainCamera
	{
		get
		{
			UICamera ui = FindObjectsOfType(typeof(UICamera)).Cast<UICamera>().FirstOrDefault(c => c.enabled);
			return ui != null ? ui.camera : null;
		}
	}

	/// <summary>The nearest collider under the touch that a UI camera sees.</summary>
	static GameObject Hit()
	{
		foreach (UICamera ui in FindObjectsOfType(typeof(UICamera)).Cast<UICamera>().Where(c => c.enabled && c.camera != null && c.camera.enabled).OrderByDescending(c => c.camera.depth))
		{
			RaycastHit hit;
			if (Physics.Raycast(ui.camera.ScreenPointToRay(Input.mousePosition), out hit)) return hit.collider.gameObject;
		}
		return null;
	}

	internal static void ProcessFrame()
	{
		if (Input.GetMouseButtonDown(0)) { downAt = Input.mousePosition; moved = false; pressed = Hit(); }
		if (Input.GetMouseButton(0) && Vector2.Distance(downAt, Input.mousePosition) > 10f) moved = true;
		if (Input.GetMouseButtonUp(0) && !moved && pressed != null && Hit() == pressed)
			pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	static AudioSource source;

	/// <summary>Plays the clip on one shared audio source, kept across scenes, and returns it.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null) return null;
		if (source == null)
		{
			var go = new GameObject("NGUITools sound");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return source;
	}
}
