// Stand-in for the iTween library: a component on the target that moves, scales, turns, fades or counts over game time along the eased curve and sends the named callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeOutBounce }

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveFrom, Scale, RotateTo, RotateBy, Color, Value, Shake }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool running, reverse, local, realtime;
	Ease ease;
	LoopType loop;
	Vector3 from, to;
	Vector3[] path;
	float alpha;
	readonly List<KeyValuePair<Renderer, Color>> renderers = new List<KeyValuePair<Renderer, Color>>();

	/// <summary>The arguments as a table, key after value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	/// <summary>Puts the target at the given place at once and moves it back to where it was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.MoveFrom, args); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	/// <summary>Turns the target by the given angles in degrees.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

	/// <summary>Fades the alpha ("a") of the target's renderers, and of its children's unless "includechildren" is false.</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }

	/// <summary>Counts from "from" to "to" and sends each value to the "onupdate" method.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	/// <summary>Shakes the target around its place by up to the amount, less and less, and puts it back.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Shake, Hash("amount", amount, "time", time)); }

	/// <summary>Stops every tween on the target where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	/// <summary>Adds a tween to the target; it reads its keys without regard to case and starts on the next frame.</summary>
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.local = tween.args["islocal"] is bool l && l;
		tween.realtime = tween.args["ignoretimescale"] is bool r && r;
		tween.loop = tween.args["looptype"] is LoopType lt ? lt : LoopType.none;
		var easeType = tween.args["easetype"] is EaseType et ? et : EaseType.linear;
		tween.ease = easeType == EaseType.easeOutBack ? Ease.EaseOutBack : easeType == EaseType.easeOutBounce ? Ease.EaseOutBounce : Ease.Linear;
	}

	float Float(string key, float fallback) { return args[key] != null ? Convert.ToSingle(args[key]) : fallback; }

	Vector3 With(Vector3 v)
	{
		return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
	}

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	Vector3 Angles
	{
		get { return local ? transform.localEulerAngles : transform.eulerAngles; }
		set { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
	}

	void Update()
	{
		float step = realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delay -= step;
			if (delay > 1e-4f) return;
			Begin();
			step = Mathf.Max(0f, -delay);
		}
		elapsed += step;
		float done = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(reverse ? 1f - done : done);
		if (done < 1f - 1e-4f) return;
		var target = args["oncompletetarget"] as GameObject ?? gameObject;
		if (args["oncomplete"] is string callback) target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
		if (loop == LoopType.none) { Dispose(); return; }
		elapsed = 0f;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	/// <summary>Takes the start values when the delay is over; a tween of the same kind already running on the target stops.</summary>
	void Begin()
	{
		running = true;
		foreach (var other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind) other.Dispose();
		switch (kind)
		{
			case Kind.Move:
			case Kind.MoveFrom:
				var points = new List<Vector3> { Position };
				if (args["path"] is Vector3[] given) points.AddRange(given);
				else points.Add(With(args["position"] is Vector3 p ? p : Position));
				if (kind == Kind.MoveFrom) { points.Reverse(); Position = points[0]; }
				path = points.ToArray();
				if (args["speed"] != null && args["time"] == null) time = Length() / Float("speed", 1f);
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = With(args["scale"] is Vector3 s ? s : from);
				break;
			case Kind.RotateTo:
				from = Angles;
				var angles = With(from);
				to = from + new Vector3(Mathf.DeltaAngle(from.x, angles.x), Mathf.DeltaAngle(from.y, angles.y), Mathf.DeltaAngle(from.z, angles.z));
				break;
			case Kind.RotateBy:
				from = Angles;
				to = from + With(Vector3.zero);
				break;
			case Kind.Color:
				alpha = Float("a", 1f);
				var found = args["includechildren"] is bool children && !children ? GetComponents<Renderer>() : GetComponentsInChildren<Renderer>();
				foreach (var r in found) renderers.Add(new KeyValuePair<Renderer, Color>(r, Tint(r)));
				break;
			case Kind.Value:
				from = new Vector3(Float("from", 0f), 0f, 0f);
				to = new Vector3(Float("to", 0f), 0f, 0f);
				break;
			case Kind.Shake:
				from = transform.localPosition;
				to = (Vector3)args["amount"];
				break;
		}
	}

	void Apply(float done)
	{
		float eased = Equations.ChangeFloat(done, 0f, 1f, 1f, ease);
		switch (kind)
		{
			case Kind.Move:
			case Kind.MoveFrom:
				Position = Along(Mathf.Clamp01(eased) * Length());
				break;
			case Kind.Scale:
				transform.localScale = Vector3.LerpUnclamped(from, to, eased);
				break;
			case Kind.RotateTo:
			case Kind.RotateBy:
				Angles = Vector3.LerpUnclamped(from, to, eased);
				break;
			case Kind.Color:
				foreach (var pair in renderers)
				{
					if (pair.Key == null) continue;
					var c = pair.Value;
					c.a = Mathf.LerpUnclamped(pair.Value.a, alpha, eased);
					Tint(pair.Key, c);
				}
				break;
			case Kind.Value:
				var target = args["onupdatetarget"] as GameObject ?? gameObject;
				if (args["onupdate"] is string callback) target.SendMessage(callback, Mathf.LerpUnclamped(from.x, to.x, eased), SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.Shake:
				float left = 1f - done;
				transform.localPosition = from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * left;
				break;
		}
	}

	static Color Tint(Renderer r) { return r is SpriteRenderer sprite ? sprite.color : r.material.color; }

	static void Tint(Renderer r, Color c)
	{
		if (r is SpriteRenderer sprite) sprite.color = c;
		else r.material.color = c;
	}

	float Length()
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}

	/// <summary>The point this far along the path's straight legs.</summary>
	Vector3 Along(float distance)
	{
		for (int i = 1; i < path.Length; i++)
		{
			float leg = Vector3.Distance(path[i - 1], path[i]);
			if (distance <= leg && leg > 0f) return Vector3.Lerp(path[i - 1], path[i], distance / leg);
			distance -= leg;
		}
		return path[path.Length - 1];
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}
}
