// Stand-in for HOTween (Holoville.HOTween 1.x): Sequence, tweens placed one after another or at given times, played as one.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : TweenComponent
	{
		readonly List<KeyValuePair<float, Tweener>> items = new List<KeyValuePair<float, Tweener>>();
		float appendAt;

		/// <summary>A new sequence waits for Play.</summary>
		public Sequence(SequenceParms parms) { autoKill = parms.autoKill; }

		/// <summary>The tween runs after everything appended so far; it leaves the running list and plays as part of this.</summary>
		public float Append(Tweener tween) { Insert(appendAt, tween); appendAt += TotalOf(tween); return duration; }

		/// <summary>The tween starts at the given time of the sequence.</summary>
		public float Insert(float time, Tweener tween)
		{
			HOTween.Remove(tween);
			items.Add(new KeyValuePair<float, Tweener>(time, tween));
			if (time + TotalOf(tween) > duration) duration = time + TotalOf(tween);
			return duration;
		}

		public void Play() { paused = false; HOTween.Add(this); }

		static float TotalOf(Tweener t) { return t.duration * (t.loops < 0 ? 1 : t.loops); }

		internal override bool TargetDestroyed { get { return items.TrueForAll(i => i.Value.TargetDestroyed); } }

		internal override void Startup() { }

		/// <summary>Each tween that has begun by this time is moved to its own time, in the order they were added.</summary>
		internal override void Apply(float time)
		{
			foreach (KeyValuePair<float, Tweener> item in items)
				if (time >= item.Key && !item.Value.TargetDestroyed) item.Value.Goto(time - item.Key);
		}
	}
}
