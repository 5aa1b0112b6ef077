using UnityEngine;

namespace RALSALIO
{
	/// <summary>
	/// A passer-by the dinosaur can eat.
	/// </summary>
	public class Person : MonoBehaviour
	{
		private Animator animator;

		void Awake()
		{
			animator = GetComponent<Animator>();
		}

		public void OnHitByDinosaur()
		{
			animator.SetTrigger("Die");
			GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Attack();
		}
	}
}
