// Stand-in for Managed DirectX's math (Microsoft.DirectX.dll): vectors and matrices with row vectors
// and left-handed views, as Direct3D uses them, worked out through System.Numerics.
using System;
using N = System.Numerics;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 Numerics { get { return new N.Vector3(X, Y, Z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.Numerics + b.Numerics); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.Numerics - b.Numerics); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.Numerics * f); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(N.Vector3.Cross(a.Numerics, b.Numerics)); }
        public static float Dot(Vector3 a, Vector3 b) { return N.Vector3.Dot(a.Numerics, b.Numerics); }

        /// <summary>
        /// A zero vector has no direction and stays zero.
        /// </summary>
        public static Vector3 Normalize(Vector3 v)
        {
            if (v.Numerics == N.Vector3.Zero)
            {
                return v;
            }
            return new Vector3(N.Vector3.Normalize(v.Numerics));
        }

        public void Normalize() { this = Normalize(this); }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        /// <summary>
        /// Multiplies this row vector by m, in place.
        /// </summary>
        public void Transform(Matrix m)
        {
            N.Vector4 v = N.Vector4.Transform(new N.Vector4(X, Y, Z, W), m.m);
            X = v.X; Y = v.Y; Z = v.Z; W = v.W;
        }
    }

    public struct Matrix
    {
        internal N.Matrix4x4 m;

        private Matrix(N.Matrix4x4 m) { this.m = m; }

        /// <summary>
        /// a * b applies a first, then b.
        /// </summary>
        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.m * b.m); }
        public static Matrix RotationX(float angle) { return new Matrix(N.Matrix4x4.CreateRotationX(angle)); }
        public static Matrix RotationY(float angle) { return new Matrix(N.Matrix4x4.CreateRotationY(angle)); }
        public static Matrix RotationZ(float angle) { return new Matrix(N.Matrix4x4.CreateRotationZ(angle)); }
        public static Matrix RotationAxis(Vector3 axis, float angle) { return new Matrix(N.Matrix4x4.CreateFromAxisAngle(Vector3.Normalize(axis).Numerics, angle)); }

        /// <summary>
        /// Left-handed: the view's z axis runs from the eye to the target.
        /// </summary>
        public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraTarget - cameraPosition);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(new N.Matrix4x4(
                x.X, y.X, z.X, 0,
                x.Y, y.Y, z.Y, 0,
                x.Z, y.Z, z.Z, 0,
                -Vector3.Dot(x, cameraPosition), -Vector3.Dot(y, cameraPosition), -Vector3.Dot(z, cameraPosition), 1));
        }

        /// <summary>
        /// Left-handed: depths from zNear to zFar map to 0 to 1.
        /// </summary>
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float zNear, float zFar)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2));
            float depth = zFar / (zFar - zNear);
            return new Matrix(new N.Matrix4x4(
                yScale / aspectRatio, 0, 0, 0,
                0, yScale, 0, 0,
                0, 0, depth, 1,
                0, 0, -zNear * depth, 0));
        }
    }
}
