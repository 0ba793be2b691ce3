// Stand-in for the game engine's (UnityEngine) assets: textures with real PNG bytes (through the
// BigGustave package), materials, shaders, audio clips, text assets, and Resources, which loads
// assets the host registered and files in the output Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// Does nothing in this stub; in Unity, Apply uploads the texture's pixel changes to the
		/// graphics card.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					builder.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, y);
				}
			return builder.Save();
		}
		static byte B(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		/// <summary>Replaces size and pixels with the PNG's; false for bytes that are no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			width = png.Width;
			height = png.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, y);
					pixels[(height - 1 - y) * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			return true;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name in this stub, unlike Unity, which gives null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		public int renderQueue = 2000;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// The shader is ignored in this stub, while Unity builds the material on the given shader.
		/// </summary>
		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			color = source.color;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float f; return floats.TryGetValue(property, out f) ? f : 0f; }
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; else colors[property] = value; }
		public Color GetColor(string property) { Color c; return property == "_Color" ? color : colors.TryGetValue(property, out c) ? c : Color.clear; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static IEnumerable<Object> Assets { get { return registered.Values; } }

		/// <summary>Used by the host: an asset that Load finds under path.</summary>
		public static void Register(string path, Object asset)
		{
			asset.name = Path.GetFileName(path);
			var go = asset as GameObject;
			if (go != null) Engine.MakeAsset(go);
			registered[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".txt"))
			{
				asset = new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
				registered[path] = asset;
			}
			else if (File.Exists(file + ".png"))
			{
				var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
				tex.LoadImage(File.ReadAllBytes(file + ".png"));
				registered[path] = asset = tex;
			}
			return asset;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded in this stub, and registered assets stay loaded; Unity frees the
			// assets nothing references any more.
			return new UnloadOperation();
		}

		/// <summary>Unloading takes a few frames on the clock, its progress moving from 0 to 1.</summary>
		class UnloadOperation : AsyncOperation
		{
			readonly float start = Engine.time;
			internal override void Poll()
			{
				float p = Mathf.Clamp01((Engine.time - start) / 0.2f);
				progress = p;
				isDone = p >= 1f;
			}
		}
	}
}
