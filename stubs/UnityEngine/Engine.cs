// Stand-in for the Unity engine's player loop, scenes, assets and copies (Instantiate), with the host's
// entry points: build scenes and prefabs, register them, advance one frame, reset. Written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static int building;
		internal static int pendingScene = -1;
		const float Epsilon = 0.0001f;
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Registers the builder of a scene under its build index.
		/// </summary>
		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		/// <summary>
		/// Registers a prefab with Resources; it becomes an asset that never runs.
		/// </summary>
		public static void RegisterAsset(string path, GameObject prefab)
		{
			foreach (GameObject go in Tree(prefab))
			{
				go.isAsset = true;
				go.pending = false;
			}
			assets[path] = prefab;
		}

		/// <summary>
		/// Runs the builder with messages held back, as when a scene is read from disk; then the new
		/// objects receive Awake and OnEnable.
		/// </summary>
		public static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building == 0)
			{
				List<GameObject> made = objects.Where(go => go.pending).ToList();
				made.ForEach(go => go.pending = false);
				made.ForEach(Wake);
			}
		}

		/// <summary>
		/// The objects now in the world, oldest first.
		/// </summary>
		public static GameObject[] Objects()
		{
			return objects.Where(go => go.live).ToArray();
		}

		public static void SetAxis(string axisName, float value)
		{
			Input.axes[axisName] = value;
		}

		/// <summary>
		/// Keeps PlayerPrefs in this file: loads it now, PlayerPrefs.Save writes it.
		/// </summary>
		public static void UsePrefsFile(string path)
		{
			PlayerPrefs.Load(path);
		}

		/// <summary>
		/// One frame: a due scene load, Starts, Update, LateUpdate, due Invokes, tweens, due Destroys.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			// Only these steps run: there is no FixedUpdate, physics step or rendering as in
			// Unity's player loop, and deltaTime is taken as given, without Unity's cap on a long
			// frame.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			if (pendingScene >= 0)
			{
				LoadScene();
			}
			MonoBehaviour[] running = Running();
			foreach (MonoBehaviour b in running)
			{
				if (!b.started && IsRunning(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
			{
				foreach (MonoBehaviour b in running)
				{
					if (b.started && IsRunning(b))
					{
						Call(b, message);
					}
				}
			}
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (!invokes.Contains(invocation) || invocation.at > Time.time + Epsilon)
				{
					continue;
				}
				if (invocation.repeat > 0 && invocation.target != null)
				{
					invocation.at += invocation.repeat;
				}
				else
				{
					invokes.Remove(invocation);
				}
				if (invocation.target != null)
				{
					Call(invocation.target, invocation.method);
				}
			}
			DG.Tweening.DOTween.Tick(deltaTime);
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
			{
				if (entry.Value <= Time.time + Epsilon)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		/// <summary>
		/// Destroys every object and clears time, assets, scenes, prefs and the services' state.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			assets.Clear();
			scenes.Clear();
			pendingScene = -1;
			Time.time = 0;
			Input.axes.Clear();
			PlayerPrefs.Load(null);
			Screen.width = 1920;
			Screen.height = 1080;
			RenderSettings.Reset();
			AudioListener.volume = 1;
			Social.Reset();
			Random.generator = new System.Random(0);
			DG.Tweening.DOTween.KillAll();
			AdController.Reset();
			InventoryController.Reset();
		}

		static void LoadScene()
		{
			KeyValuePair<string, Action> scene = scenes[pendingScene];
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.isAsset && !go.keep)
				{
					DestroyNow(go);
				}
			}
			Debug.Log("scene: " + scene.Key);
			Build(scene.Value);
		}

		static bool IsRunning(MonoBehaviour b)
		{
			return b.enabledCalled && !b.destroyed && b.gameObject.live;
		}

		static MonoBehaviour[] Running()
		{
			return Objects().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>().Where(IsRunning).ToArray();
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform)
			{
				foreach (GameObject go in Tree(child.gameObject))
				{
					yield return go;
				}
			}
		}

		internal static void Wake(GameObject root)
		{
			foreach (GameObject go in Tree(root).ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					WakeComponent(c);
				}
			}
		}

		/// <summary>
		/// Awake once when the object is first live, OnEnable each time it becomes live and enabled.
		/// </summary>
		internal static void WakeComponent(Component c)
		{
			if (c.destroyed || !c.gameObject.live)
			{
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.enabledCalled && !b.destroyed)
			{
				b.enabledCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Sleep(GameObject root)
		{
			foreach (GameObject go in Tree(root).ToArray())
			{
				if (!go.live)
				{
					foreach (Component c in go.components.ToArray())
					{
						SleepComponent(c);
					}
				}
			}
		}

		internal static void SleepComponent(Component c)
		{
			if (c.enabledCalled)
			{
				c.enabledCalled = false;
				Call(c, "OnDisable");
			}
		}

		/// <summary>
		/// Destroying a Transform does nothing here, and none of the error Unity logs for it is
		/// reported.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				GameObject[] tree = Tree(go).ToArray();
				Component[] all = tree.SelectMany(g => g.components).ToArray();
				Array.ForEach(all, SleepComponent);
				foreach (Component c in all)
				{
					if (c.awoken)
					{
						Call(c, "OnDestroy");
					}
					c.destroyed = true;
				}
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.Detach();
			}
			else if (component != null && !(component is Transform))
			{
				SleepComponent(component);
				if (component.awoken)
				{
					Call(component, "OnDestroy");
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			else if (component == null)
			{
				obj.destroyed = true;
			}
		}

		internal static GameObject GameObjectOf(Object obj)
		{
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		/// <summary>
		/// Copies the whole hierarchy and its components' serialized fields; references to objects
		/// inside the copied hierarchy point to their copies, any other reference stays.
		/// </summary>
		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = GameObjectOf(original);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, typeof(Component), map);
				}
			}
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			Wake(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			copy.tag = source.tag;
			copy.SetActiveQuietly(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, map).transform.AttachTo(copy.transform);
			}
			return copy;
		}

		static bool IsSerialized(FieldInfo field)
		{
			return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType)
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
		}

		static void CopyFields(object source, object copy, Type stopAt, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != stopAt && t != null; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					if (IsSerialized(field))
					{
						field.SetValue(copy, CopyValue(field.GetValue(source), map));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return arrayCopy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					listCopy.Add(CopyValue(item, map));
				}
				return listCopy;
			}
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, typeof(object), map);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Unity's message call: the method of that name, private or not, most-derived first; an
		/// exception is logged and the frame goes on.
		/// </summary>
		internal static void Call(Object target, string methodName, object argument = null)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static MethodInfo FindMethod(Type type, string methodName)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName))
			{
				methods[type] = byName = new Dictionary<string, MethodInfo>();
			}
			MethodInfo method;
			if (!byName.TryGetValue(methodName, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				}
				byName[methodName] = method;
			}
			return method;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// An axis that was never set reads 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			Debug.Log("screen: " + width + "x" + height);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("error: " + message);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0 here and reseeded with 0 by Engine.Reset, so every run draws the same
		/// numbers, unlike Unity, whose generator starts from a varying seed.
		/// </summary>
		internal static System.Random generator = new System.Random(0);

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The asset registered under the path, or its component T; an unregistered model or effect is
		/// a blank placeholder named after the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			GameObject asset;
			if (!Engine.assets.TryGetValue(path, out asset))
			{
				if (typeof(T) != typeof(GameObject) && typeof(T) != typeof(Transform))
				{
					return null;
				}
				// Unity's Resources.Load returns null for a missing path; this stub makes and
				// registers a blank object instead, so a later load of the same path returns that
				// same object.
				asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				Engine.RegisterAsset(path, asset);
			}
			return typeof(T) == typeof(GameObject) ? asset as T : asset.GetComponent(typeof(T)) as T;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !System.IO.File.Exists(path))
			{
				return;
			}
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts[1] == "int")
				{
					values[parts[0]] = int.Parse(parts[2]);
				}
				else
				{
					values[parts[0]] = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void Save()
		{
			// Without a file from Engine.UsePrefsFile nothing is written, so values last only
			// until Engine.Reset clears them, unlike Unity, which keeps PlayerPrefs on disk.
			if (file != null)
			{
				System.IO.File.WriteAllLines(file, values.Select(pair => pair.Key + "\t"
					+ (pair.Value is int ? "int" : "float") + "\t"
					+ Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture)));
			}
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static bool fog;
		public static Color fogColor;
		public static Color ambientLight;

		internal static void Reset()
		{
			skybox = null;
			fog = false;
			fogColor = ambientLight = new Color(0, 0, 0, 1);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scene is built at the start of the next frame, after the current one's objects go.
		/// </summary>
		public static void LoadSceneAsync(int sceneBuildIndex)
		{
			// This stub returns nothing, unlike Unity's LoadSceneAsync, which returns an
			// AsyncOperation, and it keeps a single index, so a later call before the next frame
			// replaces an earlier one.
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}
