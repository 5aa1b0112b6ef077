// Stand-in for Unity's built-in components and assets (camera, light, audio, physics bodies and
// colliders, animator, line renderer, particles, material, sprite). They hold their values; sounds,
// animation triggers and effects are written to standard output. No rendering, audio or physics.
namespace UnityEngine
{
	public class Material : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first camera in the world tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Light : Behaviour
	{
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;

		public bool isPlaying { get; private set; }

		void Report(string what, AudioClip played)
		{
			Debug.Log("sound: " + what + " " + (played == null ? "nothing" : played.name) + (mute ? " (muted)" : string.Empty) + " on " + name);
		}

		public void Play()
		{
			isPlaying = clip != null;
			Report(loop ? "play looped" : "play", clip);
		}

		public void Pause()
		{
			if (isPlaying)
			{
				isPlaying = false;
				Report("pause", clip);
			}
		}

		public void Stop()
		{
			if (isPlaying)
			{
				isPlaying = false;
				Report("stop", clip);
			}
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Report("play once", oneShot);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string triggerName)
		{
			Debug.Log("anim: " + name + " " + triggerName);
		}
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref positions, count);
		}

		public void SetPositions(Vector3[] points)
		{
			points.CopyTo(positions, 0);
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
			Debug.Log("particles: " + name);
		}
	}
}
