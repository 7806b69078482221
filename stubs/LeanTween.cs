// Stand-in for LeanTween: the tweens the project starts run linearly on the simulated clock, moving, scaling and
// rotating the transform; alpha only keeps time, since nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { easeOutQuart, easeInQuart, easeOutBack, easeInBack }

public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal Func<Vector3> to;
	internal float time, delay, elapsed;
	internal int pingPong;
	Action onComplete;
	Action<float> onUpdate;
	bool begun;
	Vector3 from, end;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) => this;
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	/// <summary>
	/// Only a positive count ping-pongs here, each loop being a leg out and a leg back, so 2 gives
	/// four legs. LeanTween's -1 loops forever, but here it runs one plain leg.
	/// </summary>
	public LTDescr setLoopPingPong(int loops) { pingPong = loops; return this; }

	/// <summary>Returns true when the tween has ended (or its object is gone).</summary>
	internal bool Step(float dt)
	{
		if (target is not null && !target) return true;
		elapsed += dt;
		if (elapsed < delay) return false;
		if (!begun)
		{
			begun = true;
			from = get();
			end = to();
		}
		int legs = pingPong > 0 ? 2 * pingPong : 1;
		float progress = Math.Min((elapsed - delay) / time, legs);
		float k = progress % 2f;
		if (k > 1f) k = 2f - k;
		Vector3 value = from + (end - from) * k;
		set(value);
		onUpdate?.Invoke(value.x);
		if (progress < legs) return false;
		onComplete?.Invoke();
		return true;
	}
}

public static class LeanTween
{
	internal static List<LTDescr> tweens = new List<LTDescr>();

	internal static void Step(float dt)
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			bool done = true;
			Engine.Guard(() => done = tween.Step(dt));
			if (done) tweens.Remove(tween);
		}
	}

	static LTDescr Add(GameObject target, Func<Vector3> get, Action<Vector3> set, Func<Vector3> to, float time)
	{
		var tween = new LTDescr { target = target, get = get, set = set, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	// A tween of one axis carries that value in x.
	static LTDescr Axis(GameObject target, Func<Transform, float> get, Action<Transform, float> set, float to, float time)
	{
		Transform t = target.transform;
		return Add(target, () => new Vector3(get(t), 0f, 0f), v => set(t, v.x), () => new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr delayedCall(float delay, Action callback) =>
		Add(null, () => Vector3.zero, v => { }, () => Vector3.zero, delay).setOnComplete(callback);

	public static LTDescr value(float from, float to, float time) =>
		Add(null, () => new Vector3(from, 0f, 0f), v => { }, () => new Vector3(to, 0f, 0f), time);

	public static LTDescr alpha(GameObject target, float to, float time) =>
		Add(target, () => Vector3.zero, v => { }, () => Vector3.zero, time);

	public static LTDescr alpha(RectTransform target, float to, float time) => alpha(target.gameObject, to, time);

	public static LTDescr move(GameObject target, Vector3 to, float time) =>
		Add(target, () => target.transform.position, v => target.transform.position = v, () => to, time);

	public static LTDescr move(GameObject target, Transform to, float time) =>
		Add(target, () => target.transform.position, v => target.transform.position = v, () => to.position, time);

	public static LTDescr moveLocal(GameObject target, Vector3 to, float time) =>
		Add(target, () => target.transform.localPosition, v => target.transform.localPosition = v, () => to, time);

	public static LTDescr scale(GameObject target, Vector3 to, float time) =>
		Add(target, () => target.transform.localScale, v => target.transform.localScale = v, () => to, time);

	public static LTDescr rotate(GameObject target, Vector3 to, float time) =>
		Add(target, () => target.transform.localEulerAngles, v => target.transform.localEulerAngles = v, () => to, time);

	public static LTDescr moveX(RectTransform target, float to, float time) =>
		Axis(target.gameObject, t => t.position.x, (t, x) => t.position = new Vector3(x, t.position.y, t.position.z), to, time);

	public static LTDescr moveY(GameObject target, float to, float time) =>
		Axis(target, t => t.position.y, (t, y) => t.position = new Vector3(t.position.x, y, t.position.z), to, time);

	public static LTDescr moveLocalY(GameObject target, float to, float time) =>
		Axis(target, t => t.localPosition.y, (t, y) => t.localPosition.y = y, to, time);

	public static LTDescr scaleY(GameObject target, float to, float time) =>
		Axis(target, t => t.localScale.y, (t, y) => t.localScale.y = y, to, time);

	public static LTDescr rotateZ(GameObject target, float to, float time) =>
		Axis(target, t => t.localEulerAngles.z, (t, z) => t.localEulerAngles.z = z, to, time);
}
