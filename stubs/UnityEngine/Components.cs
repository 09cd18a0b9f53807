// Stand-in for the Unity 4 engine: the components the scripts use. They keep their state so that a
// run or a test can read it; cameras project from their transform, bodies and agents move each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Unlike Unity 4, which returns the first enabled camera tagged MainCamera, this stub does
		/// not check the camera's enabled flag.
		/// </summary>
		public static Camera main
		{
			get { return Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographic ? orthographicSize : v.z * MathF.Tan(fieldOfView * MathF.PI / 360);
			float w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + v.x / w / 2, 0.5f + v.y / h / 2, v.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		Vector3 force;

		/// <summary>
		/// The position is ignored in this stub, so no torque results as it would in Unity.
		/// </summary>
		public void AddForceAtPosition (Vector3 f, Vector3 position) { force += f; }
		public void AddRelativeForce (Vector3 f) { force += transform.rotation * f; }

		/// <summary>
		/// Gravity is not applied in this stub even with useGravity set, unlike Unity; only added
		/// forces change velocity.
		/// </summary>
		internal void Integrate ()
		{
			velocity += force / mass * Time.deltaTime;
			force = new Vector3();
			transform.position += velocity * Time.deltaTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1), center;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }

		// Host part: a contact with that collider, at that speed, on that normal.
		public Collision (Collider collider, Vector3 relativeVelocity, Vector3 normal)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination, velocity;
		bool stopped = true;

		public void SetDestination (Vector3 target) { destination = target; stopped = false; }
		public void Stop () { stopped = true; }

		/// <summary>
		/// Moves straight toward the destination at full speed with no path or acceleration, unlike
		/// Unity's agent.
		/// </summary>
		internal void Move ()
		{
			if (!enabled || stopped)
			{
				velocity = new Vector3();
				return;
			}
			Vector3 d = destination - transform.position;
			d.y = 0;
			float step = Mathf.Clamp(speed * Time.deltaTime, 0, d.magnitude);
			velocity = step < d.magnitude ? d.normalized * speed : new Vector3();
			transform.position += d.normalized * step;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		// the clip playing now, read by a run or a test
		public string playing;

		public void Play (string animation) { playing = animation; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { return bools.GetValueOrDefault(name); }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat (string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat (string propertyName) { return floats.GetValueOrDefault(propertyName); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
	}
}
