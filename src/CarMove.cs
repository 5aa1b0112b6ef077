/*
 * Drives the splineMove on the same object from the game's lifecycle events: game start begins
 * movement, pause and resume suspend and continue it, and game end stops it. Handlers are attached
 * while the component is enabled.
 */
using UnityEngine;
using SWS;

namespace RALSALIO
{
	/// <summary>
	/// RequireComponent ensures Awake's GetComponent finds a splineMove.
	/// </summary>
	[RequireComponent(typeof(splineMove))]
	public class CarMove : MonoBehaviour
	{
		private splineMove mSplineMove;

		public CarMove ()
		{
		}

		private void Awake()
		{
			mSplineMove = GetComponent <splineMove>();
		}

		private void OnEnable ()
		{
			GameController.OnGameStart += GameController_OnGameStart;
			GameController.OnGameResume += GameController_OnGameResume;
			GameController.OnGameEnd += GameController_OnGameEnd;
			GameController.OnGamePause += GameController_OnGamePause;
		}

		/// <summary>
		/// Unsubscribing here stops the static events from calling handlers on disabled or
		/// destroyed cars.
		/// </summary>
		private void OnDisable ()
		{
			GameController.OnGameStart -= GameController_OnGameStart;
			GameController.OnGameResume -= GameController_OnGameResume;
			GameController.OnGameEnd -= GameController_OnGameEnd;
			GameController.OnGamePause -= GameController_OnGamePause;
		}

		void GameController_OnGamePause (GameController gc)
		{
			mSplineMove.Pause (0);
		}

		void GameController_OnGameEnd (GameController gc)
		{
			mSplineMove.Stop();
		}

		void GameController_OnGameStart (GameController gc)
		{
			mSplineMove.StartMove();
		}

		void GameController_OnGameResume (GameController gc)
		{
			mSplineMove.Resume();
		}
	}
}
