// A small working replacement of the outside iTween plug-in (Unity tweening), written for this
// project from what its callers in src/ use: iTween.Hash, iTween.ValueTo (float values),
// iTween.ScaleTo (Hashtable), iTween.StopByName(string name), the EaseType and LoopType enums, and
// GetComponent(s)<iTween>() to see whether a tween runs.
// A tween is an iTween component on the target GameObject. It runs in Update on scaled time
// (Time.deltaTime), and removes itself (Destroy) when it finishes or is stopped.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The easing curves the callers name, in the plug-in's lowerCamel spelling.</summary>
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeInOutQuad,
		easeInSine,
		easeOutBounce,
		easeOutExpo
	}

	/// <summary>none: run once and complete; loop: restart from the start; pingPong: run back and forth.</summary>
	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	/// <summary>The curve used when no "easetype" is given (the plug-in's default).</summary>
	public const EaseType DefaultEaseType = EaseType.easeOutExpo;

	/// <summary>The tween time in seconds when no "time" is given.</summary>
	public const float DefaultTime = 1f;

	private enum Kind
	{
		None,
		Value,
		Scale
	}

	private Kind kind;
	private string tweenName;
	private Dictionary<string, object> args;
	private float fromValue, toValue;
	private Vector3 fromScale, toScale;
	private bool scaleCaptured;
	private float time, delay;
	private EaseType easeType;
	private LoopType loopType;
	private float elapsed;   // seconds since the tween was started, delay included
	private float runTime;   // seconds into the current leg, after the delay
	private bool reverse;    // pingPong: the current leg runs from "to" back to "from"
	private bool finished;

	// --- the callers' API -----------------------------------------------------------------

	/// <summary>Makes the argument table from name/value pairs. Keys are read without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args == null)
		{
			return table;
		}
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash needs an even number of arguments (name/value pairs).");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Runs a float from "from" to "to" over "time" seconds after "delay", with "easetype" and
	/// "looptype". Each frame the value goes to "onupdate" (an Action&lt;object&gt; given the boxed
	/// float, or a method name sent to "onupdatetarget", by default the target). At the end
	/// "oncomplete" is sent to "oncompletetarget" (by default the target) with "oncompleteparams".
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			Debug.LogError("iTween.ValueTo: the target is null.");
			return;
		}
		Dictionary<string, object> a = Normalize(args);
		if (!a.ContainsKey("from") || !a.ContainsKey("to"))
		{
			Debug.LogError("iTween.ValueTo needs \"from\" and \"to\".");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(Kind.Value, a);
		tween.fromValue = ToFloat(a["from"], "from");
		tween.toValue = ToFloat(a["to"], "to");
	}

	/// <summary>Runs the target's localScale to "scale" (Vector3) over "time" seconds, with the same options.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			Debug.LogError("iTween.ScaleTo: the target is null.");
			return;
		}
		Dictionary<string, object> a = Normalize(args);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(Kind.Scale, a);
		object scale;
		tween.toScale = a.TryGetValue("scale", out scale) && scale is Vector3 ? (Vector3)scale : target.transform.localScale;
	}

	/// <summary>Stops (and removes) every running tween in the scene whose "name" is the given name.</summary>
	public static void StopByName(string name)
	{
		foreach (iTween tween in UnityEngine.Object.FindObjectsOfType<iTween>())
		{
			if (string.Equals(tween.tweenName, name, StringComparison.Ordinal))
			{
				tween.Finish();
			}
		}
	}

	// --- set-up ---------------------------------------------------------------------------

	private static Dictionary<string, object> Normalize(Hashtable args)
	{
		Dictionary<string, object> a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (args != null)
		{
			foreach (DictionaryEntry e in args)
			{
				if (e.Key != null)
				{
					a[e.Key.ToString()] = e.Value;
				}
			}
		}
		return a;
	}

	private static float ToFloat(object value, string key)
	{
		if (value is float)
		{
			return (float)value;
		}
		if (value is IConvertible && !(value is string) && !(value is bool))
		{
			return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		throw new ArgumentException("iTween: \"" + key + "\" must be a number, not " + (value == null ? "null" : value.GetType().Name) + ".");
	}

	private void Setup(Kind kind, Dictionary<string, object> a)
	{
		this.kind = kind;
		args = a;
		object v;
		tweenName = a.TryGetValue("name", out v) && v != null ? v.ToString() : null;
		time = a.TryGetValue("time", out v) && v != null ? Math.Max(0f, ToFloat(v, "time")) : DefaultTime;
		delay = a.TryGetValue("delay", out v) && v != null ? Math.Max(0f, ToFloat(v, "delay")) : 0f;
		easeType = DefaultEaseType;
		if (a.TryGetValue("easetype", out v) && v != null)
		{
			EaseType parsed;
			if (v is EaseType)
			{
				easeType = (EaseType)v;
			}
			else if (Enum.TryParse(v.ToString(), true, out parsed))
			{
				easeType = parsed;
			}
			else
			{
				Debug.LogWarning("iTween: unknown easetype \"" + v + "\", linear is used.");
				easeType = EaseType.linear;
			}
		}
		loopType = LoopType.none;
		if (a.TryGetValue("looptype", out v) && v != null)
		{
			LoopType parsed;
			if (v is LoopType)
			{
				loopType = (LoopType)v;
			}
			else if (Enum.TryParse(v.ToString(), true, out parsed))
			{
				loopType = parsed;
			}
		}
	}

	// --- the frame ------------------------------------------------------------------------

	void Update()
	{
		if (finished)
		{
			return;
		}
		if (kind == Kind.None)
		{
			// A copy made by Instantiate carries no tween; it only removes itself.
			Finish();
			return;
		}
		float dt = Time.deltaTime;
		elapsed += dt;
		if (elapsed - delay <= 1e-5f)
		{
			// Still waiting; the first update comes one frame into the tween, as without a delay.
			return;
		}
		if (kind == Kind.Scale && !scaleCaptured)
		{
			scaleCaptured = true;
			fromScale = transform.localScale;
		}
		runTime = Math.Max(0f, Math.Min(elapsed - delay, runTime + dt));
		bool legDone = time <= 0f || runTime >= time - 1e-4f;
		float percentage = legDone ? 1f : runTime / time;
		Apply(reverse ? 1f - percentage : percentage);
		if (finished || !legDone)
		{
			return;
		}
		switch (loopType)
		{
		case LoopType.loop:
			runTime = time > 0f ? Math.Max(0f, runTime - time) : 0f;
			break;
		case LoopType.pingPong:
			runTime = time > 0f ? Math.Max(0f, runTime - time) : 0f;
			reverse = !reverse;
			break;
		default:
			Complete();
			break;
		}
	}

	/// <summary>Sets the value at the given point of the tween (0 = from, 1 = to) and reports it.</summary>
	private void Apply(float percentage)
	{
		float eased = Ease(easeType, percentage);
		if (kind == Kind.Scale)
		{
			transform.localScale = fromScale + (toScale - fromScale) * eased;
			return;
		}
		float value = percentage >= 1f ? toValue : percentage <= 0f ? fromValue : fromValue + (toValue - fromValue) * eased;
		object onupdate;
		if (!args.TryGetValue("onupdate", out onupdate) || onupdate == null)
		{
			return;
		}
		Action<object> action = onupdate as Action<object>;
		if (action != null)
		{
			action(value);
			return;
		}
		Action<float> floatAction = onupdate as Action<float>;
		if (floatAction != null)
		{
			floatAction(value);
			return;
		}
		GameObject receiver = Receiver("onupdatetarget");
		if (receiver != null)
		{
			receiver.SendMessage(onupdate.ToString(), value, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Complete()
	{
		Finish();
		object oncomplete;
		if (!args.TryGetValue("oncomplete", out oncomplete) || oncomplete == null)
		{
			return;
		}
		Action action = oncomplete as Action;
		if (action != null)
		{
			action();
			return;
		}
		GameObject receiver = Receiver("oncompletetarget");
		if (receiver == null)
		{
			return;
		}
		object param;
		if (args.TryGetValue("oncompleteparams", out param))
		{
			receiver.SendMessage(oncomplete.ToString(), param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(oncomplete.ToString(), SendMessageOptions.DontRequireReceiver);
		}
	}

	private GameObject Receiver(string key)
	{
		object v;
		if (args.TryGetValue(key, out v) && v != null)
		{
			GameObject go = v as GameObject;
			if (go == null && v is Component)
			{
				go = ((Component)v).gameObject;
			}
			return go;
		}
		return gameObject;
	}

	private void Finish()
	{
		if (finished)
		{
			return;
		}
		finished = true;
		Destroy(this);
	}

	// --- easing ---------------------------------------------------------------------------

	/// <summary>Maps the linear progress t (0..1) onto the curve; 0 gives 0 and 1 gives 1.</summary>
	public static float Ease(EaseType type, float t)
	{
		if (t <= 0f)
		{
			return 0f;
		}
		if (t >= 1f)
		{
			return 1f;
		}
		switch (type)
		{
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInSine:
			return 1f - (float)Math.Cos(t * Math.PI / 2.0);
		case EaseType.easeOutBounce:
			return BounceOut(t);
		case EaseType.easeOutExpo:
			return 1f - (float)Math.Pow(2.0, -10.0 * t);
		default:
			return t;
		}
	}

	private static float BounceOut(float t)
	{
		// Four falling arcs of shrinking height that touch 1 at t = 1/2.75, 2/2.75, 2.5/2.75 and 1.
		const float k = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d)
		{
			return k * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}
