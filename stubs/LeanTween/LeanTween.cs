// Replaces the LeanTween library, which no registry serves: a small working tween engine with just
// the members that src/ calls, written from those callers. Tweens are advanced every frame by one
// LeanTween behaviour that the first call creates; tweens of objects dropped with a scene go with it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutElastic }

public class LTDescr
{
	internal GameObject target;
	internal float time, delay, passed;
	internal int made;
	internal Action begin;
	internal Action<float> apply;
	internal Delegate onUpdate;
	Action onComplete;
	LeanTweenType ease;
	bool begun;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector2> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Color> onUpdate) { this.onUpdate = onUpdate; return this; }

	/// <summary>Waits the delay, takes the start value, then runs to the end over time.</summary>
	internal void Tick()
	{
		passed += Time.deltaTime;
		if (passed < delay - 1e-4f)
			return;
		if (!begun)
		{
			begun = true;
			begin?.Invoke();
		}
		float p = time <= 0 ? 1 : Math.Min(1, (passed - delay) / time);
		if (p > 1 - 1e-4f)
			p = 1;
		apply(ease == LeanTweenType.easeInOutElastic ? Elastic(p) : p);
		if (p < 1)
			return;
		LeanTween.tweens.Remove(this);
		onComplete?.Invoke();
	}

	static float Elastic(float t)
	{
		if (t <= 0 || t >= 1)
			return t;
		float period = 0.45f, shift = period / 4;
		t = t * 2 - 1;
		float wave = (float)Math.Sin((t - shift) * 2 * Math.PI / period);
		return t < 0 ? -0.5f * (float)Math.Pow(2, 10 * t) * wave : 0.5f * (float)Math.Pow(2, -10 * t) * wave + 1;
	}
}

public class LeanTween : MonoBehaviour
{
	internal static List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween driver;

	void Update()
	{
		foreach (var tween in tweens.ToArray())
			if (tweens.Contains(tween) && tween.made != Time.frameCount)
				tween.Tick();
	}

	static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
	{
		if (!driver)
		{
			tweens.Clear();
			driver = new GameObject("LeanTween").AddComponent<LeanTween>();
		}
		// A tween made during a frame first moves in the next one; one made between frames, in that frame.
		var tween = new LTDescr { target = target, time = time, begin = begin, apply = apply, made = Engine.inFrame ? Time.frameCount : Time.frameCount - 1 };
		tweens.Add(tween);
		return tween;
	}

	static LTDescr Value<T>(GameObject target, T from, T to, float time, Func<T, T, float, T> at)
	{
		LTDescr tween = null;
		return tween = Add(target, time, null, p => (tween.onUpdate as Action<T>)?.Invoke(at(from, to, p)));
	}

	/// <summary>From the value that get gives when the tween begins to the end that value gives.</summary>
	static LTDescr Toward(GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
	{
		Vector3 from = default, to = default;
		return Add(target, time, () => { from = get(); to = end(from); }, p => set(from + (to - from) * p));
	}

	public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time) => Value(gameObject, from, to, time, (a, b, p) => a + (b - a) * p);
	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time) => Value(gameObject, from, to, time, (a, b, p) => a + (b - a) * p);
	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time) => Value(gameObject, from, to, time, (a, b, p) => a + (b - a) * p);

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		return Value(gameObject, from, to, time, (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Toward(gameObject, time, () => gameObject.transform.position, v => gameObject.transform.position = v, from => to);
	}

	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		return Toward(rectTrans.gameObject, time, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, from => to);
	}

	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		return Toward(gameObject, time, () => gameObject.transform.eulerAngles, v => gameObject.transform.eulerAngles = v, from => to);
	}

	/// <summary>Turns by add degrees about the axis.</summary>
	public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
	{
		return Toward(rectTrans.gameObject, time, () => rectTrans.eulerAngles, v => rectTrans.eulerAngles = v, from => from + axis * add);
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return Toward(rectTrans.gameObject, time, () => rectTrans.localScale, v => rectTrans.localScale = v, from => to);
	}

	/// <summary>Drops the object's tweens without their complete actions.</summary>
	public static void cancel(GameObject gameObject) => tweens.RemoveAll(tween => tween.target == gameObject);
}
