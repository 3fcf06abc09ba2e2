// Plain stand-in for the iTween tween library: each tween is an iTween component that moves its value linearly every frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Every ease type runs as linear easing.
	public enum EaseType { easeInOutBounce }
	public enum LoopType { none, pingPong }

	enum Kind { Move, Rotate, Scale, Punch, Shake, Value, Audio, Fade }

	// Tweens still running, so Stop and a new tween can find the ones on an object.
	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	string method;
	Hashtable args;
	Vector3 from, to;	// Value / Fade use x; Audio uses x = volume, y = pitch; Punch / Shake: from = base, to = amount
	float time, elapsed;
	LoopType loopType;
	bool started, finished;
	GameObject startTarget, updateTarget, completeTarget;
	string onStart, onUpdate, onComplete;
	object completeParams;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An odd count drops the last argument silently in this stub; iTween logs an error and
		// returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "MoveFrom", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "MoveBy", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "RotateBy", args); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "ScaleFrom", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "PunchScale", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "ShakePosition", args); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "AudioTo", args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { AudioTo(target, Hash("volume", volume, "pitch", pitch, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", args); }

	// Ends the object's tweens where they are, without oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in RunningOn(target))
			tween.Finish();
	}

	public static void Stop(GameObject target, bool includeChildren)
	{
		if (target == null)
			return;
		Stop(target);
		if (!includeChildren)
			return;
		Transform tr = target.transform;
		for (int i = 0; i < tr.childCount; i++)
			Stop(tr.GetChild(i).gameObject, true);
	}

	static List<iTween> RunningOn(GameObject target)
	{
		running.RemoveAll(t => t == null || t.finished);
		if (target == null)
			return new List<iTween>();
		return running.FindAll(t => t.gameObject == target);
	}

	static void Launch(GameObject target, string method, Hashtable given)
	{
		if (target == null)
			return;
		Hashtable args = new Hashtable();
		if (given != null)
			foreach (DictionaryEntry e in given)
				args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A ScaleTo with only "punchscale" bounces the scale and settles back, as a punch.
		if (method == "ScaleTo" && args.Contains("punchscale") && !args.Contains("scale"))
		{
			object p = args["punchscale"];
			args["amount"] = p is Vector3 ? (Vector3)p : Vector3.one * Float(p, 0f);
			method = "PunchScale";
		}
		Kind kind = KindOf(method);
		Transform tr = target.transform;
		Vector3 baseValue = kind == Kind.Punch ? tr.localScale : tr.position;

		// The same request while it runs carries on (a script may repeat it every frame);
		// any other tween of the same kind on the object is replaced.
		foreach (iTween old in RunningOn(target))
		{
			if (old.kind != kind)
				continue;
			if (old.method == method && SameArgs(old.args, args))
				return;
			if (kind == Kind.Punch || kind == Kind.Shake)
				baseValue = old.from;	// so overlapping punches / shakes still end where the first began
			old.Finish();
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.method = method;
		tween.args = args;
		// Only the keys read here take effect; delay is ignored, so every tween starts on its
		// first Update, while iTween waits out the delay first.
		tween.time = Float(args["time"], 1f);
		tween.loopType = ReadLoop(args["looptype"]);
		tween.onStart = args["onstart"] as string;
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.completeParams = args["oncompleteparams"];
		tween.startTarget = (args["onstarttarget"] as GameObject) ?? target;
		tween.updateTarget = (args["onupdatetarget"] as GameObject) ?? target;
		tween.completeTarget = (args["oncompletetarget"] as GameObject) ?? target;

		switch (method)
		{
			case "MoveTo":
				tween.Set(tr.position, Read(args, "position", tr.position));
				break;
			case "MoveFrom":
				tween.Set(Read(args, "position", tr.position), tr.position);
				tr.position = tween.from;
				break;
			case "MoveBy":
				tween.Set(tr.position, tr.position + Read(args, "amount", Vector3.zero));
				break;
			case "RotateTo":
				tween.Set(tr.eulerAngles, Read(args, "rotation", tr.eulerAngles));
				break;
			case "RotateBy":
				tween.Set(tr.eulerAngles, tr.eulerAngles + Read(args, "amount", Vector3.zero) * 360f);
				break;
			case "ScaleTo":
				tween.Set(tr.localScale, Read(args, "scale", tr.localScale));
				break;
			case "ScaleFrom":
				tween.Set(Read(args, "scale", tr.localScale), tr.localScale);
				tr.localScale = tween.from;
				break;
			case "PunchScale":
			case "ShakePosition":
				tween.Set(baseValue, Read(args, "amount", Vector3.zero));
				break;
			case "ValueTo":
				tween.Set(new Vector3(Float(args["from"], 0f), 0, 0), new Vector3(Float(args["to"], 0f), 0, 0));
				break;
			case "AudioTo":
				AudioSource source = target.audio;
				float volume = source != null ? source.volume : 0f, pitch = source != null ? source.pitch : 1f;
				tween.Set(new Vector3(volume, pitch, 0), new Vector3(Float(args["volume"], volume), Float(args["pitch"], pitch), 0));
				break;
			case "FadeTo":
				// Only the target's own renderer fades in this stub; iTween's FadeTo also fades
				// the children unless includechildren is false.
				Renderer rend = target.renderer;
				float alpha = rend != null ? rend.material.color.a : 1f;
				tween.Set(new Vector3(alpha, 0, 0), new Vector3(Float(args["alpha"], alpha), 0, 0));
				break;
		}
		running.Add(tween);
	}

	static Kind KindOf(string method)
	{
		switch (method)
		{
			case "MoveTo": case "MoveFrom": case "MoveBy": return Kind.Move;
			case "RotateTo": case "RotateBy": return Kind.Rotate;
			case "ScaleTo": case "ScaleFrom": return Kind.Scale;
			case "PunchScale": return Kind.Punch;
			case "ShakePosition": return Kind.Shake;
			case "AudioTo": return Kind.Audio;
			case "FadeTo": return Kind.Fade;
			default: return Kind.Value;
		}
	}

	void Set(Vector3 start, Vector3 end)
	{
		from = start;
		to = end;
	}

	void Update()
	{
		if (finished)
			return;
		if (!started)
		{
			started = true;
			// The start callback always gets null here; iTween passes the onstartparams value.
			Send(startTarget, onStart, null);
			if (finished)
				return;
		}
		elapsed += Time.deltaTime;
		bool end = time <= 0f || elapsed >= time;
		object current = Apply(end ? 1f : elapsed / time, end);
		// Every kind sends its current value to onupdate here, whereas iTween sends onupdateparams
		// for all but ValueTo.
		Send(updateTarget, onUpdate, current);
		if (!end || finished)
			return;
		if (loopType == LoopType.none)
		{
			Finish();
			Send(completeTarget, onComplete, completeParams);
			return;
		}
		// A pingPong loop runs until Stop, turning back at each end.
		if (loopType == LoopType.pingPong && kind != Kind.Punch && kind != Kind.Shake)
			Set(to, from);
		elapsed = time > 0f ? elapsed % time : 0f;
	}

	// Puts the value for progress p (0..1) on the object and returns it (a float for ValueTo / AudioTo / FadeTo).
	object Apply(float p, bool end)
	{
		Transform tr = transform;
		Vector3 v = from + (to - from) * p;
		if (end)
			v = to;
		switch (kind)
		{
			case Kind.Move:
				tr.position = v;
				return v;
			case Kind.Rotate:
				tr.eulerAngles = v;
				return v;
			case Kind.Scale:
				tr.localScale = v;
				return v;
			case Kind.Punch:
				// Up by the amount and back, ending exactly at the base scale.
				v = end ? from : from + to * (float)Math.Sin(p * Math.PI);
				tr.localScale = v;
				return v;
			case Kind.Shake:
				// The random offset keeps the full amount until the end here; iTween's shake
				// shrinks it as the tween runs.
				v = end ? from : from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
				tr.position = v;
				return v;
			case Kind.Audio:
				AudioSource source = audio;
				if (source != null)
				{
					source.volume = v.x;
					source.pitch = v.y;
				}
				return v.x;
			case Kind.Fade:
				Renderer rend = renderer;
				if (rend != null)
				{
					Color c = rend.material.color;
					c.a = v.x;
					rend.material.color = c;
				}
				return v.x;
			default:
				return v.x;
		}
	}

	void Finish()
	{
		finished = true;
		running.Remove(this);
		Destroy(this);
	}

	// Callbacks go by name; a name nobody receives is ignored.
	static void Send(GameObject target, string name, object value)
	{
		if (string.IsNullOrEmpty(name) || target == null)
			return;
		target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	// A Vector3 or Transform under key (its position / eulerAngles / localScale), then "x" / "y" set one axis.
	static Vector3 Read(Hashtable args, string key, Vector3 value)
	{
		object given = args[key];
		if (given is Vector3)
			value = (Vector3)given;
		else if (given is Transform)
		{
			Transform tr = (Transform)given;
			value = key == "rotation" ? tr.eulerAngles : key == "scale" ? tr.localScale : tr.position;
		}
		// Only x and y are read here; iTween also takes a z key for the third axis.
		if (args.Contains("x"))
			value.x = Float(args["x"], value.x);
		if (args.Contains("y"))
			value.y = Float(args["y"], value.y);
		return value;
	}

	static float Float(object value, float fallback)
	{
		return value is IConvertible ? Convert.ToSingle(value) : fallback;
	}

	static LoopType ReadLoop(object value)
	{
		if (value is LoopType)
			return (LoopType)value;
		LoopType parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed))
			return parsed;
		return LoopType.none;
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry e in a)
			if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key]))
				return false;
		return true;
	}
}
