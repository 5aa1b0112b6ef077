// The host plays Unity's part: it registers the prefabs and scenes, loads the main menu, runs
// frames of 1/30 s and turns typed commands into taps, input, collisions, triggers and animation
// events. Optional first argument: a file that keeps PlayerPrefs between runs.
using System;
using System.Globalization;
using System.Linq;
using RALSALIO;
using SWS;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>
		/// How long the world runs after each command, so that taps and slides play out.
		/// </summary>
		public const float SettleTime = 1f;

		public static void Main(string[] args)
		{
			Start(args.Length > 0 ? args[0] : null);
			string line;
			while ((line = Console.ReadLine()) != null && Run(line))
			{
			}
			PlayerPrefs.Save();
		}

		public static void Start(string prefsFile)
		{
			Engine.Reset();
			Engine.UsePrefsFile(prefsFile);
			Prefabs.Register();
			Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)SceneController.SceneIndex.MainMenuScene);
			Wait(SettleTime);
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
			{
				Engine.Frame(FrameTime);
			}
		}

		/// <summary>
		/// Runs one typed command; false for quit.
		/// </summary>
		public static bool Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			string name = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
			case "quit":
				return false;
			case "look":
				Look();
				return true;
			case "wait":
				Wait(Number(words[1]));
				return true;
			case "tap":
				With<Button>(name, button => button.onClick.Invoke());
				break;
			case "toggle":
				With<Toggle>(words[1], toggle => toggle.isOn = words[2] == "on");
				break;
			case "slide":
				With<Slider>(words[1], slider => slider.value = Number(words[2]));
				break;
			case "move":
				Engine.SetAxis("Horizontal", Number(words[1]));
				Engine.SetAxis("Vertical", Number(words[2]));
				break;
			case "hit":
				Touch(name, "OnCollisionEnter", true);
				break;
			case "enter":
				Touch(name, "OnTriggerEnter", false);
				break;
			case "exit":
				Touch(name, "OnTriggerExit", false);
				break;
			case "shoot":
				With<Enemy>(name, enemy => Array.ForEach(new[] { "ShootStart", "ShootMiddle", "ShootEnd" }, step => enemy.SendMessage(step)));
				break;
			default:
				Console.WriteLine("commands: tap NAME, toggle NAME on|off, slide NAME VALUE, move H V, hit NAME, enter NAME, exit NAME, shoot NAME, wait SECONDS, look, quit");
				return true;
			}
			Wait(SettleTime);
			return true;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A player sees an object while it and its parents are active, not shrunk to nothing, and
		/// its screen has slid in.
		/// </summary>
		static bool Visible(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.localScale.x < 0.01f || t.parent == null && t is RectTransform && (Math.Abs(t.position.x) >= Screen.width || Math.Abs(t.position.y) >= Screen.height))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The newest visible object of that name with a T.
		/// </summary>
		static void With<T>(string name, Action<T> action) where T : Component
		{
			T found = Engine.Objects().Reverse().Where(go => go.name == name && Visible(go)).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
			if (found == null)
			{
				Console.WriteLine("no " + typeof(T).Name.ToLower() + " " + name + " here");
				return;
			}
			action(found);
		}

		/// <summary>
		/// The dinosaur and the named object meet: both get the message, each about the other.
		/// </summary>
		static void Touch(string name, string message, bool collision)
		{
			Collider player = GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>();
			With<Collider>(name, other =>
			{
				player.SendMessage(message, collision ? (object)new Collision(other) : other);
				other.SendMessage(message, collision ? (object)new Collision(player) : player);
			});
		}

		/// <summary>
		/// Prints every screen and dialog a player sees, with its texts, buttons, bars and toggles,
		/// then the world: dinosaur, camera, cars, waking items, effects and sky.
		/// </summary>
		public static void Look()
		{
			foreach (GameObject root in Engine.Objects().Where(go => go.transform.parent == null && go.transform is RectTransform && Visible(go)))
			{
				Console.WriteLine("[" + root.name + "]");
				Describe(root.transform, 1);
			}
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player != null)
			{
				Console.WriteLine("dinosaur at " + player.transform.position + " facing " + Math.Round(player.transform.eulerAngles.y) + ", camera at " + Camera.main.transform.position);
				foreach (GameObject go in Engine.Objects())
				{
					splineMove car = go.GetComponent<splineMove>();
					Rigidbody body = go.GetComponent<Rigidbody>();
					if (car != null)
					{
						Console.WriteLine(go.name + " at " + go.transform.position + (car.enabled ? string.Empty : ", stopped"));
					}
					if (go.tag == "TerrainItem" && body != null && !body.isKinematic)
					{
						Console.WriteLine(go.name + " physics awake");
					}
					if (go.name.EndsWith("(Clone)") && go.transform.parent == null && !(go.transform is RectTransform))
					{
						Console.WriteLine("effect " + go.name);
					}
				}
				Console.WriteLine("sky " + (RenderSettings.skybox == null ? "none" : RenderSettings.skybox.name) + ", fog " + RenderSettings.fogColor + ", ambient " + RenderSettings.ambientLight);
			}
		}

		static void Describe(Transform parent, int depth)
		{
			foreach (Transform child in parent)
			{
				GameObject go = child.gameObject;
				if (!go.activeSelf || !Visible(go))
				{
					continue;
				}
				Text text = go.GetComponent<Text>();
				Image image = go.GetComponent<Image>();
				Toggle toggle = go.GetComponent<Toggle>();
				Slider slider = go.GetComponent<Slider>();
				string line = go.name
					+ (go.GetComponent<Button>() != null ? " [tap]" : string.Empty)
					+ (text != null ? " \"" + text.text + "\"" : string.Empty)
					+ (image != null && image.sprite != null ? " " + image.sprite.name : string.Empty)
					+ (image != null && (image.fillAmount < 1 || go.name.EndsWith("Bar") || go.name == "Fill") ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty)
					+ (toggle != null ? (toggle.isOn ? " on" : " off") : string.Empty)
					+ (slider != null ? " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty);
				Console.WriteLine(new string(' ', depth * 2) + line);
				Describe(child, depth + 1);
			}
		}
	}
}
