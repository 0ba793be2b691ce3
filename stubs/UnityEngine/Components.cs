// Stand-in for the game engine's (UnityEngine) built-in components: renderers, colliders, camera,
// light, audio, animation, particles, rigid body and nav-mesh agent. No rendering and no physics
// simulation: they keep the values the scripts set, audio and animation play for their length on
// the simulated clock, and colliders answer ray picking by their boxes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		[System.NonSerialized] bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>A per-renderer copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { shared = shared != null ? new Material(shared) : new Material((Shader)null); instanced = true; }
				return shared;
			}
		}
		public Material[] sharedMaterials { set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return new[] { material }; } }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The collider's box in its own space; the engine's mesh and sphere colliders are boxes here.</summary>
		internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 BoxSize { get { return Vector3.one; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 BoxCenter { get { return center; } }
		internal override Vector3 BoxSize { get { return size; } }
	}
	public class MeshCollider : Collider { public bool convex; }

	public enum ForceMode { Force, Impulse }
	public class Rigidbody : Component
	{
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) { }
	}

	public class Light : Behaviour { public float intensity = 1f; }
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		float startedAt = -1f, pausedAt = -1f;

		internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
		public void Play() { startedAt = Engine.time; pausedAt = -1f; }
		public void Stop() { startedAt = -1f; pausedAt = -1f; }
		public void Pause() { if (isPlaying) pausedAt = time; }
		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				if (pausedAt >= 0) return pausedAt;
				if (startedAt < 0 || clip == null) return 0f;
				float t = (Engine.time - startedAt) * pitch;
				return loop && clip.length > 0 ? Mathf.Repeat(t, clip.length) : Mathf.Min(t, clip.length);
			}
		}
		public bool isPlaying
		{
			get
			{
				if (startedAt < 0 || pausedAt >= 0 || clip == null || !enabled || !gameObject.activeInHierarchy) return false;
				return loop || (Engine.time - startedAt) * pitch < clip.length;
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	/// <summary>A call stored in a clip: the animated object's scripts receive it when playback passes its time.</summary>
	public class AnimationEvent
	{
		public string functionName;
		public float time, floatParameter;
		public int intParameter;
		public string stringParameter;

		internal object Argument(System.Type type)
		{
			return type == typeof(int) ? intParameter : type == typeof(float) ? floatParameter : type == typeof(string) ? stringParameter : (object)this;
		}
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		internal float startedAt = -1f, sampled;
		public string name { get { return clip.name; } }
		public float speed = 1f;
		public float time { get { return startedAt < 0 ? 0f : (Engine.time - startedAt) * speed; } }
		internal bool Playing
		{
			get { return startedAt >= 0 && (Loops || time < clip.length); }
		}
		bool Loops { get { return clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong; } }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

		/// <summary>The clip's events whose time playback passed since the last sample.</summary>
		internal AnimationEvent[] Passed()
		{
			float before = sampled, now = time;
			sampled = now;
			if (startedAt < 0) return new AnimationEvent[0];
			return clip.events.Where(e => Loops && clip.length > 0
				? System.Math.Floor((now - e.time) / clip.length) > System.Math.Floor((before - e.time) / clip.length)
				: before < e.time && e.time <= now).ToArray();
		}
	}

	/// <summary>Named clips that play for their length on the clock.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public List<AnimationState> states = new List<AnimationState>();

		/// <summary>Used by the host to give a placeholder clip of a length.</summary>
		public AnimationState AddClip(string name, float length, WrapMode wrap)
		{
			var c = new AnimationClip { name = name, length = length, wrapMode = wrap };
			var s = new AnimationState { clip = c };
			states.Add(s);
			if (clip == null) clip = c;
			return s;
		}
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public bool isPlaying { get { return enabled && states.Any(s => s.Playing); } }
		public bool IsPlaying(string name) { var s = this[name]; return enabled && s != null && s.Playing; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) o.startedAt = -1f;
			s.startedAt = Engine.time;
			s.sampled = -1e-4f;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) s.startedAt = -1f; }
		internal override void EngineEnable() { if (playAutomatically && clip != null) Play(clip.name); }

		/// <summary>Sends the events that playback passed this frame to the scripts on this object, each with the parameter its method takes.</summary>
		internal void SendEvents()
		{
			if (!enabled) return;
			foreach (AnimationState s in states.ToArray())
				foreach (AnimationEvent e in s.Passed())
					foreach (MonoBehaviour mb in gameObject.Live.OfType<MonoBehaviour>().ToArray())
					{
						System.Reflection.MethodInfo m = Engine.Method(mb.GetType(), e.functionName);
						if (m == null) continue;
						System.Reflection.ParameterInfo[] p = m.GetParameters();
						Engine.Call(mb, e.functionName, e.Argument(p.Length == 1 ? p[0].ParameterType : null));
					}
		}
	}

	public class ParticleSystem : Component
	{
		bool playing = true, paused;
		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public void Play() { playing = true; paused = false; }
		public void Pause() { paused = true; }
	}

	/// <summary>No nav mesh here: the agent walks straight toward its destination at its speed.</summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		bool walking;
		public Vector3 destination { get; private set; }

		public void Warp(Vector3 position) { transform.position = position; walking = false; }
		public bool SetDestination(Vector3 target) { destination = target; walking = true; return true; }
		public void Stop() { walking = false; }
		public void Move(Vector3 offset) { transform.position += offset; }
		void Update()
		{
			if (!walking) return;
			Vector3 d = destination - transform.position;
			float step = speed * Time.deltaTime;
			if (d.magnitude <= step) { transform.position = destination; walking = false; }
			else transform.position += d.normalized * step;
		}
	}
}
