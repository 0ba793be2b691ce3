// Stand-in for the game engine's (UnityEngine) Camera: a simple perspective or orthographic model
// of the screen for picking and screen/world conversions. Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get { return Engine.Find(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public float aspect { get { return Screen.width / (float)Screen.height; } }
		float HalfHeight { get { return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
			Quaternion rot = transform.rotation;
			Vector3 pos = transform.position;
			if (orthographic)
				return new Ray(pos + rot * new Vector3(nx * HalfHeight * aspect, ny * HalfHeight, 0), rot * Vector3.forward);
			return new Ray(pos, rot * new Vector3(nx * HalfHeight * aspect, ny * HalfHeight, 1f));
		}

		/// <summary>p.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
			float scale = orthographic ? 1f : p.z;
			Vector3 local = new Vector3(nx * HalfHeight * aspect * scale, ny * HalfHeight * scale, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float scale = orthographic ? 1f : (local.z != 0 ? local.z : 1e-6f);
			float nx = local.x / (HalfHeight * aspect * scale), ny = local.y / (HalfHeight * scale);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
