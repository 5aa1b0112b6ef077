// Stand-in for Unity's UI components (Text, Image, Button, Toggle and ToggleGroup, Slider) and its
// events (UnityEvent with calls stored as the inspector stores them). Nothing is drawn: they hold
// values and call their listeners. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// A call set in the inspector: the target's method, given the stored argument, or the event's
	/// own value when none is stored.
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public Object argument;
	}

	/// <summary>
	/// Holds the calls the inspector stores; the game adds no listeners of its own.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>
		/// For the host, which wires the scene as the inspector would.
		/// </summary>
		public void AddPersistentCall(Object target, string methodName, Object argument = null)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		protected void InvokePersistent(object value)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target != null)
				{
					Engine.Call(call.target, call.methodName, (object)call.argument ?? value);
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void Invoke()
		{
			InvokePersistent(null);
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField]
		float m_FillAmount = 1f;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Button : MonoBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ToggleGroup : MonoBehaviour
	{
	}

	public class Toggle : MonoBehaviour
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleGroup group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField]
		bool m_IsOn;

		/// <summary>
		/// A change calls onValueChanged; turning one on in a group turns the group's others off.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				if (value && group != null)
				{
					foreach (Toggle other in Engine.Objects().Select(go => go.GetComponent<Toggle>()).Where(t => t != null && t != this && t.group == group))
					{
						other.isOn = false;
					}
				}
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : MonoBehaviour
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField]
		float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				value = Mathf.Clamp01(value);
				if (m_Value != value)
				{
					m_Value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
