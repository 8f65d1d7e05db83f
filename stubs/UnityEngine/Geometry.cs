// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1f, 1f, 1f, 1f);
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) =>
			point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Ray
	{
		private Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }

		public Vector3 GetPoint(float distance) => origin + dir * distance;
	}

	public struct Plane
	{
		private Vector3 normal;
		private float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		// enter: distance along the ray to the plane. True only when the hit lies in front;
		// a hit behind gives false with a negative enter, a parallel ray false with enter 0.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			float toPlane = -Vector3.Dot(ray.origin, normal) - distance;
			if (System.MathF.Abs(along) < 1e-6f) { enter = 0f; return false; }
			enter = toPlane / along;
			return enter > 0f;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}
}
