// Stand-in for the Unity 4 engine: the frame loop, time, input, screen, levels, resources and log.
// The host part (example, tests) gives the levels and prefabs, sets input and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public float until; public int frame; }
		internal class Timer { public MonoBehaviour owner; public string name; public float time, repeat; }

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static List<Object> doomed = new List<Object>();
		static int frame;

		internal static IEnumerable<T> Live<T> () where T : Component
		{
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// Takes a built object out of the scene, so that it serves as a prefab.
		public static GameObject Prefab (GameObject go)
		{
			scene.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		internal static void Step (Routine r)
		{
			r.frame = frame;
			if (r.body.MoveNext())
			{
				r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
				if (!routines.Contains(r))
					routines.Add(r);
			}
			else
				routines.Remove(r);
		}

		static void Send (string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled && b.started)
					b.Call(message);
		}

		// One frame, in the engine's order of messages.
		public static void Frame ()
		{
			frame++;
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.awoken && b.enabled && !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			// Each frame advances a fixed 0.02 s scaled by timeScale and runs FixedUpdate at most
			// once. In Unity, deltaTime is the real elapsed time and FixedUpdate may run several
			// times or not at all.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Time.timeScale > 0)
			{
				Send("FixedUpdate");
				foreach (Rigidbody r in Live<Rigidbody>().Where(r => !r.isKinematic))
					r.Integrate();
			}
			foreach (NavMeshAgent a in Live<NavMeshAgent>())
				a.Move();
			Send("Update");
			foreach (Timer t in invokes.ToArray())
				while (invokes.Contains(t) && Time.time >= t.time)
				{
					if (t.repeat > 0)
						t.time += t.repeat;
					else
						invokes.Remove(t);
					t.owner.Call(t.name);
				}
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < frame && Time.time >= r.until)
					Step(r);
			Send("LateUpdate");
			foreach (Object o in doomed.ToArray())
				if (o is GameObject go)
					Remove(go);
				else
					((Component)o).gameObject.components.Remove((Component)o);
			doomed.Clear();
			Input.down.Clear();
			if (Application.pending >= 0)
			{
				foreach (GameObject go in scene.ToArray())
					Remove(go);
				routines.Clear();
				invokes.Clear();
				Application.loadedLevel = Application.pending;
				Application.pending = -1;
				Application.levels[Application.loadedLevel].build();
			}
		}

		static void Remove (GameObject go)
		{
			scene.Remove(go);
			routines.RemoveAll(r => r.owner.gameObject == go);
			invokes.RemoveAll(i => i.owner.gameObject == go);
			foreach (Transform child in go.transform.children.ToArray())
				Remove(child.gameObject);
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> down = new HashSet<string>();

		/// <summary>
		/// Returns the set value at once, without the smoothing Unity applies to keyboard axes.
		/// </summary>
		public static float GetAxis (string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetButtonDown (string buttonName) { return down.Contains(buttonName); }

		// Host part: an axis held at a value, and a button pressed for the next frame.
		public static void SetAxis (string axisName, float value) { axes[axisName] = value; }
		public static void Press (string buttonName) { down.Add(buttonName); }
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Application
	{
		internal static (string name, Action build)[] levels = { };
		internal static int pending = -1;
		public static int loadedLevel = -1;
		public static string loadedLevelName { get { return levels[loadedLevel].name; } }

		// Host part: the levels in build order, each with the code that builds its scene.
		public static void SetLevels (params (string name, Action build)[] buildOrder) { levels = buildOrder; }

		public static void LoadLevel (int index) { pending = index; }
		/// <summary>
		/// An unknown name gives -1, so nothing loads and nothing is logged, whereas Unity reports
		/// an error.
		/// </summary>
		public static void LoadLevel (string name) { pending = Array.FindIndex(levels, l => l.name == name); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load (string path) { return registered.GetValueOrDefault(path); }

		// Host part: what Load gives for that path.
		public static void Add (string path, Object asset) { registered[path] = asset; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void Log (object message, Object context) { Console.WriteLine(message + " (" + context.name + ")"); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// Max is never returned in this stub, whereas Unity's float Range includes it.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Clamp01 (float value) { return Math.Clamp(value, 0, 1); }
		public static float Floor (float f) { return MathF.Floor(f); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
