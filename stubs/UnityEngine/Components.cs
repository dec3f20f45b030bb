// Stand-in for the Unity engine's built-in components and assets: they keep the values the scripts set.
// Nothing is drawn, simulated or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Camera.main is the active camera tagged "MainCamera".
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Light : Behaviour
	{
		public float intensity;
	}

	public class Animation : Behaviour
	{
	}

	/// <summary>
	/// Keeps its bools and triggers; a trigger stays set, as no state machine consumes it.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

		public void SetBool(string name, bool value) => parameters[name] = value;

		public void SetTrigger(string name) => parameters[name] = true;

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.parameters = new Dictionary<string, bool>(parameters);
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>
	/// time runs on unscaled time while the clip plays; playback stops at the clip's length.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;
		double start;

		public bool isPlaying => playing && clip != null && Time.unscaledNow - start < clip.length;

		public float time
		{
			get => isPlaying ? (float)(Time.unscaledNow - start) : 0;
			set => start = Time.unscaledNow - value;
		}

		public void Play()
		{
			playing = clip != null;
			start = Time.unscaledNow;
		}

		public void Stop() => playing = false;
	}

	/// <summary>
	/// A looping system that plays from Play on; no particles are simulated, so Clear has none to remove.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Clear()
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Collider2D : Behaviour
	{
	}

	/// <summary>
	/// A contact the host reports: there is no physics.
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;

		public Collision2D(Collider2D collider) => this.collider = collider;
	}
}

namespace UnityEngine.Audio
{
	/// <summary>
	/// Keeps the floats set by name.
	/// </summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			floats[name] = value;
			return true;
		}

		public bool ClearFloat(string name) => floats.Remove(name);

		public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
	}
}
