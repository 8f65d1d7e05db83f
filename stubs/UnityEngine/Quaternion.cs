// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
using System;

namespace UnityEngine
{
	// Rotation in Unity's frame (+x right, +y up, +z forward). Euler angles are in degrees and
	// applied Z first, then X, then Y: Euler(x, y, z) = Y(y) * X(x) * Z(z).
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qY * qX * qZ written out.
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public Vector3 eulerAngles
		{
			get
			{
				double n = (double)x * x + (double)y * y + (double)z * z + (double)w * w;
				if (n < 1e-20) return Vector3.zero;
				double s = 2.0 / n;
				double r00 = 1 - s * ((double)y * y + (double)z * z);
				double r02 = s * ((double)x * z + (double)y * w);
				double r10 = s * ((double)x * y + (double)z * w);
				double r11 = 1 - s * ((double)x * x + (double)z * z);
				double r12 = s * ((double)y * z - (double)x * w);
				double r20 = s * ((double)x * z - (double)y * w);
				double r22 = 1 - s * ((double)x * x + (double)y * y);
				double cosX = Math.Sqrt(r02 * r02 + r22 * r22);
				double ax = Math.Atan2(-r12, cosX), ay, az;
				if (cosX > 1e-6)
				{
					ay = Math.Atan2(r02, r22);
					az = Math.Atan2(r10, r11);
				}
				else
				{
					// Gimbal lock: put the whole turn about the vertical axis into y.
					ay = Math.Atan2(-r20, r00);
					az = 0.0;
				}
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
			set { this = Euler(value); }
		}

		// Radians to degrees in 0..360.
		private static float Wrap(double rad)
		{
			double d = rad * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0) d += 360.0;
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		// Rotation whose +z points along forward and whose +y leans toward up.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 0.5f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f)
			{
				// Forward parallel to up: take any right axis across forward.
				Vector3 h = MathF.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up;
				r = h - f * Vector3.Dot(h, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// Quaternion of the rotation matrix whose columns are r, u, f.
		private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double tr = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (tr > 0)
			{
				double s = Math.Sqrt(tr + 1.0) * 2;
				qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
				qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
				qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
				qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
			}
			return Normalize(qx, qy, qz, qw);
		}

		private static Quaternion Normalize(double qx, double qy, double qz, double qw)
		{
			double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (n < 1e-20) return identity;
			return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		// a * b: rotate by b first, then by a.
		public static Quaternion operator *(Quaternion a, Quaternion b) => Normalize(
			(double)a.w * b.x + (double)a.x * b.w + (double)a.y * b.z - (double)a.z * b.y,
			(double)a.w * b.y - (double)a.x * b.z + (double)a.y * b.w + (double)a.z * b.x,
			(double)a.w * b.z + (double)a.x * b.y - (double)a.y * b.x + (double)a.z * b.w,
			(double)a.w * b.w - (double)a.x * b.x - (double)a.y * b.y - (double)a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part.
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}
}
