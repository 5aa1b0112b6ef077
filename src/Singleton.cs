using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// Base for controllers that live once for the whole run. Instance finds the live T or makes
	/// one on a new GameObject; it is kept across scene loads, and a second one placed in a later
	/// scene destroys itself.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						GameObject singletonObject = new GameObject(typeof(T).Name);
						instance = singletonObject.AddComponent<T>();
					}
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		protected virtual void Awake()
		{
			if (instance == null || instance == this)
			{
				instance = this as T;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
