// Stand-in for the iTween library: MoveTo and ScaleTo move or scale a GameObject over time
// through an iTween component that removes itself when done; Stop removes them. Own code.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool scale, local;
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	/// <summary>Keys: position, time, islocal.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Launch(target, false, isLocal, (Vector3)args["position"], args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, true, true, scale, time); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
	}

	static void Launch(GameObject target, bool scale, bool local, Vector3 to, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.scale == scale) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.scale = scale;
		t.local = local;
		t.to = to;
		t.duration = time;
		t.from = scale ? target.transform.localScale : local ? target.transform.localPosition : target.transform.position;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		// Linear here, unlike iTween, whose default ease type is easeOutExpo.
		Vector3 v = Vector3.Lerp(from, to, k);
		if (scale) transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
		if (k >= 1f) Destroy(this);
	}
}
