// A plain stand-in for the Unity engine, not the engine: objects, components, messages, invokes,
// coroutines and 2D triggers, with only what the game's scripts and the start call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine: runs one frame at a time and clears the world.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour Owner, string Method, float At)> Invokes = new();
		internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> Touching = new();
		static readonly List<(IEnumerator Routine, float At)> Routines = new();

		public static void Clear()
		{
			Objects.Clear();
			Invokes.Clear();
			Touching.Clear();
			Routines.Clear();
			Time.time = 0;
			Input.touchCount = 0;
			Input.held.Clear();
		}

		/// <summary>
		/// Wakes what is new (all Awake and OnEnable before any Start), then runs Start, Update, the
		/// due invokes and coroutines, and last the 2D triggers.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Behaviours())
			{
				b.Wake();
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.enabled && b.gameObject.activeSelf)
				{
					Send(b, "Update");
				}
			}
			foreach (var i in Invokes.Where(i => i.At <= Time.time).OrderBy(i => i.At).ToList())
			{
				Invokes.Remove(i);
				Send(i.Owner, i.Method);
			}
			foreach (var r in Routines.Where(r => r.At <= Time.time).ToList())
			{
				Routines.Remove(r);
				Step(r.Routine);
			}
			Triggers();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Objects.Where(g => g.activeSelf).SelectMany(g => g.Behaviours()).ToList();
		}

		internal static void Send(object target, string method, params object[] args)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
		}

		/// <summary>
		/// Runs a coroutine up to its next yield; a WaitForSeconds holds it for that much game time.
		/// </summary>
		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
			}
		}

		/// <summary>
		/// Only pairs in which exactly one side has a Rigidbody2D report, as with kinematic bodies.
		/// </summary>
		static void Triggers()
		{
			var colliders = Objects.SelectMany(g => g.components.OfType<BoxCollider2D>()).ToList();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (!a.gameObject.activeSelf || !b.gameObject.activeSelf || a.HasBody == b.HasBody)
					{
						continue;
					}
					bool now = a.Overlaps(b);
					if (now == Touching.Contains((a, b)))
					{
						continue;
					}
					if (now)
					{
						Touching.Add((a, b));
					}
					else
					{
						Touching.Remove((a, b));
					}
					string message = now ? "OnTriggerEnter2D" : "OnTriggerExit2D";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
			}
		}
	}

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf => active;

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.active && g.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		internal IEnumerable<MonoBehaviour> Behaviours()
		{
			return components.OfType<MonoBehaviour>().ToList();
		}

		/// <summary>
		/// Sends the message to every script on the object, disabled ones too.
		/// </summary>
		public void SendMessage(string methodName, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				Engine.Send(b, methodName, args);
			}
		}

		/// <summary>
		/// Turning on wakes or enables the scripts; turning off leaves every touching pair silently.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			active = value;
			if (!value)
			{
				Engine.Touching.RemoveWhere(p => p.Item1.gameObject == this || p.Item2.gameObject == this);
				return;
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				b.OnTurnedOn();
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default;
		}
	}

	/// <summary>
	/// Only x and y are used, so a position is a Vector2.
	/// </summary>
	public class Transform : Component
	{
		public Vector2 position;
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
		bool isEnabled = true;
		internal bool awake, started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				bool turnedOn = value && !isEnabled;
				isEnabled = value;
				if (turnedOn && awake && gameObject.activeSelf)
				{
					Engine.Send(this, "OnEnable");
				}
			}
		}

		/// <summary>
		/// Awake comes once, even while disabled; OnEnable follows when enabled.
		/// </summary>
		internal void Wake()
		{
			if (!awake)
			{
				awake = true;
				Engine.Send(this, "Awake");
				if (enabled)
				{
					Engine.Send(this, "OnEnable");
				}
			}
		}

		internal void OnTurnedOn()
		{
			if (awake && enabled)
			{
				Engine.Send(this, "OnEnable");
			}
			Wake();
		}

		/// <summary>
		/// Runs even while this script is disabled.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add((this, methodName, Time.time + time));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(routine);
		}
	}
}
