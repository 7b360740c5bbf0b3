// Stand-in for the iTween plug-in (iTween, iTweenPath): the calls that the scripts make, written
// for this project from its callers; not the plug-in's code. Paths are followed as straight
// segments; a tween ends exactly on its target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInOutQuad }

	string kind;
	Vector3[] points;
	Vector3 fromAngles, toAngles;
	float duration, elapsed;
	EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		List<Vector3> points = new List<Vector3> { target.transform.position };
		if (args.ContainsKey("path"))
			points.AddRange((Vector3[])args["path"]);
		else
			points.Add((Vector3)args["position"]);
		Begin(target, "move", args).points = points.ToArray();
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, "rotate", args);
		tween.fromAngles = target.transform.eulerAngles;
		tween.toAngles = (Vector3)args["rotation"];
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.End();
	}

	// A new tween of the same kind replaces the running one
	static iTween Begin(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind)
				old.End();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		// With no easetype this stub eases in and out quadratically, while iTween's own default is
		// easeOutExpo.
		object ease = args.ContainsKey("easetype") ? args["easetype"] : EaseType.easeInOutQuad;
		tween.ease = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
		return tween;
	}

	void End()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		float e = Ease(ease, t);
		if (kind == "move")
			transform.position = t >= 1f ? points[points.Length - 1] : Along(points, e);
		else
			transform.eulerAngles = t >= 1f ? toAngles : new Vector3(
				fromAngles.x + Mathf.DeltaAngle(fromAngles.x, toAngles.x) * e,
				fromAngles.y + Mathf.DeltaAngle(fromAngles.y, toAngles.y) * e,
				fromAngles.z + Mathf.DeltaAngle(fromAngles.z, toAngles.z) * e);
		if (t >= 1f)
			End();
	}

	static float Ease(EaseType type, float t)
	{
		if (type == EaseType.easeInOutSine)
			return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
		if (type == EaseType.easeInOutQuad)
			return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
		return t;
	}

	// The point at a fraction of the path's length
	static Vector3 Along(Vector3[] path, float fraction)
	{
		float total = 0;
		for (int i = 1; i < path.Length; i++)
			total += Vector3.Distance(path[i - 1], path[i]);
		float left = total * fraction;
		for (int i = 1; i < path.Length; i++)
		{
			float length = Vector3.Distance(path[i - 1], path[i]);
			if (left <= length && length > 0)
				return Vector3.Lerp(path[i - 1], path[i], left / length);
			left -= length;
		}
		return path[path.Length - 1];
	}
}

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		// Names are matched exactly, case included; iTweenPath lowercases the requested name and
		// logs when no path has it.
		foreach (iTweenPath path in Engine.FindAll<iTweenPath>())
			if (path.pathName == requestedName)
				return path.nodes.ToArray();
		return null;
	}

	public static Vector3[] GetPathReversed(string requestedName)
	{
		Vector3[] nodes = GetPath(requestedName);
		if (nodes != null)
			Array.Reverse(nodes);
		return nodes;
	}
}
