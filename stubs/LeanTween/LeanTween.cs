// Stand-in for LeanTween: moveLocalY with the elastic in-out ease, run each frame by a
// hidden runner object that survives level loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public enum LeanTweenType
{
	easeInOutElastic
}

public class LTDescr
{
	internal Transform target;
	internal float from, to, time, elapsed;

	/// <summary>The elastic in-out ease is the only one here, and every tween eases with it.</summary>
	public LTDescr setEase(LeanTweenType easeType)
	{
		return this;
	}

	/// <summary>Advances by a frame; true when done. A small tolerance absorbs float sums of frame times.</summary>
	internal bool Step()
	{
		elapsed += Time.deltaTime;
		float t = elapsed >= time - 1e-4f ? 1 : elapsed / time;
		target.localPosition.y = t == 1 ? to : from + (to - from) * Ease(t);
		return t == 1;
	}

	float Ease(float t)
	{
		float s = MathF.Sin((20 * t - 11.125f) * 2 * MathF.PI / 4.5f) / 2;
		return t < 0.5f ? -MathF.Pow(2, 20 * t - 10) * s : MathF.Pow(2, 10 - 20 * t) * s + 1;
	}
}

public static class LeanTween
{
	static Runner runner;

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		if (runner == null)
		{
			var go = new GameObject("LeanTween");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		var tween = new LTDescr { target = gameObject.transform, from = gameObject.transform.localPosition.y, to = to, time = time };
		runner.tweens.Add(tween);
		return tween;
	}

	class Runner : MonoBehaviour
	{
		internal readonly List<LTDescr> tweens = new List<LTDescr>();

		void Update()
		{
			foreach (LTDescr tween in tweens.ToList())
			{
				if (tween.Step())
					tweens.Remove(tween);
			}
		}
	}
}
