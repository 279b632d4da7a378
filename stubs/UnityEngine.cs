// Stand-in for the Unity engine, which cannot run here: the members that the game's scripts call, with
// Unity's axes (x right, y up, z forward) and angles in degrees, and EngineHost, through which a host
// program runs frames and empties the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
		public static implicit operator bool(Object obj) { return Alive(obj); }
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Unity clones every component and child of the original; this stub makes an empty object
		/// with only the name plus (Clone), the layer, the tag, and the given place and turn.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer, tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// This stub destroys at once, after calling OnDestroy on each behaviour, whereas Unity
		/// waits until the end of the current frame; here the object is gone for the rest of the
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			foreach (Component part in obj is GameObject whole ? whole.components.ToList() : new List<Component> { obj as Component })
				EngineHost.Send(part, "OnDestroy");
			obj.destroyed = true;
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			if (obj is GameObject gameObject)
			{
				EngineHost.scene.Remove(gameObject);
				foreach (Component part in gameObject.components)
					part.destroyed = true;
				foreach (GameObject child in EngineHost.scene.Where(o => ReferenceEquals(o.transform.parent, gameObject.transform)).ToList())
					Destroy(child);
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.scene.Add(this);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name) { return EngineHost.scene.FirstOrDefault(o => o.name == name); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			EngineHost.Send(component, "Awake");
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component component in components.ToList())
				received |= EngineHost.Send(component, methodName);
			if (!received)
				System.Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invocations.Add(new EngineHost.Invocation { owner = this, methodName = methodName, next = Time.time + time, rate = repeatRate });
		}

		// Runs to the first yield at once; the host resumes it once a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				EngineHost.coroutines.Add((this, routine));
		}
	}

	public enum Space { Self }

	// A child follows its parent's place and turn; scale is not passed on.
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent ? parent.rotation * localPosition + parent.position : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}

		public Quaternion rotation
		{
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 translation, Space relativeTo) { position += rotation * translation; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		internal float magnitude { get { return (float)System.Math.Sqrt(Dot(this, this)); } }
		internal Vector3 normalized { get { return magnitude > 1e-6f ? this * (1 / magnitude) : zero; } }
		internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t)); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * System.Math.PI / 360;
			Vector3 v = axis * (float)System.Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)System.Math.Cos(half));
		}

		// Turns about z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.magnitude < 1e-6f)
				r = Vector3.Cross(System.Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.right, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// The rotation matrix has the columns r, u and f.
			float trace = r.x + u.y + f.z;
			if (trace > 0)
			{
				float s = 0.5f / Sqrt(trace + 1);
				return new Quaternion((u.z - f.y) * s, (f.x - r.z) * s, (r.y - u.x) * s, 0.25f / s);
			}
			if (r.x > u.y && r.x > f.z)
			{
				float s = 2 * Sqrt(1 + r.x - u.y - f.z);
				return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				float s = 2 * Sqrt(1 + u.y - r.x - f.z);
				return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = 2 * Sqrt(1 + f.z - r.x - u.y);
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, 0.25f * t, (r.y - u.x) / t);
		}

		static float Sqrt(float value) { return (float)System.Math.Sqrt(value); }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion(Mathf.Lerp(a.x, sign * b.x, t), Mathf.Lerp(a.y, sign * b.y, t), Mathf.Lerp(a.z, sign * b.z, t), Mathf.Lerp(a.w, sign * b.w, t));
			float length = Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2;
			return v + t * q.w + Vector3.Cross(axis, t);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * System.Math.Clamp(t, 0f, 1f); }
	}

	public record struct Color(float r, float g, float b)
	{
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame here is exactly 0.02 seconds, and time is the frame count times that; in
		/// Unity deltaTime changes from frame to frame.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static float time { get { return EngineHost.frameCount * deltaTime; } }
	}

	/// <summary>
	/// Only A exists here, unlike Unity's full list of keys.
	/// </summary>
	public enum KeyCode { A }

	// Set by the host: the tilt, the axes held, and the keys pressed in this frame.
	public static class Input
	{
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>
		/// Returns the value the host set, unsmoothed and unclamped, and 0 for a name never set;
		/// Unity throws an ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}

	public class Collider : Component { }

	// Turns with its object; scale is not applied.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		// The nearest box face that the ray enters within maxDistance; boxes the ray starts in are passed over.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
			foreach (BoxCollider box in EngineHost.scene.Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null))
			{
				Quaternion toBox = Quaternion.Inverse(box.transform.rotation);
				Vector3 origin = toBox * (ray.origin - box.transform.position) - box.center;
				Vector3 direction = toBox * ray.direction;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				Vector3 normal = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					float half = box.size[i] / 2;
					if (System.Math.Abs(direction[i]) < 1e-6f)
					{
						if (System.Math.Abs(origin[i]) > half) exit = float.NegativeInfinity;
						continue;
					}
					float near = (-half - origin[i]) / direction[i], far = (half - origin[i]) / direction[i];
					if (near > far) (near, far) = (far, near);
					if (near > enter) { enter = near; normal = axes[i] * (direction[i] > 0 ? -1 : 1); }
					exit = System.Math.Min(exit, far);
				}
				if (enter < 0 || enter > exit || enter > nearest)
					continue;
				nearest = enter;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, normal = box.transform.rotation * normal, collider = box };
			}
			return hitInfo.collider;
		}
	}

	// Each drawing is recorded with its colour for the host to read.
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<(string shape, Color color)> drawn = new List<(string, Color)>();

		public static void DrawSphere(Vector3 center, float radius) { drawn.Add(("sphere", color)); }
		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add(("line", color)); }
		public static void DrawRay(Vector3 from, Vector3 direction) { drawn.Add(("ray", color)); }
	}

	public class AudioClip : Object { }

	// Plays nothing: it keeps what it was asked to play.
	public class AudioSource : Component
	{
		public static readonly List<AudioClip> playedAtPoint = new List<AudioClip>();
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { playedAtPoint.Add(clip); }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	// Stands in for the camera device: Play and Stop only mark it playing or not.
	public class WebCamTexture : Texture
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class WaitForEndOfFrame { }

	public class ExecuteInEditMode : System.Attribute { }

	public class RangeAttribute : System.Attribute
	{
		/// <summary>
		/// The limits are dropped here; Unity's attribute keeps them as min and max.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	// For the host alone: runs frames of a fixed step and empties the scene.
	public static class EngineHost
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float next, rate;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Invocation> invocations = new List<Invocation>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static int frameCount;

		public static void RunFrame()
		{
			List<MonoBehaviour> behaviours = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour behaviour in behaviours)
					Send(behaviour, message);
			foreach (Invocation call in invocations.ToList())
				for (; call.owner && Time.time >= call.next - 1e-4f; call.next += call.rate)
					Send(call.owner, call.methodName);
			// Each routine steps once a frame whatever it yields; Unity would wait out a
			// WaitForSeconds or a nested routine and would resume after WaitForEndOfFrame only
			// once rendering is done.
			foreach (var coroutine in coroutines.ToList())
				if (!coroutine.owner || !coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "LateUpdate");
			Input.keysDown.Clear();
			frameCount++;
		}

		public static void Clear()
		{
			foreach (GameObject gameObject in scene.ToList())
				Object.Destroy(gameObject);
			invocations.Clear();
			coroutines.Clear();
			frameCount = 0;
			Input.acceleration = Vector3.zero;
			Input.axes.Clear();
			Gizmos.drawn.Clear();
			AudioSource.playedAtPoint.Clear();
		}

		// Calls the named method, private or inherited, on a live behaviour; one that throws is reported and
		// the frame goes on.
		internal static bool Send(Component target, string methodName)
		{
			if (!(target is MonoBehaviour) || !target)
				return false;
			for (System.Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (method == null)
					continue;
				try { method.Invoke(target, null); }
				catch (TargetInvocationException e) { System.Console.Error.WriteLine(e.InnerException); }
				return true;
			}
			return false;
		}
	}
}
