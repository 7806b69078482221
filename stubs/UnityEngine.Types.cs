// Stand-in for the Unity engine (UnityEngine): values, the clock, screen and camera, 2D physics, touch input,
// resources, audio, particles, sprites and the application. Nothing is drawn or heard.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float length = d.magnitude;
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green => new Color(0f, 1f, 0f);
		public static Color yellow => new Color(1f, 0.92f, 0.016f);
		public static Color red => new Color(1f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// Never returns max itself, since NextDouble stays below 1; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	/// <summary>Simulated time: the host steps it by a fixed 1/60 s a frame.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 1f / 60f;
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	/// <summary>Orthographic, 100 pixels a world unit, the screen's centre at world (0, 0).</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get; private set; }
		void OnEnable() { main = this; }
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 100f + Screen.width / 2f, p.y * 100f + Screen.height / 2f, p.z);
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public static class Physics2D
	{
		/// <summary>
		/// The box is the collider's size around the object's position. Unlike Unity, it is not
		/// scaled, offset or rotated with the transform, and the first match found is returned.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) => Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c =>
			Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2f && Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2f);
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host feeds one touch, which lasts for the next frame.</summary>
	public static class Input
	{
		internal static Touch? touch;
		public static int touchCount => touch.HasValue ? 1 : 0;
		/// <summary>
		/// The index is ignored. With no touch fed, this throws from Nullable.Value, where Unity
		/// reports an index out of bounds.
		/// </summary>
		public static Touch GetTouch(int index) => touch.Value;
		public static void Feed(Vector2 position) => touch = new Touch { position = position, phase = TouchPhase.Began };
	}

	/// <summary>Serves the prefabs that the host registers, else the files under the output's Resources folder.</summary>
	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, Func<GameObject> build) => prefabs[path] = GameObject.Prefab(build);

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			// If the path's folder is not under Resources, Directory.GetFiles throws
			// DirectoryNotFoundException, while Unity's Resources.Load returns null for a missing
			// asset. A file that is found always comes back as a TextAsset.
			string file = Directory.GetFiles(Path.Combine(root, Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object
		{
			Object found = Load(path);
			return found is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : found as T;
		}

		/// <summary>
		/// Every file becomes an AudioClip with only a name, so asking for any other type gives an
		/// empty array; Unity loads the assets themselves.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object => Directory.GetFiles(Path.Combine(root, path))
			.Select(f => new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).OfType<T>().ToArray();
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing advances the clip, so isPlaying stays true until Stop, even for a clip that does
		/// not loop. In Unity it turns false when such a clip ends.
		/// </summary>
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
	}

	/// <summary>Plays on enable; it counts as alive for a second after Play.</summary>
	public class ParticleSystem : Component
	{
		float playedAt = float.NegativeInfinity;
		Color startColor;

		public struct MainModule
		{
			internal ParticleSystem system;
			public Color startColor { get => system.startColor; set => system.startColor = value; }
		}

		public MainModule main => new MainModule { system = this };
		void OnEnable() => Play();
		public void Play() => playedAt = Time.time;
		public void Stop() { }
		public bool IsAlive() => Time.time < playedAt + 1f;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = "save";
		public static bool hasQuit { get; internal set; }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			hasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
	public class SerializeField : Attribute { }

	/// <summary>A local social platform: sign-in succeeds and each leaderboard keeps its best score in a file in the save folder.</summary>
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();
		static string file => Path.Combine(Application.persistentDataPath, "leaderboards.txt");

		// One line a leaderboard: its id, a tab, its best score.
		static Dictionary<string, long> Read() => !File.Exists(file) ? new Dictionary<string, long>() :
			File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => long.Parse(p[1]));

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Dictionary<string, long> leaderboards = Read();
			if (!leaderboards.TryGetValue(board, out long best) || score > best) leaderboards[board] = score;
			File.WriteAllLines(file, leaderboards.Select(b => b.Key + "\t" + b.Value));
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Dictionary<string, long> leaderboards = Read();
			if (leaderboards.Count == 0) Debug.Log("Leaderboard: no scores yet");
			foreach (var board in leaderboards) Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
		}
	}

	public class LocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Social: signed in");
			callback(true);
		}
	}

	/// <summary>Android device stand-in: an object is only its description, and a static call is printed.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected string description;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = args.Length == 0 ? className : className + "(\"" + string.Join("\", \"", args) + "\")";
		}

		public override string ToString() => description;

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject(description + "." + field);

		public void CallStatic(string method, params object[] args) =>
			Debug.Log("Android " + description + "." + method + "(" + string.Join(", ", args) + ")");
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Board touches come from the host and UI buttons are pressed by name, so no touch is over the UI.</summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		void OnEnable() { current = this; }
		public bool IsPointerOverGameObject(int pointerId) => false;
	}
}
