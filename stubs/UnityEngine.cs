// A stand-in for the Unity engine, which no registry serves: only the members that src/ calls, each doing its
// work plainly, and the player loop that example/ and tests/ drive one frame at a time. No rendering, no sound
// device, no physics but boxes around positions for triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Space, LeftArrow, RightArrow }

	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in original.components)
				copy.Attach(component.Copy());
			copy.SetActive(original.activeSelf);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform = new Transform();
		public readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only the flag changes; Unity's SetActive also sends OnEnable or OnDisable, which no
		/// script gets here.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>
		/// Scripts on inactive objects are not reached here, so their coroutines wait and go on
		/// when reactivated, whereas Unity stops an object's coroutines when it is deactivated.
		/// </summary>
		internal void ResumeCoroutines()
		{
			var due = coroutines.Where(c => c.resumeAt <= Time.time).ToList();
			coroutines.RemoveAll(due.Contains);
			foreach (var c in due)
				StartCoroutine(c.routine);
		}

		// Scripts' messages are private methods found by name, as Unity does.
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		internal override Component Copy()
		{
			var copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			copy.coroutines = new List<(IEnumerator, float)>();
			return copy;
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// Along the object's own axes, as Unity's default is.
		public void Translate(Vector3 translation) => position = position + rotation * translation;

		/// <summary>
		/// Keeps only the z turn and drops x and y, unlike Unity's Rotate, which turns about all
		/// three axes.
		/// </summary>
		public void Rotate(Vector3 eulers) => rotation = Quaternion.AngleAxis(rotation.eulerAngles.z + eulers.z, Vector3.forward);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	// The game is 2D and every caller turns about Vector3.forward, so a rotation here is a turn about z.
	public struct Quaternion
	{
		float z;

		public static Quaternion identity => new Quaternion();
		public Vector3 eulerAngles => new Vector3(0, 0, z);

		// Kept in [0, 360), as Unity's eulerAngles are: Repeat may give 360 itself for a tiny negative angle.
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { z = Mathf.Repeat(angle, 360) % 360 };

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float delta = Mathf.Repeat(to.z - from.z + 180, 360) - 180;
			return AngleAxis(from.z + Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta), Vector3.forward);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = q.z * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Repeat(float t, float length) => Math.Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
		public static float Range(float minInclusive, float maxInclusive) =>
			minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;
	}

	public static class Time
	{
		// deltaTime is the frame's step times timeScale, and time adds up deltaTime.
		public static float timeScale = 1, deltaTime, time;
	}

	public static class Input
	{
		internal static KeyCode[] held = { }, before = { };

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class Application { public static void Quit() => PlayerLoop.quit = true; }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioSource : Component
	{
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class Collider2D : Component
	{
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);
	}

	// The engine's player loop: the host builds the scene, then steps it a frame at a time.
	public static class PlayerLoop
	{
		public const float frame = 1 / 60f;
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static bool quit;
		internal static string sceneName, loading;
		static Action build;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Load(string name, Action builder)
		{
			sceneName = name;
			build = builder;
			loading = null;
			scene.Clear();
			touching.Clear();
			build();
		}

		// Runs one frame with these keys held.
		public static void Step(params KeyCode[] keys)
		{
			Input.held = keys;
			Time.deltaTime = frame * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var script in Scripts().Where(s => !s.awoken))
			{
				script.awoken = true;
				script.Send("Awake");
			}
			foreach (var script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				script.Send("Start");
			}
			// FixedUpdate runs exactly once per frame, even at timeScale 0, whereas Unity calls it
			// per fixed time step and not at all while time is stopped.
			Scripts().ForEach(s => s.Send("FixedUpdate"));
			Touch();
			Scripts().ForEach(s => s.Send("Update"));
			Scripts().ForEach(s => s.ResumeCoroutines());
			Input.before = keys;
			if (loading != null)
				Load(loading, build);
		}

		static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static IEnumerable<GameObject> Live() => scene.Where(o => o.activeSelf);

		// Sends OnTriggerEnter2D to both objects when a box starts to overlap a trigger's box.
		static void Touch()
		{
			var colliders = Live().SelectMany(o => o.components.OfType<Collider2D>()).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					// Unlike Unity, neither object needs a Rigidbody2D, and leaving an overlap
					// sends no OnTriggerExit2D.
					if (!(a.isTrigger || b.isTrigger) || Math.Abs(d.x) * 2 >= a.size.x + b.size.x || Math.Abs(d.y) * 2 >= a.size.y + b.size.y)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					Enter(a, b);
					Enter(b, a);
				}
			touching = now;
		}

		static void Enter(Collider2D self, Collider2D other) =>
			self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter2D", other));
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = PlayerLoop.sceneName };

		// Carried out at the end of the frame, by building the scene again.
		public static void LoadScene(string sceneName) => PlayerLoop.loading = sceneName;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}
