// Stand-in for HOTween (Holoville.HOTween 1.x): what tweens and sequences share - time, loops, callbacks.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class TweenComponent
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete, onStepComplete;
		internal bool paused, started, complete;
		internal float position;

		internal virtual bool TargetDestroyed { get { return false; } }
		internal abstract void Startup();
		internal abstract void Apply(float time);

		/// <summary>Moves to the given time since the start (all loops); a Yoyo loop runs backwards every second time.
		/// OnStepComplete follows each finished loop, OnComplete the last one.</summary>
		internal void Goto(float time)
		{
			if (complete) return;
			if (!started) { started = true; Startup(); }
			bool done = loops >= 0 && time >= duration * loops;
			int loopsBefore = duration > 0f ? (int)(position / duration) : 0;
			int loopsAfter = done ? loops : (int)(time / duration);
			position = done ? duration * loops : time;
			int loop = done ? loops - 1 : loopsAfter;
			float t = done ? duration : time - loop * duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
			Apply(t);
			for (int i = loopsBefore; i < loopsAfter; i++) if (onStepComplete != null) onStepComplete();
			if (done)
			{
				complete = true;
				if (onComplete != null) onComplete();
			}
		}
	}
}
