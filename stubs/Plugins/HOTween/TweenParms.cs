// Stand-in for HOTween (Holoville.HOTween 1.x): TweenParms and SequenceParms, the chained settings of a tween or sequence.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<Tweener.Prop> props = new List<Tweener.Prop>();
		internal EaseType ease = EaseType.EaseOutQuart; // HOTween's default ease
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete, onStepComplete;

		/// <summary>A public property or field of the target, by name: its end value (float, Vector3, Color or a path), or its change when relative.</summary>
		public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(new Tweener.Prop { name = propName, value = endValue, relative = isRelative });
			return this;
		}

		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		/// <summary>-1 loops for ever.</summary>
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms AutoKill(bool active) { autoKill = active; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
		public TweenParms OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return this; }
	}

	public class SequenceParms
	{
		internal bool autoKill = true;

		public SequenceParms AutoKill(bool active) { autoKill = active; return this; }
	}
}
