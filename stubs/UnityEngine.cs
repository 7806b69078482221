// Stand-in for the Unity engine (UnityEngine): objects, components, their life cycle, coroutines and the
// frame loop, all on a simulated clock that the host steps one frame at a time.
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
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position);

		// A prefab keeps the function that built it; each copy is built afresh, put in the scene and activated.
		static T Clone<T>(T original, Vector3? position) where T : Object
		{
			GameObject prefab = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = prefab.build();
			if (position.HasValue) copy.transform.position = position.Value;
			copy.SetActive(true);
			return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
		}

		public static void Destroy(Object obj) => (obj as GameObject ?? ((Component)obj).gameObject).Kill();

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Engine.components.OfType<T>().Where(c => c.gameObject.live).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal Func<GameObject> build;
		internal bool live = true;

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			all.Add(this);
		}

		/// <summary>A template that Instantiate builds again; it stays inactive, so none of its scripts run.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			GameObject template = build();
			template.build = build;
			return template;
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.live && g.name == name);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Sync();
		}

		// Runs Awake/OnEnable or OnDisable on this object and its children where being active has changed.
		internal void Sync()
		{
			bool now = activeInHierarchy;
			if (now == live) return;
			live = now;
			foreach (Component c in components.ToArray())
			{
				if (now)
				{
					if (!c.awoken) { c.awoken = true; Engine.Call(c, "Awake"); }
					Engine.Call(c, "OnEnable");
				}
				else Engine.Call(c, "OnDisable");
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Sync();
		}

		internal void Kill()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			destroyed = true;
			Sync();
			foreach (Component c in components) c.destroyed = true;
			transform.parent?.children.Remove(transform);
			all.Remove(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			Engine.components.Add(c);
			if (live)
			{
				c.awoken = true;
				Engine.Call(c, "Awake");
				Engine.Call(c, "OnEnable");
			}
			return c;
		}

		public Component GetComponent(Type type) =>
			type.IsInstanceOfType(transform) ? transform : components.FirstOrDefault(type.IsInstanceOfType);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
			return new Coroutine();
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position is the parent's position plus localPosition; rotation and scale do not carry to children.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) position = world;
			gameObject.Sync();
		}
	}

	public class RectTransform : Transform { }

	/// <summary>The host's side of the stand-in: it resets the scene and steps frames.</summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float resumeAt;
		}

		internal static List<Component> components = new List<Component>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static int frame { get; private set; }

		internal static void Call(Component c, string method)
		{
			if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
				methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null) Guard(() => m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null));
		}

		/// <summary>Runs game code as Unity does: an exception is printed with its type and message, and the frame goes on.</summary>
		public static bool Guard(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				Debug.Log(e.GetType().Name + ": " + e.Message);
				return false;
			}
		}

		// Runs a coroutine up to its next yield; it waits for the next frame, or until the clock passes its WaitForSeconds.
		// One that throws ends there.
		internal static void Resume(Routine r)
		{
			bool more = false;
			if (!Guard(() => more = r.body.MoveNext()) || !more) return;
			r.frame = frame;
			r.resumeAt = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
			routines.Add(r);
		}

		/// <summary>Destroys the whole scene, so its scripts get OnDisable, and starts the clock again.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in GameObject.all.ToArray()) if (g.transform.parent == null) g.Kill();
			GameObject.all.Clear();
			components.Clear();
			routines.Clear();
			LeanTween.tweens.Clear();
			Resources.prefabs.Clear();
			Input.touch = null;
			Application.hasQuit = false;
			Application.persistentDataPath = persistentDataPath;
			frame = 0;
			Time.time = 0f;
		}

		/// <summary>One frame of 1/60 s: Starts, Updates, coroutines, then tweens.</summary>
		public static void Step()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			components.RemoveAll(c => c.destroyed);
			Component[] now = components.ToArray();
			foreach (Component c in now)
			{
				if (!c.started && c.gameObject.live) { c.started = true; Call(c, "Start"); }
			}
			foreach (Component c in now)
			{
				if (c.started && c.gameObject.live) Call(c, "Update");
			}
			Input.touch = null;
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.gameObject.live) routines.Remove(r);
				else if (frame > r.frame && Time.time >= r.resumeAt)
				{
					routines.Remove(r);
					Resume(r);
				}
			}
			LeanTween.Step(Time.deltaTime);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
		}
	}
}
