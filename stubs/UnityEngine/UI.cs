// Stand-in for the Unity engine's UI: the widgets keep their values, and Toggle and Slider raise
// onValueChanged when their value changes, so the host wires them as the scene does.
using System;

namespace UnityEngine.Events
{
	public class UnityEvent<T0>
	{
		Action<T0> calls;

		public void AddListener(Action<T0> call) => calls += call;

		public void Invoke(T0 arg0) => calls?.Invoke(arg0);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Behaviour
	{
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get => current;
			set
			{
				if (current == value)
					return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
