// Stand-in for Unity 4's physics, camera, screen and input (UnityEngine), kept plain: colliders are axis-aligned boxes,
// bodies fall with gravity and rest on static colliders; nothing bounces or turns. The host sets the input each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Axis-aligned boxes, gravity and enter messages stand in for Unity's physics engine:
	/// Physics.Step moves each non-kinematic body by its velocity, sets it on top of static
	/// colliders it falls onto, then sends OnTriggerEnter or OnCollisionEnter for pairs that newly
	/// overlap; the camera and input are orthographic and pointer-only.
	/// </summary>
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.prefab; } }
		internal virtual Vector3 Min { get { return transform.position; } }
		internal virtual Vector3 Max { get { return transform.position; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		Vector3 Centre { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
		Vector3 Half
		{
			// Rotation is ignored, so the box stays axis-aligned, unlike Unity's BoxCollider,
			// which turns with its transform.
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
		}
		internal override Vector3 Min { get { return Centre - Half; } }
		internal override Vector3 Max { get { return Centre + Half; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Unlike Unity, velocity changes at once, even on kinematic bodies, and Force and
		/// Acceleration assume a 0.02 s step, whereas Unity applies them at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (0.02f / mass); break;
				case ForceMode.Acceleration: velocity += force * 0.02f; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		// Pushes the body away from the point (lowered by upwardsModifier), less with distance, nothing past the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
		{
			Vector3 away = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			float falloff = 1 - away.magnitude / explosionRadius;
			if (falloff > 0) AddForce(away.normalized * (explosionForce * falloff));
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public static class Physics
	{
		public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Live(int layerMask)
		{
			return Engine.colliders.Where(c => c.Live && ((1 << c.gameObject.layer) & layerMask) != 0).ToArray();
		}

		/// <summary>
		/// The default mask of -1 includes every layer, whereas Unity's default skips the Ignore
		/// Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = distance;
			foreach (Collider c in Live(layerMask))
			{
				if (Enter(origin, direction, c.Min, c.Max, out float t, out Vector3 normal) && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + direction * t, normal = normal };
				}
			}
			return hitInfo.collider != null;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live(layerMask).Where(c =>
			{
				Vector3 min = c.Min, max = c.Max;
				var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return (nearest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		// Slab test: where a ray from outside the box first enters it.
		static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
		{
			tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
				if (near > tEnter)
				{
					tEnter = near;
					float[] n = new float[3];
					n[i] = ds[i] > 0 ? -1 : 1;
					normal = new Vector3(n[0], n[1], n[2]);
				}
				tExit = Math.Min(tExit, far);
			}
			return tEnter >= 0 && tEnter <= tExit;
		}

		static bool Overlap(Collider a, Collider b)
		{
			const float e = 1e-3f;
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x + e && amax.x >= bmin.x - e && amin.y <= bmax.y + e && amax.y >= bmin.y - e
				&& amin.z <= bmax.z + e && amax.z >= bmin.z - e;
		}

		/// <summary>
		/// Unlike Unity, bodies move by the frame's Time.deltaTime, are stopped only by the top
		/// faces of static boxes, and contacts need no Rigidbody. OnCollisionStay, OnCollisionExit,
		/// OnTriggerStay and OnTriggerExit are never sent.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			Collider[] live = Live(-1).ToArray();
			foreach (Rigidbody body in Engine.objects.Where(g => !g.prefab && g.activeInHierarchy)
				.Select(g => g.GetComponent<Rigidbody>()).Where(b => b && !b.isKinematic).ToArray())
			{
				if (body.useGravity) body.velocity += gravity * dt;
				Collider own = body.gameObject.GetComponents<Collider>().FirstOrDefault(c => c.Live && !c.isTrigger);
				float before = own ? own.Min.y : 0;
				body.transform.position += body.velocity * dt;
				if (!own || body.velocity.y > 0) continue;
				foreach (Collider ground in live.Where(c => !c.isTrigger && !c.GetComponentInParent(typeof(Rigidbody))))
				{
					float top = ground.Max.y;
					if (before >= top - 0.05f && own.Min.y < top && Overlap(own, ground))
					{
						body.transform.position += new Vector3(0, top - own.Min.y, 0);
						body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
					}
				}
			}
			// Contacts: sweep along x, then tell both sides of every pair that has just begun to overlap.
			live = Live(-1).OrderBy(c => c.Min.x).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length && live[j].Min.x <= live[i].Max.x + 1e-3f; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.transform.root == b.transform.root || !Overlap(a, b)) continue;
					var key = a.id < b.id ? (a, b) : (b, a);
					now.Add(key);
					if (touching.Contains(key)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			touching = now;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() && g.GetComponent<Camera>().enabled);
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		/// <summary>
		/// The projection is always orthographic and ignores the camera's rotation, whatever
		/// orthographic holds. Unity's default camera is perspective.
		/// </summary>
		Vector3 Half { get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 0); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position, h = Half;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * h.x, c.y + (p.y / Screen.height * 2 - 1) * h.y, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position, h = Half;
			return new Vector3(((w.x - c.x) / h.x + 1) / 2 * Screen.width, ((w.y - c.y) / h.y + 1) / 2 * Screen.height, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool held, down, up;
		public static Vector3 mousePosition { get; set; }
		public static bool mouseHeld { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only "Fire1" maps to the held pointer, and any other name gives false, where Unity
		/// raises an error for a button that is not set up.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && held; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		// A press also sends OnMouseDown to the collider under the pointer.
		internal static void BeginFrame()
		{
			down = mouseHeld && !held;
			up = !mouseHeld && held;
			held = mouseHeld;
			Camera cam = Camera.main;
			if (down && cam && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit))
				hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}
		internal static void Restart() { held = down = up = mouseHeld = false; mousePosition = Vector3.zero; touches = new Touch[0]; }
	}
}
