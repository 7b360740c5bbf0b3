// Stand-in for the engine's built-in components and services that the scripts call (Time, Input,
// Screen, Application, Animator, AudioSource, Renderer, LineRenderer, Rigidbody, colliders, Camera,
// NavMeshAgent, Sprite). Written for this project from its callers; not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Space, Backspace, Return, Escape, Tab, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		// Host side: what the devices report from the next frame on
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
		}

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(held);
			down.ExceptWith(before);
			up = new HashSet<KeyCode>(before);
			up.ExceptWith(held);
			before = new HashSet<KeyCode>(held);
		}

		public static bool GetKey(KeyCode key) { return before.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
	}

	public static class Application
	{
		// Host side: set by Quit, ends the example's loop
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1f;
		// Host side: the state last played
		public string state;

		public void Play(string stateName) { state = stateName; }
		public void SetBool(string boolName, bool value) { bools[boolName] = value; }
		public bool GetBool(string boolName) { bool v; return bools.TryGetValue(boolName, out v) && v; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] double endsAt = -1;
		// Host side: how often Play was called
		[NonSerialized] public int plays;

		public bool isPlaying { get { return Engine.now < endsAt; } }
		public void Play()
		{
			plays++;
			endsAt = Engine.now + (clip != null ? clip.length : 0f);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Shader shader) { name = shader != null ? shader.name : ""; }
		public Material(Material source) { name = source.name; color = source.color; }
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		[NonSerialized] Material own;

		// The renderer's own copy of its material, made on first read
		public Material material
		{
			get
			{
				if (own == null)
					own = sharedMaterial != null ? new Material(sharedMaterial) : new Material("Default");
				return own;
			}
			set
			{
				sharedMaterial = value;
				own = null;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public Color startColor, endColor;
		public float startWidth, endWidth;

		public int positionCount { get { return positions.Length; } }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Behaviour
	{
		static int count;
		[NonSerialized] internal int id = ++count;
		public bool isTrigger;

		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			// The turned box's extent along each world axis
			Quaternion r = transform.rotation;
			Vector3 half = size / 2f, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
				Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
				Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
			Vector3 mid = transform.position + r * center;
			min = mid - ext;
			max = mid + ext;
		}
	}

	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }

		// Orthographic projection from the camera's transform
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	// Walks straight to its destination at its speed; no mesh
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		[NonSerialized] bool hasDestination;
		[NonSerialized] Vector3 destination;

		public NavMeshPath path
		{
			get { return new NavMeshPath { corners = hasDestination ? new Vector3[] { transform.position, destination } : new Vector3[0] }; }
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasDestination = true;
			return true;
		}

		void Update()
		{
			if (!hasDestination)
				return;
			// Stops once within stoppingDistance of the destination
			float step = Mathf.Min(speed * Time.deltaTime, Vector3.Distance(transform.position, destination) - stoppingDistance);
			if (step > 0)
				transform.position = Vector3.MoveTowards(transform.position, destination, step);
			hasDestination = Vector3.Distance(transform.position, destination) > stoppingDistance;
		}
	}
}
