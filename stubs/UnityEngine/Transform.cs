// Stand-in for Unity's Transform and RectTransform: a parent-child hierarchy with local and world
// position, rotation and scale. Written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each transform's parent link and its parent's child list in step. World position and
	/// rotation are worked out by walking up the parents. SetParent also sleeps or wakes the object
	/// through Engine when reparenting changes whether it is live.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>
		/// A child by name, or by a path of names joined with '/'.
		/// </summary>
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.Find(child => child.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// With worldPositionStays, this stub restores only the world position and rotation and
		/// leaves localScale as it was. Unity also keeps the world scale.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool wasActive = gameObject.live;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Detach();
			if (parent != null)
			{
				AttachTo(parent);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (wasActive && !gameObject.live)
			{
				Engine.Sleep(gameObject);
			}
			else if (!wasActive && gameObject.live)
			{
				Engine.Wake(gameObject);
			}
		}

		internal void AttachTo(Transform parent)
		{
			m_Parent = parent;
			parent.children.Add(this);
		}

		internal void Detach()
		{
			if (m_Parent != null)
			{
				m_Parent.children.Remove(this);
				m_Parent = null;
			}
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(localRotation) * ((m_Parent == null ? point : m_Parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 0)
			{
				rotation = Quaternion.LookRotation(direction);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	/// <summary>
	/// This stub adds nothing to Transform: it has no anchors, pivot or size, unlike Unity's
	/// RectTransform.
	/// </summary>
	public class RectTransform : Transform
	{
	}
}
