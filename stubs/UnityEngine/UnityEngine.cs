// Stand-in for the Unity engine: the members the game's scripts and player/ call, and the player loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public enum KeyCode { Return, Escape, UpArrow, LeftArrow, RightArrow, Joystick1Button0 }

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			var o = (GameObject)original;
			// Only a GameObject can be cloned here, and its components are shallow member-wise
			// copies, while Unity's Instantiate accepts any Object.
			var copy = new GameObject(o.name, o.components.Skip(1).Select(c => (Component)c.MemberwiseClone()).ToArray()) { tag = o.tag };
			copy.transform.position = o.transform.position;
			copy.transform.localScale = o.transform.localScale;
			return copy;
		}

		/// <summary>
		/// Only whole GameObjects can be destroyed here, dropped from the object list in the first
		/// frame after the delay; Unity also destroys single components.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => PlayerLoop.doomed.Add(((GameObject)obj, PlayerLoop.time + t));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components;
		bool active = true;

		public GameObject(string name, params Component[] added)
		{
			this.name = name;
			components = added.Prepend(transform).ToList();
			components.ForEach(c => c.gameObject = this);
			PlayerLoop.objects.Add(this);
		}

		public void SetActive(bool value) => active = value;
		/// <summary>
		/// Only the object's own flag counts; there is no parent hierarchy as in Unity.
		/// </summary>
		public bool activeInHierarchy => active;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1);
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => PlayerLoop.Start(this, routine);
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Velocity grows by force times step with no mass, and nothing applies gravity, unlike a
		/// Unity Rigidbody.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * PlayerLoop.step;
	}

	public static class Resources
	{
		public static Dictionary<string, Object> assets = new();
		/// <summary>
		/// A missing path throws here, where Unity returns null.
		/// </summary>
		public static Object Load(string path) => assets[path];
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();

		public static int GetInt(string key) => Read().GetValueOrDefault(key);

		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => PlayerLoop.keys.Contains(key);
	}

	public static class Application
	{
		public static void Quit() => PlayerLoop.quit = true;
		public static void LoadLevel(int index) => PlayerLoop.next = index;
		public static void LoadLevel(string name) => LoadLevel(PlayerLoop.scenes.FindIndex(s => s.name == name));
	}

	public static class Random
	{
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) => until = PlayerLoop.time + seconds;
	}

	public class WWW
	{
		public string error;
		public Texture2D texture;
		internal Task task;

		public WWW(string url) => task = Get(url);

		async Task Get(string url)
		{
			try
			{
				var response = await new HttpClient().GetAsync(url);
				if (response.IsSuccessStatusCode) texture = new Texture2D { bytes = await response.Content.ReadAsByteArrayAsync() };
				else error = "HTTP " + (int)response.StatusCode;
			}
			catch (Exception e) { error = e.Message; }
		}
	}

	public class Texture { }

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip sound) => Console.WriteLine("♪ " + sound.name);
	}

	public static class PlayerLoop
	{
		internal const float step = 0.02f;
		public static List<(string name, Action build)> scenes = new();
		public static List<GameObject> objects = new();
		public static HashSet<KeyCode> keys = new();
		internal static float time;
		public static bool quit;
		internal static int? next;
		internal static List<(GameObject gameObject, float at)> doomed = new();
		static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
		static HashSet<MonoBehaviour> started = new();
		static HashSet<(Collider, Collider)> touching = new();

		public static void Load(int index)
		{
			objects.Clear(); coroutines.Clear(); doomed.Clear(); started.Clear(); touching.Clear();
			scenes[index].build();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--) Frame();
		}

		static void Frame()
		{
			var scripts = All<MonoBehaviour>();
			// Start, Update and FixedUpdate each run once per fixed 0.02 s frame and Awake is
			// never called, unlike Unity, where FixedUpdate follows its own timer.
			foreach (var s in scripts) if (started.Add(s)) Call(s, "Start");
			foreach (var s in scripts) Call(s, "Update");
			foreach (var s in scripts) Call(s, "FixedUpdate");
			foreach (var body in All<Rigidbody>()) body.transform.position = body.transform.position + body.velocity * step;
			var colliders = All<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !Overlap(a.transform, b.transform)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Meet(a, b);
					Meet(b, a);
				}
			touching = now;
			foreach (var c in coroutines.ToList())
				if (!objects.Contains(c.owner.gameObject)) coroutines.Remove(c);
				else if (!Waiting(c.routine.Current)) Step(c);
			time += step;
			foreach (var d in doomed.Where(d => d.at <= time).ToList()) { objects.Remove(d.gameObject); doomed.Remove(d); }
			keys.Clear();
			if (next is int n) { next = null; Load(n); }
		}

		static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		/// <summary>
		/// Every collider is treated as a box from its position and scale, whatever shape it would
		/// have in Unity.
		/// </summary>
		static bool Overlap(Transform a, Transform b) =>
			Math.Abs(a.position.x - b.position.x) * 2 < a.localScale.x + b.localScale.x &&
			Math.Abs(a.position.y - b.position.y) * 2 < a.localScale.y + b.localScale.y &&
			Math.Abs(a.position.z - b.position.z) * 2 < a.localScale.z + b.localScale.z;

		static void Meet(Collider self, Collider other)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			foreach (var s in self.gameObject.components.OfType<MonoBehaviour>())
				Call(s, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision { gameObject = other.gameObject });
		}

		static void Call(MonoBehaviour s, string method, params object[] args)
		{
			try { s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}

		internal static void Start(MonoBehaviour owner, IEnumerator routine)
		{
			coroutines.Add((owner, routine));
			Step((owner, routine));
		}

		static void Step((MonoBehaviour owner, IEnumerator routine) c)
		{
			try { if (c.routine.MoveNext()) return; }
			catch (Exception e) { Console.WriteLine(e); }
			coroutines.Remove(c);
		}

		static bool Waiting(object y) => y is WaitForSeconds w ? time < w.until : y is WWW www && !www.task.IsCompleted;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class RawImage : Component
	{
		public Texture texture;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
