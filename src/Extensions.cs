/*
 * Extension methods the scripts call on engine types: a Vector3 with one component replaced, the
 * first component of a type on a transform or its ancestors, and a layer set on a whole hierarchy.
 */
using UnityEngine;

public static class Extensions {

	public static Vector3 WithX(this Vector3 v, float x) {
		v.x = x;
		return v;
	}

	public static Vector3 WithY(this Vector3 v, float y) {
		v.y = y;
		return v;
	}

	public static T GetComponentInParents<T>(this Transform t) where T : Component {
		for (Transform p = t; p != null; p = p.parent) {
			T found = p.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	public static void SetLayerRecursively(this GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform child in go.transform) {
			child.gameObject.SetLayerRecursively(layer);
		}
	}
}
