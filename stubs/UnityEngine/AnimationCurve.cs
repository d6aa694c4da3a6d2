// Stand-in for Unity's AnimationCurve and Keyframe: a curve through its keys, evaluated linearly between them.
using System;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }

		public float time { get; set; }
		public float value { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] sorted;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])sorted.Clone(); }
			set { sorted = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
		}

		/// <summary>The value at this time; before the first key and after the last the curve stays level.</summary>
		public float Evaluate(float time)
		{
			if (sorted.Length == 0) return 0f;
			if (time <= sorted[0].time) return sorted[0].value;
			for (int i = 1; i < sorted.Length; i++)
			{
				if (time > sorted[i].time) continue;
				Keyframe a = sorted[i - 1], b = sorted[i];
				float span = b.time - a.time;
				return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
			}
			return sorted[sorted.Length - 1].value;
		}
	}
}
