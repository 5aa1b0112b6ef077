using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// The dinosaur: turns with the "Horizontal" axis and runs with "Vertical" while the game
	/// plays, and wakes the physics of terrain items its trigger touches.
	/// </summary>
	public class Player : MonoBehaviour
	{
		[SerializeField]
		private float speed = 10f;
		[SerializeField]
		private float turnSpeed = 90f;
		[SerializeField]
		private float upgradeSpeed = 2f;

		private Animator animator;
		private bool isGamePlaying;
		private bool isDead;
		private bool isRunning;

		void Awake()
		{
			animator = GetComponent<Animator>();
		}

		void Start()
		{
			// Each speed upgrade level adds upgradeSpeed once.
			speed += upgradeSpeed * MyPrefs.GetSpeedUpgrade();
		}

		void OnEnable()
		{
			GameController.OnGameStart += GameController_OnGameStartResume;
			GameController.OnGameResume += GameController_OnGameStartResume;
			GameController.OnGamePause += GameController_OnGameEndPause;
			GameController.OnGameEnd += GameController_OnGameEndPause;
		}

		void OnDisable()
		{
			GameController.OnGameStart -= GameController_OnGameStartResume;
			GameController.OnGameResume -= GameController_OnGameStartResume;
			GameController.OnGamePause -= GameController_OnGameEndPause;
			GameController.OnGameEnd -= GameController_OnGameEndPause;
		}

		void GameController_OnGameStartResume(GameController gc)
		{
			isGamePlaying = true;
		}

		void GameController_OnGameEndPause(GameController gc)
		{
			isGamePlaying = false;
			SetRunning(false);
		}

		void Update()
		{
			if (!isGamePlaying || isDead)
			{
				return;
			}

			float turn = Input.GetAxis("Horizontal");
			float run = Input.GetAxis("Vertical");

			transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);
			transform.position += transform.forward * (run * speed * Time.deltaTime);
			SetRunning(run != 0);
		}

		/// <summary>
		/// The trigger only fires on a change, so holding the stick does not restart the run.
		/// </summary>
		void SetRunning(bool running)
		{
			if (running == isRunning || isDead)
			{
				return;
			}
			isRunning = running;
			animator.SetTrigger(running ? "Run" : "Idle");
		}

		public void TakeDamage()
		{
			if (!isDead)
			{
				animator.SetTrigger("Hurt");
			}
		}

		public void Die()
		{
			isDead = true;
			animator.SetTrigger("Die");
		}

		public void Attack()
		{
			animator.SetTrigger("Attack");
		}

		void OnTriggerEnter(Collider other)
		{
			TerrainItem item = other.GetComponent<TerrainItem>();
			if (item != null)
			{
				item.ActivatePhysics();
			}
		}

		void OnTriggerExit(Collider other)
		{
			TerrainItem item = other.GetComponent<TerrainItem>();
			if (item != null)
			{
				item.DeactivatePhysics();
			}
		}
	}
}
