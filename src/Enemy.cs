/*
 * Drives an enemy that turns toward and shoots the player while the player is inside its box
 * trigger. Awake caches components and the mouth transform, and Start scales the trigger by the
 * stored range upgrade. Trigger enter and exit set or clear the target and switch animator
 * triggers, and Update keeps facing the target. The public ShootStart, ShootMiddle and ShootEnd do
 * nothing unless isGamePlaying is true; GameController start, resume, pause and end events toggle
 * that flag. OnHitByDinosaur takes the enemy out of play and attaches it to the mouth.
 */
using UnityEngine;

namespace RALSALIO
{
	public class Enemy : MonoBehaviour
	{

		[SerializeField]
	 	private float damageValue;
		[SerializeField]
		private float range;
		[SerializeField]
		private float upgradeRange=3;
		[SerializeField]
		private Light gunLight;
		[SerializeField]
		private LineRenderer gunLine;
		[SerializeField]
		private ParticleSystem gunParticles;
		[SerializeField]
		private float disableLightEffect=0.06f;
		private Transform target;
		private Transform targetMouth;
		private BoxCollider rangeBoxCollider;
		private Animator animator;
		AudioSource audioSource;
		private bool isGamePlaying = false;

		void Awake () 
		{
			// The first BoxCollider on the object is treated as the range trigger, so component
			// order on the prefab matters.
			rangeBoxCollider = GetComponents<BoxCollider> () [0];
			animator = GetComponent<Animator>();
			audioSource = GetComponent<AudioSource>();
			audioSource.mute = !SoundController.IsSoundOn();
			// The gun line aims at the parent of the Mouth-tagged object, which must exist when
			// Awake runs.
			targetMouth=GameObject.FindGameObjectWithTag("Mouth").transform.parent;
		}

		void Start()
		{
			// Each upgrade level shrinks the range, for example 10 - 3 * 2 = 4, which gives a 4 x
			// 1 x 4 trigger.
			range -= upgradeRange * MyPrefs.GetEnemyRangeUpgrade ();
			rangeBoxCollider.size = new Vector3 (range, 1, range);
		}

		void SoundController_OnSoundValueChange (bool isEnabled)
		{
			if (audioSource) 
			{
				audioSource.mute = !isEnabled;
			}
		}

		/// <summary>
		/// Subscriptions are paired with the removals in OnDisable, so a disabled enemy stops
		/// receiving the static events.
		/// </summary>
		void OnEnable ()
		{
			GameController.OnGameStart+=GameController_OnGameStartResume;
			GameController.OnGameResume+=GameController_OnGameStartResume;
			GameController.OnGamePause+=GameController_OnGameEndPause;
			GameController.OnGameEnd+=GameController_OnGameEndPause;
			SoundController.OnSoundValueChange+=SoundController_OnSoundValueChange;

		}

		void OnDisable ()
		{
			GameController.OnGameStart-=GameController_OnGameStartResume;
			GameController.OnGameResume-=GameController_OnGameStartResume;
			GameController.OnGamePause-=GameController_OnGameEndPause;
			GameController.OnGameEnd-=GameController_OnGameEndPause;
			SoundController.OnSoundValueChange-=SoundController_OnSoundValueChange;
		}

		void GameController_OnGameStartResume (GameController obj)
		{
			isGamePlaying = true;
		}
		void GameController_OnGameEndPause (GameController obj)
		{
			isGamePlaying = false;
		}


		/// <summary>
		/// Destroying every box collider stops further trigger callbacks. Clearing target stops
		/// Update from turning the enemy and stops the gun effects. It is then parked at zero local
		/// offset under the mouth.
		/// </summary>
		public void OnHitByDinosaur()
		{
			var colliders = GetComponents<BoxCollider>();

			foreach (var col in colliders)
			{
				GameObject.Destroy(col);
			}

			GetComponent<Rigidbody>().isKinematic = true;
			this.target = null;
			animator.SetTrigger("Running");
			var player = GameObject.FindGameObjectWithTag("Player").transform;
			player.GetComponent<Player> ().Attack ();
			var mouth=GameObject.FindGameObjectWithTag("Mouth");
			transform.SetParent(mouth.transform);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}


		void OnTriggerEnter (Collider col)
		{
			if (col.gameObject.tag == "Player") 
			{
				target = col.gameObject.transform;
				animator.SetTrigger ("Shoot");
				Debug.Log("Trigger Enter of "+name);
			}
		}
		
		void OnTriggerExit (Collider col)
		{
			if (col.gameObject.tag == "Player") 
			{
				target = null;
				animator.SetTrigger ("Idle");
				Debug.Log("Trigger Exit of "+name);
			}
		}

		void Update ()
		{
				if (target) 
				{	
				 	transform.LookAt (target);
				}
		}
		
		/// <summary>
		/// Sound plays only with a target, and EnableGunEffects also checks the target, so without
		/// one nothing happens.
		/// </summary>
		public void ShootStart ()
		{
			if (isGamePlaying) {
					if (target) {
						audioSource.Play ();
					}	
					EnableGunEffects();
				}
		}

		private void DisableGunEffects ()
		{
			gunLight.enabled = false;
			gunLine.enabled = false;
		}
		
		public void ShootMiddle ()
		{
			if (isGamePlaying) {
					EnableGunEffects ();
				}
		}
		
		/// <summary>
		/// Damage is applied only here, once per call; the target must carry a PlayerHealth
		/// component.
		/// </summary>
		public void ShootEnd ()
		{
			if (isGamePlaying) {
					EnableGunEffects ();
					if (target) {
						target.GetComponent<PlayerHealth>().TakeDamage (damageValue);
					}
				}
		}

		/// <summary>
		/// Draws a two-point line from the gun to targetMouth rather than to target, then hides the
		/// light and line after disableLightEffect seconds. The particles are left to finish on
		/// their own.
		/// </summary>
		private void EnableGunEffects ()
		{
	
			if (target) 
			{
				gunLight.enabled = true;
				gunParticles.Play();
				gunLine.enabled = true;
				Vector3[] targetPos= { gunLine.transform.position, targetMouth.transform.position };
				gunLine.SetVertexCount(2);
				gunLine.SetPositions (targetPos);
				Invoke("DisableGunEffects",disableLightEffect);
			}
		}
	
	}

}
