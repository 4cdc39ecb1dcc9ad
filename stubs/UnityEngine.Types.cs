// Stand-in for UnityEngine (not Unity): values, input, 2D physics, web requests and the immediate GUI
// that the game's scripts call, written plainly from those calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Prints only x and y, unlike Unity's Vector3, whose text also includes z.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	/// <summary>Kept as Euler angles.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size that can be assigned, unlike Unity, where these read the actual screen and
		/// can't be set.
		/// </summary>
		public static int width = 720, height = 1280;
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets this state; presses and releases last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();

		/// <summary>
		/// Any button other than 0 gives false here, unlike Unity, which also reports the other
		/// mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void EndFrame()
		{
			mouseDown = mouseUp = false;
			keysDown.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
				touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
		}

		internal static void Clear()
		{
			EndFrame();
			keys.Clear();
			touches.Clear();
		}
	}

	/// <summary>Each fixed step a body that is not kinematic takes gravity, its forces and its drag, and
	/// moves; it stops on the top of a solid box it falls onto. There is no other collision detection.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, drag;
		public bool isKinematic;
		private Vector2 _force;

		public void AddForce(Vector2 force)
		{
			_force = _force + force;
		}

		internal void Step(float step)
		{
			if (!isKinematic)
			{
				velocity = (velocity + (Physics2D.gravity * gravityScale + _force) * step) * (1 / (1 + drag * step));
				Vector3 from = transform.position;
				Vector3 to = from + (Vector3)(velocity * step);
				foreach (BoxCollider2D box in Engine.Active<BoxCollider2D>())
				{
					Vector3 centre = box.transform.position;
					float top = centre.y + box.size.y / 2;
					if (!box.isTrigger && box.enabled && from.y >= top && to.y < top && Math.Abs(to.x - centre.x) <= box.size.x / 2)
					{
						to.y = top;
						velocity.y = 0;
					}
				}
				transform.position = to;
			}
			_force = Vector2.zero;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class EdgeCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Vector2 relativeVelocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>With a zero direction this is a point test against the boxes.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The direction is never read, so every ray here is a point test at origin, unlike
			// Unity, which casts along the direction.
			return new RaycastHit2D
			{
				collider = Engine.Active<BoxCollider2D>().FirstOrDefault(box =>
				{
					Vector3 centre = box.transform.position;
					return box.enabled && Math.Abs(origin.x - centre.x) <= box.size.x / 2 && Math.Abs(origin.y - centre.y) <= box.size.y / 2;
				})
			};
		}

		internal static void Step(float step)
		{
			foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>().ToArray())
				body.Step(step);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields[name] = value; }
	}

	/// <summary>A real HTTP GET, or a form POST, through the framework's HttpClient.</summary>
	public class WWW
	{
		private static readonly HttpClient _client = new HttpClient();
		private readonly Task _request;
		public string text, error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			_request = Send(url, form);
		}

		public bool isDone { get { return _request.IsCompleted; } }

		private async Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await _client.GetAsync(url) : await _client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public enum TextAnchor { UpperCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>What is drawn this frame is kept for the host to show; a button is true on the frame
	/// the mouse is released inside it.</summary>
	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();

		public static bool Button(Rect position, string text)
		{
			labels.Add("[" + text + "]");
			return Input.mouseUp && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		/// <summary>
		/// Position and style are ignored and only the text is kept, where Unity would draw it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add(text);
		}
	}
}
