// Stand-in for the Unity engine: objects, components, the scene's hierarchy, finding by name and tag,
// Instantiate and Destroy. There is no renderer and no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool alive => true;

		public static implicit operator bool(Object obj) => obj is not null && obj.alive;

		public static void Destroy(Object obj)
		{
			// The object is destroyed at once here and must be a GameObject; Unity delays
			// destruction until after the current Update and can also destroy a single component.
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			Host.Remove(gameObject, true);
		}

		public static void Destroy(Object obj, float t) => Host.Run(null, DestroyAfter(obj, t), true);

		static IEnumerator DestroyAfter(Object obj, float t)
		{
			yield return new WaitForSeconds(t);
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

		/// <summary>
		/// Copies the object with its children and components; the copy's Awake and OnEnable run before this returns.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = CopyTree((GameObject)original, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			if (copy.activeSelf)
				Host.Activate(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Skip(1))
			{
				// This stub's clone is a memberwise copy, so fields that point into the original
				// hierarchy still point there, and the rotation argument is dropped; Unity remaps
				// such references to the copies and applies the rotation.
				Component clone = component.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();
		internal bool inScene = true, destroyed, kept;

		/// <summary>
		/// Makes an object in the scene; the host adds its components and parents it.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		internal override bool alive => !destroyed;

		public GameObject gameObject => this;

		public bool activeInHierarchy => activeSelf && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			// Deactivating calls no OnDisable in this stub, unlike Unity.
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Host.Activate(this);
			if (was && !activeInHierarchy)
				Host.routines.RemoveAll(routine => !routine.keep && routine.owner is not null && !routine.owner.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Calls the named method on every script of this object; the host delivers collisions with it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Call(methodName, value);
		}

		/// <summary>
		/// A name, or a path "A/B/C" whose last names are the object's and its parents'; active objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return Host.objects.FirstOrDefault(candidate => candidate.activeInHierarchy && Ends(candidate.transform, path));
		}

		static bool Ends(Transform transform, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, transform = transform.parent)
				if (transform == null || transform.name != path[i])
					return false;
			return true;
		}

		/// <summary>
		/// A tag that was never defined gives an empty array in this stub, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(candidate => candidate.activeInHierarchy && candidate.tag == tag).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal override bool alive => gameObject.alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	/// <summary>
	/// Position is the parent's position plus localPosition: no rotation or scale is applied.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				// localPosition is kept, so the world position moves with the new parent; Unity's
				// parent setter keeps the world position instead.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform root => parent == null ? this : parent.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// A child's name or a path "A/B" below this transform; inactive children are found too.
		/// </summary>
		public Transform Find(string n)
		{
			Transform found = this;
			foreach (string part in n.Split('/'))
				found = found?.children.FirstOrDefault(child => child.name == part);
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine, false);

		public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(running => running.enumerator == routine);

		public void Invoke(string methodName, float time) => Host.Run(this, Invoking(methodName, time), true);

		IEnumerator Invoking(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		public static void print(object message) => Console.WriteLine(message);

		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
