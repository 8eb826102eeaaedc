// Stand-in for the Unity engine: vectors, rotations and the small value types the scripts use.
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
	internal N.Vector3 n => new N.Vector3(x, y, z);

	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 down => new Vector3(0, -1, 0);
	public Vector3 normalized => n == N.Vector3.Zero ? this : new Vector3(N.Vector3.Normalize(n));
	/// <summary>
	/// Any index other than 0 or 1 reads or writes z in this stub, while Unity's Vector3 indexer
	/// throws IndexOutOfRangeException for indices outside 0 to 2.
	/// </summary>
	public float this[int i] { get => i == 0 ? x : i == 1 ? y : z; set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.n / d);
	public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.n, b.n, Math.Clamp(t, 0, 1)));
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(N.Vector3.Cross(a.n, b.n));
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion {
	public float x, y, z, w;

	Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
	N.Quaternion n => N.Quaternion.Normalize(new N.Quaternion(x, y, z, w));

	public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
	public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.n, b.n, Math.Clamp(t, 0, 1)));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
	public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));

	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		var f = forward.normalized;
		if (f.n == N.Vector3.Zero) return identity;
		var right = Vector3.Cross(upwards, f).normalized;
		if (right.n == N.Vector3.Zero) right = Vector3.Cross(new Vector3(f.y, f.z, f.x), f).normalized;
		var u = Vector3.Cross(f, right);
		return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(right.x, right.y, right.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
	}
}

public static class Mathf {
	public static float Min(float a, float b) => Math.Min(a, b);
	public static float Abs(float f) => Math.Abs(f);
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public override string ToString() => $"({x:F0}, {y:F0}, {width:F0}, {height:F0})";
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Ray {
	public Vector3 origin, direction;

	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}
