// Helpers the host's scene builders use: objects, widgets, buttons wired the way the scripts
// expect, and blank placeholder art (textures, clips, prefabs).
using System;
using UnityEngine;

namespace Host
{
	public static class Kit
	{
		public static GameObject Node(string name, GameObject parent, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		public static GameObject Node(string name, GameObject parent, Vector3 localPosition, params Type[] components)
		{
			GameObject go = Node(name, parent, components);
			go.transform.localPosition = localPosition;
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		public static GameObject Off(GameObject go) { go.SetActive(false); return go; }

		/// <summary>The UI root at 2 / activeHeight scale with its orthographic UI camera.</summary>
		public static GameObject UIRoot()
		{
			// above the 3D world (200 up, where GyroCameraController expects it), so that rays through the UI camera meet only widgets
			GameObject root = Node("UI Root", null, new Vector3(0, 200, 0), typeof(UIRoot));
			root.transform.localScale = Vector3.one * (2f / root.GetComponent<UIRoot>().activeHeight);
			GameObject cam = Node("Camera", root, new Vector3(0, 0, -500), typeof(Camera), typeof(UICamera));
			cam.GetComponent<Camera>().orthographic = true;
			cam.GetComponent<Camera>().orthographicSize = 1f;
			cam.GetComponent<Camera>().depth = 1;
			return root;
		}

		public static UILabel Label(string name, GameObject parent, Vector3 pos, string text)
		{
			UILabel l = Node(name, parent, pos, typeof(UILabel)).GetComponent<UILabel>();
			l.text = text;
			return l;
		}

		public static LanguageText Translated(string name, GameObject parent, Vector3 pos, string key)
		{
			UILabel l = Label(name, parent, pos, key);
			LanguageText t = Add<LanguageText>(l.gameObject);
			t.key = key;
			return t;
		}

		/// <summary>A widget with a collider of its size, so taps and clicks reach it.</summary>
		public static GameObject Widget<T>(string name, GameObject parent, Vector3 pos, int w, int h) where T : UIWidget
		{
			GameObject go = Node(name, parent, pos, typeof(T));
			go.GetComponent<T>().width = w;
			go.GetComponent<T>().height = h;
			Add<BoxCollider>(go).size = new Vector3(w, h, 1);
			return go;
		}

		/// <summary>A button whose UIButton calls method on target (the public handlers that read UIButton.current).</summary>
		public static GameObject Button(string name, GameObject parent, Vector3 pos, MonoBehaviour target, string method)
		{
			GameObject go = Widget<UISprite>(name, parent, pos, 160, 60);
			Add<UIButton>(go).onClick.Add(new EventDelegate(target, method));
			return go;
		}

		/// <summary>A button that sends a message to target with SendMessageOnClick (private handlers).</summary>
		public static GameObject SendButton(string name, GameObject parent, Vector3 pos, GameObject target, string message)
		{
			GameObject go = Widget<UISprite>(name, parent, pos, 160, 60);
			SendMessageOnClick s = Add<SendMessageOnClick>(go);
			s.target = target;
			s.messageToSend = message;
			return go;
		}

		/// <summary>A widget whose HideShow hides some objects and shows others on click.</summary>
		public static GameObject Switch(string name, GameObject parent, Vector3 pos, GameObject[] hide, GameObject[] show)
		{
			HideShow go = Add<HideShow>(Widget<UISprite>(name, parent, pos, 160, 60));
			go.HideThese = hide;
			go.ShowThese = show;
			return go.gameObject;
		}

		public static GameObject Toggle(string name, GameObject parent, Vector3 pos, MonoBehaviour target, string method)
		{
			GameObject go = Widget<UISprite>(name, parent, pos, 80, 80);
			UIToggle t = Add<UIToggle>(go);
			if (target != null) t.onChange.Add(new EventDelegate(target, method));
			return go;
		}

		public static Texture2D Texture(string name)
		{
			return new Texture2D(4, 4) { name = name };
		}

		public static AudioClip Clip(string name, float seconds)
		{
			return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false);
		}

		public static Material Material(Texture tex)
		{
			return new Material(Shader.Find("Unlit/Texture")) { mainTexture = tex };
		}

		public static GameObject Quad(string name, GameObject parent, Vector3 pos, Texture tex)
		{
			GameObject go = Node(name, parent, pos, typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<Renderer>().sharedMaterial = Material(tex);
			return go;
		}
	}
}
