// Stand-in for the Unity 4 engine: objects, components and behaviours. Plain: no renderer, no
// physics solver, no sound; the scene is one static world that Engine.Frame drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.Live<Component>().OfType<T>().ToArray();
		}

		/// <summary>
		/// Only a GameObject can be passed; a component fails the cast, whereas Unity clones the
		/// component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone((GameObject)original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
							f.SetValue(c, mapped);
			return clone;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// Copies the object, its components (fields and all) and its children into the scene.
		static GameObject Clone (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				// The copy is shallow: lists and arrays held in fields are shared with the
				// original, whereas Unity copies serialized fields.
				var copy = (Component)c.MemberwiseClone();
				// Awake and Start run on the next Engine.Frame, whereas Unity calls Awake inside
				// Instantiate.
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToArray())
				Clone(child.gameObject, go.transform, map);
			return go;
		}

		public static void Destroy (Object obj)
		{
			Engine.doomed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent in this stub, unlike Unity.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		// Calls the method on every behaviour of this object; the host delivers contacts this way.
		public void SendMessage (string methodName, object value = null)
		{
			// A method that no behaviour has is skipped silently, whereas Unity's default
			// SendMessage logs an error.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal object Call (string methodName, object value = null)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return null;
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { owner = this, body = routine });
		}

		public void StartCoroutine (string methodName)
		{
			Engine.Step(new Engine.Routine { owner = this, body = (IEnumerator)Call(methodName), name = methodName });
		}

		public void StopCoroutine (string methodName)
		{
			Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		public void Invoke (string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Timer { owner = this, name = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
		}
	}

	public class Transform : Component
	{
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return mParent; }
			set
			{
				mParent?.children.Remove(this);
				mParent = value;
				mParent?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Parent scale is not applied to positions in this stub, unlike Unity.
			get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Rotate (float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}
	}
}
