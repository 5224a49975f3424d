// Stand-in for the LeanTween tweening library: move, moveLocalX, moveLocalY and scale run linearly
// over game time (the engine stand-in advances them each frame) and call their completion at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal Vector3 from, to;
	internal float duration, delay, elapsed;
	internal bool begun;
	internal Action onComplete;

	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	/// <summary>
	/// The curve is ignored, so every tween here stays linear, while LeanTween itself eases by the
	/// given curve.
	/// </summary>
	public LTDescr setEase(AnimationCurve curve) { return this; }
}

public static class LeanTween
{
	internal static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject go, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time)
	{
		var d = new LTDescr { target = go, get = get, set = set, to = to, duration = time };
		tweens.Add(d);
		return d;
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		return Add(go, () => go.transform.position, v => go.transform.position = v, to, time);
	}
	public static LTDescr moveLocalX(GameObject go, float to, float time)
	{
		return Add(go, () => go.transform.localPosition, v => go.transform.localPosition = v, new Vector3(to, float.NaN), time);
	}
	public static LTDescr moveLocalY(GameObject go, float to, float time)
	{
		return Add(go, () => go.transform.localPosition, v => go.transform.localPosition = v, new Vector3(float.NaN, to), time);
	}
	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		return Add(go, () => go.transform.localScale, v => go.transform.localScale = v, to, time);
	}

	internal static void Update(float dt)
	{
		foreach (LTDescr d in tweens.ToList())
		{
			if (!d.target)
			{
				tweens.Remove(d);
				continue;
			}
			if (d.delay > 0)
			{
				d.delay -= dt;
				continue;
			}
			if (!d.begun)
			{
				d.begun = true;
				d.from = d.get();
				// moveLocalX and moveLocalY keep the other axes where they are.
				if (float.IsNaN(d.to.x)) d.to.x = d.from.x;
				if (float.IsNaN(d.to.y)) d.to.y = d.from.y;
			}
			d.elapsed += dt;
			d.set(Vector3.Lerp(d.from, d.to, d.duration <= 0 ? 1 : d.elapsed / d.duration));
			if (d.elapsed >= d.duration)
			{
				tweens.Remove(d);
				if (d.onComplete != null) Engine.Guard(d.onComplete);
			}
		}
	}
}
