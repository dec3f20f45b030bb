// Stand-in for the Unity engine's player loop: scenes, the lifecycle calls, coroutines and Invoke, a
// fixed-step frame, time, input, the application and the saved prefs. Host is what the program that
// plays the scripts (example/) uses to build scenes, step frames and press keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public const float step = 1f / 60;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static long frameCount;

		/// <summary>
		/// Ends whatever ran before, as a new start of the application does.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in objects.ToArray())
				Remove(gameObject, true);
			routines.Clear();
			loads.Clear();
			keysDown.Clear();
			frameCount = 0;
			Time.now = Time.unscaledNow = 0;
			Time.timeScale = 1;
			Time.deltaTime = Time.unscaledDeltaTime = step;
			quit = false;
		}

		/// <summary>
		/// Holds an object out of the scene, as a prefab: it gets no calls and no Find sees it.
		/// </summary>
		public static void Prefab(GameObject gameObject) => Remove(gameObject, false);

		public static void Press(KeyCode key) => keysDown.Add(key);

		/// <summary>
		/// One frame: Start before a script's first Update, Update, then the Invokes and coroutines that are
		/// due, then a scene load that was let through before this frame.
		/// </summary>
		public static void Frame()
		{
			AsyncOperation[] ready = loads.Where(load => load.allowSceneActivation).ToArray();
			frameCount++;
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.unscaledNow += step;
			MonoBehaviour[] behaviours = objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.started && Live(behaviour))
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			foreach (MonoBehaviour behaviour in behaviours)
				if (Live(behaviour))
					behaviour.Call("Update");
			foreach (Routine routine in routines.ToArray())
				if (routines.Contains(routine) && routine.Due)
					routine.Step();
			foreach (AsyncOperation load in ready)
			{
				loads.Remove(load);
				SceneManager.LoadScene(load.sceneName);
				load.isDone = true;
			}
			keysDown.Clear();
		}

		static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

		/// <summary>
		/// Awake (the first time) and OnEnable for each script of an object that became active, then its
		/// active children.
		/// </summary>
		internal static void Activate(GameObject gameObject)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!gameObject.activeInHierarchy)
					return;
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					behaviour.Call("Awake");
				}
				if (behaviour.enabled && gameObject.activeInHierarchy)
					behaviour.Call("OnEnable");
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
		}

		internal static void Remove(GameObject gameObject, bool destroy)
		{
			objects.Remove(gameObject);
			gameObject.inScene = false;
			gameObject.destroyed |= destroy;
			foreach (Transform child in gameObject.transform.children)
				Remove(child.gameObject, destroy);
			routines.RemoveAll(routine => routine.owner is not null && !routine.owner.alive);
		}

		/// <summary>
		/// Runs the routine at once up to its first yield. A kept routine (Invoke, a delayed Destroy) goes on
		/// while its owner is inactive.
		/// </summary>
		internal static void Run(MonoBehaviour owner, IEnumerator enumerator, bool keep)
		{
			Routine routine = new Routine { owner = owner, enumerator = enumerator, keep = keep };
			routines.Add(routine);
			routine.Step();
		}
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator enumerator;
		internal bool keep;
		long frame;
		double due;

		internal bool Due => enumerator.Current switch
		{
			WaitForSeconds _ => Time.now >= due - 1e-9,
			AsyncOperation load => load.isDone,
			_ => Host.frameCount > frame
		};

		internal void Step()
		{
			if (!enumerator.MoveNext())
			{
				Host.routines.Remove(this);
				return;
			}
			frame = Host.frameCount;
			if (enumerator.Current is WaitForSeconds wait)
				due = Time.now + wait.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		internal string sceneName;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime = Host.step;
		public static float unscaledDeltaTime = Host.step;
		internal static double now, unscaledNow;
	}

	public enum KeyCode
	{
		Escape
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
	}

	public static class Application
	{
		/// <summary>
		/// The stand-in is a phone running Android; a test may set another platform, where JNI isn't there.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}

		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);

		/// <summary>
		/// The scene is built and started at the end of the frame after the one that set allowSceneActivation.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation load = new AsyncOperation { sceneName = name };
			Host.loads.Add(load);
			return load;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working directory, written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> saved;

		static Dictionary<string, string> values => saved ??= File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static int GetInt(string key) => values.TryGetValue(key, out string value) && int.TryParse(value, CultureInfo.InvariantCulture, out int number) ? number : 0;

		public static float GetFloat(string key) => values.TryGetValue(key, out string value) && float.TryParse(value, CultureInfo.InvariantCulture, out float number) ? number : 0;

		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			values.Clear();
			File.Delete(file);
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Scene active;

		public static Scene GetActiveScene() => active;

		/// <summary>
		/// Destroys the scene's objects but those kept by DontDestroyOnLoad, builds the named scene with the
		/// host's builder, then starts it: Awake and OnEnable on every active object, in creation order.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject gameObject in Host.objects.ToArray())
				if (gameObject.transform.parent == null && !gameObject.kept)
					Host.Remove(gameObject, true);
			active = new Scene { name = sceneName };
			int first = Host.objects.Count;
			Host.scenes[sceneName]();
			foreach (GameObject gameObject in Host.objects.Skip(first).ToArray())
				if (gameObject.transform.parent == null && gameObject.activeSelf)
					Host.Activate(gameObject);
		}
	}
}
