// Stand-in for DOTween (DG.Tweening), the tween library the game calls: the enums, the tween
// with its chainable settings, and the DOTween class that the engine's frame loop ticks.
// Written from the game's calls; only what the game uses.
using System.Collections.Generic;

namespace DG.Tweening
{
	public enum Ease { Linear, InOutSine, InOutBack, OutBack, InExpo }

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { LocalAxisAdd }

	public enum ScrambleMode { None, Numerals }

	public delegate void TweenCallback();

	/// <summary>One running tween: waits its delay, then drives a value from start to end.</summary>
	public class Tweener
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal System.Action begin;          // captures the start value, after the delay
		internal System.Action<float> apply;   // sets the value at eased progress t (0 start, 1 end)
		internal bool killed;

		float delay;
		Ease ease = Ease.Linear;
		int loops = 1;
		LoopType loopType = LoopType.Restart;
		TweenCallback onComplete;
		float elapsed;
		bool started;

		internal Tweener(UnityEngine.Object target, float duration, System.Action begin, System.Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			DOTween.Add(this);
		}

		public Tweener SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>count legs (-1: forever); Yoyo legs alternate forward and back.</summary>
		public Tweener SetLoops(int count, LoopType type)
		{
			loops = count == 0 ? 1 : count;
			loopType = type;
			return this;
		}

		public Tweener OnComplete(TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}

		/// <summary>Advances by dt; true when the tween has finished.</summary>
		internal bool Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay)
				return false;
			if (!started)
			{
				started = true;
				begin();
			}
			float time = elapsed - delay;
			if (loops > 0 && (duration <= 0f || time >= duration * loops))
			{
				bool backAtStart = loopType == LoopType.Yoyo && loops % 2 == 0;
				apply(backAtStart ? 0f : 1f);
				if (onComplete != null)
					onComplete();
				return true;
			}
			if (duration <= 0f)
				return false; // forever with no length: nothing to move
			int leg = (int)(time / duration);
			float p = (time - leg * duration) / duration;
			bool backward = loopType == LoopType.Yoyo && leg % 2 == 1;
			apply(backward ? Eval(ease, 1f - p) : Eval(ease, p));
			return false;
		}

		// The ease curves, with t from 0 to 1.
		static float Eval(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.InOutSine:
					return -(System.MathF.Cos(System.MathF.PI * t) - 1f) / 2f;
				case Ease.OutBack:
					return 1f + (s + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + s * (t - 1f) * (t - 1f);
				case Ease.InOutBack:
					{
						float s2 = s * 1.525f;
						float u = 2f * t;
						if (u < 1f)
							return u * u * ((s2 + 1f) * u - s2) / 2f;
						u -= 2f;
						return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
					}
				case Ease.InExpo:
					return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * t - 10f);
				default:
					return t;
			}
		}
	}

	/// <summary>Holds the live tweens; the engine's frame loop ticks them.</summary>
	public static class DOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener t)
		{
			tweens.Add(t);
		}

		/// <summary>Advances every tween made before this Tick began; newer ones start on the next.</summary>
		internal static void Tick(float deltaTime)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.killed)
					continue;
				if (t.target == null)
				{
					t.killed = true; // its object was destroyed
					continue;
				}
				if (t.Advance(deltaTime))
					t.killed = true;
			}
			tweens.RemoveAll(t => t.killed);
		}

		/// <summary>Kills the tweens whose target is that object; their OnComplete does not run.</summary>
		internal static void Kill(UnityEngine.Object target)
		{
			foreach (Tweener t in tweens)
			{
				if (ReferenceEquals(t.target, target))
					t.killed = true;
			}
		}

		/// <summary>Drops every tween (the engine calls it when everything is reset).</summary>
		internal static void KillAll()
		{
			foreach (Tweener t in tweens)
				t.killed = true;
			tweens.Clear();
		}
	}
}
