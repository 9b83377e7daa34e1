// A plain stand-in for the Unity engine, not the engine: the values, components, input, time, random
// numbers and prefs that the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static float Distance(Vector2 a, Vector2 b)
		{
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta)
			{
				return target;
			}
			float step = maxDistanceDelta / distance;
			return new Vector2(current.x + (target.x - current.x) * step, current.y + (target.y - current.y) * step);
		}
	}

	public record struct Color32(byte r, byte g, byte b, byte a);

	public static class Color
	{
		public static readonly Color32 white = new Color32(255, 255, 255, 255);
	}

	public class HideInInspector : Attribute
	{
	}

	public class Sprite
	{
		public string name;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color32 color = Color.white;
	}

	public class Rigidbody2D : Component
	{
	}

	public class Collider2D : Component
	{
	}

	/// <summary>
	/// A box of the given size around its object.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool HasBody => GetComponent<Rigidbody2D>() != null;

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector2 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
		}
	}

	/// <summary>
	/// Records the state it was last asked to play or trigger, and its parameters. The clips' animation
	/// events are held by state: Play sends the named function to the object's scripts.
	/// </summary>
	public class Animator : Component
	{
		public string state;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly Dictionary<string, string> events = new Dictionary<string, string>();

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			if (events.TryGetValue(stateName, out string function))
			{
				gameObject.SendMessage(function);
			}
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
			state = name;
		}

		public void ResetTrigger(string name)
		{
			parameters.Remove(name);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum KeyCode { Space }

	/// <summary>
	/// The host sets the touches and the held keys.
	/// </summary>
	public static class Input
	{
		public static int touchCount;
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			return generator.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + generator.Next((1 << 24) + 1) / (float)(1 << 24) * (maxInclusive - minInclusive);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept as key=value lines in a file in the working directory, so values survive between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, int> Load()
		{
			return File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key)
		{
			return Load().GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Load();
			values[key] = value;
			File.WriteAllLines(FileName, values.Select(p => $"{p.Key}={p.Value}"));
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Keeps its value within its range, 0 to 1 unless set otherwise.
	/// </summary>
	public class Slider : Component
	{
		public float minValue;
		public float maxValue = 1;
		float current;

		public float value
		{
			get => current;
			set => current = Math.Clamp(value, minValue, maxValue);
		}
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Two scripts name this namespace and call nothing in it.
	/// </summary>
	public static class SceneManager
	{
	}
}
