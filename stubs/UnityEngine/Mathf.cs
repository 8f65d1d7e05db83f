// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;

		public static float Abs(float f) => MathF.Abs(f);
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);

		// t wrapped into 0..length.
		public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0f, length);

		// Shortest difference from current to target, in -180..180.
		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			if (d > 180f) d -= 360f;
			return d;
		}

		// Moves current toward target by at most maxDelta, the short way round.
		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float d = DeltaAngle(current, target);
			if (MathF.Abs(d) <= maxDelta) return target;
			return current + MathF.Sign(d) * maxDelta;
		}
	}
}
