// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... calls the game makes on
// Transform, Text and Image, and DOKill. Written from the game's calls; only what the game uses.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static readonly System.Random random = new System.Random();

		static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t; // unclamped, so back eases overshoot
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return new Tweener(target, duration, () => start = target.position,
				t => target.position = Lerp(start, endValue, t));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			Vector3 end = Vector3.one * endValue;
			return new Tweener(target, duration, () => start = target.localScale,
				t => target.localScale = Lerp(start, end, t));
		}

		/// <summary>LocalAxisAdd: turns by endValue (degrees) on top of the starting local rotation.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Quaternion start = Quaternion.identity;
			return new Tweener(target, duration, () => start = target.localRotation,
				t => target.localRotation = start * Quaternion.Euler(endValue * t));
		}

		/// <summary>
		/// Wobbles the scale by up to strength, vibrato times, fading out; randomness (degrees)
		/// shifts the axes out of step. Ends at the starting scale.
		/// </summary>
		public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			Vector3 start = Vector3.zero;
			float shift = randomness * System.MathF.PI / 180f;
			return new Tweener(target, duration, () => start = target.localScale, t =>
			{
				if (t >= 1f)
				{
					target.localScale = start;
					return;
				}
				float phase = t * vibrato * 2f * System.MathF.PI;
				float size = strength * (1f - t);
				target.localScale = start + new Vector3(
					size * System.MathF.Sin(phase),
					size * System.MathF.Sin(phase + shift),
					size * System.MathF.Sin(phase + 2f * shift));
			});
		}

		/// <summary>
		/// The text grows to endValue over the duration; with Numerals the part not yet shown is
		/// random digits. With rich text the tags are kept whole and only the letters grow.
		/// </summary>
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
		{
			string end = endValue ?? string.Empty;
			int letters = 0;
			for (int i = 0; i < end.Length; i = TagEnd(end, i, richTextEnabled) + 1)
				letters += TagEnd(end, i, richTextEnabled) == i ? 1 : 0;
			return new Tweener(target, duration, () => { }, t =>
			{
				int shown = t >= 1f ? letters : (int)(System.Math.Clamp(t, 0f, 1f) * letters);
				StringBuilder sb = new StringBuilder();
				int n = 0;
				for (int i = 0; i < end.Length; i++)
				{
					int tagEnd = TagEnd(end, i, richTextEnabled);
					if (tagEnd > i)
						sb.Append(end, i, tagEnd - i + 1); // a tag, kept whole
					else if (n++ < shown)
						sb.Append(end[i]);
					else if (scrambleMode == ScrambleMode.Numerals)
						sb.Append((char)('0' + random.Next(10)));
					i = tagEnd;
				}
				target.text = sb.ToString();
			});
		}

		// The index of the '>' closing a rich-text tag that starts at i, else i.
		static int TagEnd(string s, int i, bool rich)
		{
			int close = rich && s[i] == '<' ? s.IndexOf('>', i) : -1;
			return close > i ? close : i;
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			float start = 0f;
			return new Tweener(target, duration, () => start = target.fillAmount,
				t => target.fillAmount = start + (endValue - start) * t);
		}

		/// <summary>Fades the image's alpha.</summary>
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			float start = 0f;
			return new Tweener(target, duration, () => start = target.color.a, t =>
			{
				Color c = target.color;
				c.a = start + (endValue - start) * t;
				target.color = c;
			});
		}

		/// <summary>Kills the tweens whose target is this object.</summary>
		public static void DOKill(this Component target)
		{
			DOTween.Kill(target);
		}
	}
}
