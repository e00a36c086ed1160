// Stand-in for the Unity engine, not Unity itself: its vector and rotation math (handed on to
// System.Numerics), a perspective camera and box raycasts, only as far as the game's scripts use them.
using System;
using System.Globalization;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Any index but 0 or 1 gives z here, where Unity throws IndexOutOfRangeException.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.ToNumerics() + b.ToNumerics());
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.ToNumerics() - b.ToNumerics());
		public static Vector3 operator *(Vector3 a, float d) => From(a.ToNumerics() * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	// Only a sprite's pivot, which nothing reads
	public struct Vector2
	{
		/// <summary>
		/// Both arguments are dropped, whereas Unity's Vector2 keeps them as x and y.
		/// </summary>
		public Vector2(float x, float y)
		{
		}
	}

	public struct Quaternion
	{
		N.Quaternion q;

		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

		// Rotates about z, then x, then y, as Unity does
		public static Quaternion Euler(Vector3 euler) =>
			new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad) };

		public static Quaternion AngleAxis(float angle, Vector3 axis) =>
			new Quaternion { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad) };

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(N.Quaternion.Dot(a.q, b.q)), 1f);
			return dot > 1f - 1e-6f ? 0f : (float)Math.Acos(dot) * 2f / Mathf.Deg2Rad;
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			return angle == 0f ? to : new Quaternion { q = N.Quaternion.Slerp(from.q, to.q, Math.Min(1f, maxDegreesDelta / angle)) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.ToNumerics(), r.q));
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)Math.PI / 180f;
		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public class Collider : Component
	{
	}

	// Axis-aligned, centred on its object's position
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		// The nearest box on a layer in layerMask that the ray enters within maxDistance
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject o in Player.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
			{
				BoxCollider box = o.GetComponent<BoxCollider>();
				float enter = 0f, exit = maxDistance;
				for (int i = 0; i < 3 && box != null; i++)
				{
					float low = o.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
					float t1 = (low - ray.origin[i]) / ray.direction[i], t2 = (high - ray.origin[i]) / ray.direction[i];
					if (ray.direction[i] == 0f && (ray.origin[i] < low || ray.origin[i] > high))
						exit = -1f;
					else if (ray.direction[i] != 0f)
					{
						enter = Math.Max(enter, Math.Min(t1, t2));
						exit = Math.Min(exit, Math.Max(t1, t2));
					}
				}
				// A ray that starts inside a box hits it at distance 0 here, while Unity reports
				// no hit for a collider the ray starts in.
				if (box != null && enter <= exit)
				{
					maxDistance = enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		// The enabled camera on an active object tagged MainCamera
		public static Camera main => Player.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		// Perspective, fieldOfView 60, on the Screen's pixels (origin bottom-left)
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
			Vector3 view = new Vector3((2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height, (2f * position.y / Screen.height - 1f) * tan, 1f);
			return new Ray { origin = transform.position, direction = transform.rotation * Vector3.From(N.Vector3.Normalize(view.ToNumerics())) };
		}
	}
}
