// Stands in for Unity's engine: the vector, rotation, math, random and colour types that the scripts call.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		
		public static Vector3 zero => new Vector3( 0, 0, 0 );
		public static Vector3 forward => new Vector3( 0, 0, 1 );
		
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt( sqrMagnitude );
		//zero stays zero
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
		
		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
		public static Vector3 operator /( Vector3 a, float d ) => new Vector3( a.x / d, a.y / d, a.z / d );
		/// <summary>
		/// Compares the components exactly, unlike Unity, whose == is also true for vectors that
		/// are only very close to each other.
		/// </summary>
		public static bool operator ==( Vector3 a, Vector3 b ) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=( Vector3 a, Vector3 b ) => !( a == b );
		public override bool Equals( object o ) => o is Vector3 v && this == v;
		public override int GetHashCode() => ( x, y, z ).GetHashCode();
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}
	
	public struct Quaternion {
		public float x, y, z, w;
		
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		
		public static Quaternion identity => new Quaternion( 0, 0, 0, 1 );
		
		//turn about the up axis, then tilt, so that forward (z) points along the given direction
		public static Quaternion LookRotation( Vector3 forward ) {
			if( forward == Vector3.zero ) { return identity; }
			Vector3 f = forward.normalized;
			double yaw = Math.Atan2( f.x, f.z ) / 2, pitch = -Math.Asin( Math.Clamp( f.y, -1f, 1f ) ) / 2;
			float sy = (float)Math.Sin( yaw ), cy = (float)Math.Cos( yaw ), sp = (float)Math.Sin( pitch ), cp = (float)Math.Cos( pitch );
			return new Quaternion( cy * sp, sy * cp, -sy * sp, cy * cp );
		}
		
		//rotate the vector
		public static Vector3 operator *( Quaternion q, Vector3 v ) {
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = cross( u, v ) * 2;
			return v + t * q.w + cross( u, t );
		}
		
		static Vector3 cross( Vector3 a, Vector3 b ) => new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
	}
	
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs( float f ) => Math.Abs( f );
		public static float Sin( float f ) => (float)Math.Sin( f );
		public static float Cos( float f ) => (float)Math.Cos( f );
		public static float Acos( float f ) => (float)Math.Acos( f );
	}
	
	public static class Random {
		static System.Random draw = new System.Random();
		//between 0 and 1
		public static float value => (float)draw.NextDouble();
		/// <summary>
		/// The draw here is below 1, so Range never returns max, unlike Unity, whose float Range
		/// and value can both give their upper end.
		/// </summary>
		public static float Range( float min, float max ) => min + ( max - min ) * value;
	}
	
	/// <summary>
	/// No alpha here, unlike Unity's Color, whose three-argument constructor sets alpha to 1 and
	/// whose ToString prints RGBA.
	/// </summary>
	public struct Color {
		public float r, g, b;
		
		public Color( float r, float g, float b ) { this.r = r; this.g = g; this.b = b; }
		
		public static Color red => new Color( 1, 0, 0 );
		public static Color green => new Color( 0, 1, 0 );
		public static Color blue => new Color( 0, 0, 1 );
		public override string ToString() => $"RGB({r}, {g}, {b})";
	}
}
