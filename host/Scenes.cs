// What the game's two scenes hold, built as the editor would save them: the main menu, and the
// city with its HUD, game-over dialog, dinosaur, camera, sky, sounds, terrain items, cars and
// people. Art is blank; clips, sprites and materials are placeholders named after their use.
using System;
using System.Linq;
using RALSALIO;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene((int)SceneController.SceneIndex.MainMenuScene, "MainMenuScene", MainMenu);
			Engine.RegisterScene((int)SceneController.SceneIndex.GameScene, "GameScene", Game);
		}

		static void MainMenu()
		{
			SoundController sound = Make("SoundController", null).AddComponent<SoundController>();
			foreach (var field in typeof(SoundClips).GetFields())
			{
				field.SetValue(sound.clips, Asset<AudioClip>(field.Name));
			}
			UnityEngine.Object.Instantiate(Resources.Load<MainMenuScreen>("Prefabs/MainMenuScreen")).name = "MainMenuScreen";
		}

		static void Game()
		{
			Transform hud = UI("HUD", null).transform;
			// The points of a hit are counted before the hit that completes the targets ends the game.
			GameObject controllerObject = Make("GameController", null, typeof(AudioSource), typeof(TimeController), typeof(ExperiencePointsController), typeof(TargetsController));
			controllerObject.tag = "GameController";
			controllerObject.GetComponent<AudioSource>().clip = Asset<AudioClip>("TimeRunningOutClip");
			GameController controller = controllerObject.AddComponent<GameController>();
			controllerObject.GetComponent<TimeController>().timerText = Text("Timer", hud, "Time: 0");
			TargetsController targets = controllerObject.GetComponent<TargetsController>();
			targets.targetsText = Text("Targets", hud, "0/0");
			targets.targetsBar = Image("TargetsBar", hud, 0);
			Button("Pause", hud, controller, "OnClickPause");
			Set(controller, "gameOverDialogue", GameOver());

			GameObject player = Dinosaur(hud);
			GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(SmoothFollowTarget));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 5, -10);
			camera.GetComponent<SmoothFollowTarget>().target = player.transform;
			Make("Fireworks", camera.transform, typeof(ParticleSystem)).SetActive(false);

			SkyboxSwitcher sky = Make("Sky", null).AddComponent<SkyboxSwitcher>();
			sky.m_LightList = Enumerable.Range(0, 4).Select(i => Make("Light" + i, null, typeof(Light)).GetComponent<Light>()).ToArray();
			sky.m_SkyboxList = Enumerable.Range(0, 4).Select(i => Asset<Material>("Skybox" + i)).ToArray();

			AudioSource ambience = Make("CityAmbience", null, typeof(AudioSource), typeof(PlaySoundEffect)).GetComponent<AudioSource>();
			ambience.clip = Asset<AudioClip>("CityAmbienceClip");
			ambience.loop = true;
			Make("Vehicles", null, typeof(PlayRandomBackgroundSound));

			Items();
		}

		/// <summary>
		/// The dinosaur with its health bar on the HUD and a head whose child is tagged "Mouth".
		/// </summary>
		static GameObject Dinosaur(Transform hud)
		{
			GameObject player = Make("Dinosaur", null, typeof(Rigidbody), typeof(BoxCollider), typeof(Animator), typeof(Player), typeof(PlayerHealth), typeof(PlayerHit));
			player.tag = "Player";
			Make("Mouth", Make("Head", player.transform).transform).tag = "Mouth";
			PlayerHealth health = player.GetComponent<PlayerHealth>();
			Set(health, "BackgroundImage", Image("DamageFlash", hud));
			Set(health, "startingColor", new Color(1, 0, 0, 0));
			Set(health, "bar", Image("HealthBar", hud));
			Set(health, "icon", UI("HealthIcon", hud).transform);
			return player;
		}

		/// <summary>
		/// The inactive results dialog, its parts at zero scale until the dialog reveals them.
		/// </summary>
		static GameOverDialogue GameOver()
		{
			GameOverDialogue dialog = UI("GameOverDialogue", null).AddComponent<GameOverDialogue>();
			Transform t = dialog.transform;
			t.localScale = Vector3.zero;
			dialog.titleText = Text("Title", t);
			dialog.timeSavedBar = Bar(Text("TimeSaved", t).transform, "TimeSavedBar");
			dialog.xpPointsText = Text("XpPoints", t, "0");
			dialog.targetBar = Bar(UI("TargetsRow", t).transform, "TargetBar");
			dialog.starsParent = UI("Stars", t).transform;
			for (int i = 0; i < 3; i++)
			{
				Image("Star" + i, dialog.starsParent).transform.localScale = Vector3.zero;
			}
			dialog.homeButton = Hidden(Button("Home", t, dialog, "OnClickHome"));
			dialog.restartButton = Hidden(Button("Restart", t, dialog, "OnClickRestart"));
			dialog.nextButton = Hidden(Button("Next", t, dialog, "OnClickNext"));
			dialog.leaderboardButton = Hidden(Button("Leaderboard", t, dialog, "OnClickLeaderBoard"));
			dialog.gameObject.SetActive(false);
			return dialog;
		}

		static Image Bar(Transform parent, string name)
		{
			Image bar = Image(name, parent);
			Image("Fill", bar.transform, 0);
			Image("Tick", bar.transform).transform.localScale = Vector3.zero;
			return bar;
		}

		static Transform Hidden(Component component)
		{
			component.transform.localScale = Vector3.zero;
			return component.transform;
		}

		/// <summary>
		/// Enough items of every type a level targets, named Type1, Type2, ...; the cars drive on
		/// waypoints; a gas can, a person and a guard besides.
		/// </summary>
		static void Items()
		{
			int placed = 0;
			foreach (var group in LevelController.Instance.LevelList.GroupBy(level => level.itemType))
			{
				int count = group.Max(level => level.targetCount);
				for (int i = 1; i <= count; i++)
				{
					GameObject item = Item(group.Key + i.ToString(), group.Key, new Vector3(placed % 20 * 6 - 60, 0, placed / 20 * 6 + 20));
					placed++;
					if (group.Key == TerrainItemType.Car)
					{
						Car(item, i);
					}
				}
			}
			Item("GasCan1", TerrainItemType.GasCan, new Vector3(-10, 0, 10));
			Item("Person1", TerrainItemType.Person, new Vector3(10, 0, 10), typeof(Animator), typeof(Person));
			GameObject soldier = Item("Soldier1", TerrainItemType.Soldier, new Vector3(0, 0, 15), typeof(Animator), typeof(AudioSource), typeof(Enemy));
			soldier.GetComponent<AudioSource>().clip = Asset<AudioClip>("GunShotClip");
			GameObject gun = Make("Gun", soldier.transform, typeof(Light), typeof(LineRenderer), typeof(ParticleSystem));
			Enemy enemy = soldier.GetComponent<Enemy>();
			Set(enemy, "damageValue", 10f);
			Set(enemy, "range", 12f);
			Set(enemy, "gunLight", gun.GetComponent<Light>());
			Set(enemy, "gunLine", gun.GetComponent<LineRenderer>());
			Set(enemy, "gunParticles", gun.GetComponent<ParticleSystem>());
		}

		/// <summary>
		/// The first BoxCollider is the item's own: a guard's range trigger.
		/// </summary>
		static GameObject Item(string name, TerrainItemType type, Vector3 position, params Type[] components)
		{
			GameObject item = Make(name, null, new[] { typeof(BoxCollider), typeof(Rigidbody) }.Concat(components).ToArray());
			item.tag = "TerrainItem";
			item.transform.position = position;
			item.GetComponent<Rigidbody>().isKinematic = true;
			item.AddComponent<TerrainItem>().itemType = type;
			return item;
		}

		static void Car(GameObject car, int lane)
		{
			car.AddComponent<CarMove>();
			Vector3[] corners = { new Vector3(-40, 0, 0), new Vector3(40, 0, 0), new Vector3(40, 0, 80), new Vector3(-40, 0, 80) };
			car.GetComponent<splineMove>().waypoints = corners.Select((corner, i) =>
			{
				Transform waypoint = Make(car.name + "Waypoint" + i, null).transform;
				waypoint.position = corner + new Vector3(0, 0, lane * 4);
				return waypoint;
			}).ToArray();
		}
	}
}
