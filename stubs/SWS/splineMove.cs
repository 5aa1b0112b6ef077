// Stand-in for SWS (Simple Waypoint System) splineMove: drives its object along waypoints set in
// the scene at a set speed, looping. Written from the game's calls; only what the game uses.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 5;

		bool moving;
		bool paused;
		float pauseLeft;   // seconds until a timed pause ends; 0 while paused until Resume
		int next;          // index of the waypoint being driven to

		/// <summary>Starts from the first waypoint and drives on to the next ones.</summary>
		public void StartMove()
		{
			if (waypoints == null || waypoints.Length == 0)
				return;
			transform.position = waypoints[0].position;
			next = waypoints.Length > 1 ? 1 : 0;
			moving = true;
			paused = false;
		}

		/// <summary>Stops where it is; a later StartMove begins from the first waypoint.</summary>
		public void Stop()
		{
			moving = false;
			paused = false;
		}

		/// <summary>0: paused until Resume; else resumes by itself after that many seconds.</summary>
		public void Pause(float seconds = 0)
		{
			paused = true;
			pauseLeft = seconds;
		}

		public void Resume()
		{
			paused = false;
			pauseLeft = 0;
		}

		void Update()
		{
			if (!moving || waypoints == null || waypoints.Length == 0)
				return;
			if (paused)
			{
				if (pauseLeft > 0)
				{
					pauseLeft -= Time.deltaTime;
					if (pauseLeft <= 0)
						Resume();
				}
				return;
			}
			float step = speed * Time.deltaTime;
			// Passing a waypoint carries the rest of the step on to the next one.
			for (int i = 0; i <= waypoints.Length && step > 0; i++)
			{
				Vector3 target = waypoints[next].position;
				float distance = Vector3.Distance(transform.position, target);
				if (distance > step)
				{
					transform.position = transform.position + (target - transform.position).normalized * step;
					break;
				}
				transform.position = target;
				step -= distance;
				next = (next + 1) % waypoints.Length;
			}
			// Faces the way it is going.
			Vector3 ahead = waypoints[next].position;
			if (Vector3.Distance(transform.position, ahead) > 0.0001f)
				transform.LookAt(ahead);
		}
	}
}
