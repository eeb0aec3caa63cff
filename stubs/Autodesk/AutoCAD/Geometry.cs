// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry (not the real API): plain value types with real arithmetic.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public static Point3d Origin => new Point3d();
        public double this[int i] => i == 0 ? X : i == 1 ? Y : i == 2 ? Z : throw new IndexOutOfRangeException();
        public double[] ToArray() => new[] { X, Y, Z };
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d TransformBy(Matrix3d m) => new Point3d(
            m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z + m[0, 3],
            m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z + m[1, 3],
            m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z + m[2, 3]);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        // Exact comparison of the coordinates.
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
    }

    public struct Vector3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        /// <summary>
        /// An exact zero test, whereas AutoCAD's IsZeroLength allows the global tolerance.
        /// </summary>
        public bool IsZeroLength() => Length == 0;
        public Vector3d GetNormal() => Length == 0 ? this : this / Length;
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d TransformBy(Matrix3d m) => new Vector3d(
            m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z,
            m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z,
            m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z);
        // AutoCAD's arbitrary-axis rule: the X axis of the plane with this normal.
        internal Vector3d ArbitraryXAxis()
        {
            Vector3d n = GetNormal();
            return (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? YAxis : ZAxis).CrossProduct(n).GetNormal();
        }
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double s) => new Vector3d(a.X * s, a.Y * s, a.Z * s);
        public static Vector3d operator *(double s, Vector3d a) => a * s;
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);
        /// <summary>
        /// Exact as well, for both Point3d and Vector3d, whereas AutoCAD's equality operators
        /// compare within the global tolerance.
        /// </summary>
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public override bool Equals(object o) => o is Vector3d v && v == this;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
    }

    public struct Point2d
    {
        public double X { get; }
        public double Y { get; }
        public Point2d(double x, double y) { X = x; Y = y; }
    }

    public struct Scale3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Scale3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public Scale3d(double s) : this(s, s, s) { }
        public double this[int i] => i == 0 ? X : i == 1 ? Y : i == 2 ? Z : throw new IndexOutOfRangeException();
    }

    // 4x4 affine matrix, row-major, acting on column vectors: (A * B) applies B first.
    // The default value is the identity.
    public struct Matrix3d
    {
        readonly double[] m;
        public Matrix3d(double[] data)
        {
            if (data == null || data.Length != 16) throw new ArgumentException("16 values expected");
            m = (double[])data.Clone();
        }
        public double this[int row, int col] => m == null ? (row == col ? 1 : 0) : m[row * 4 + col];
        public static Matrix3d Identity => new Matrix3d();

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += a[i, k] * b[k, j];
            return new Matrix3d(r);
        }

        // Columns x, y, z and origin t.
        static Matrix3d FromAxes(Vector3d x, Vector3d y, Vector3d z, Vector3d t) => new Matrix3d(new[] {
            x.X, y.X, z.X, t.X,  x.Y, y.Y, z.Y, t.Y,  x.Z, y.Z, z.Z, t.Z,  0, 0, 0, 1 });
        public static Matrix3d Displacement(Vector3d v) => FromAxes(Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, v);
        // Right-handed rotation by angle (radians) about the axis through center.
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Vector3d Col(Vector3d e) => e * c + u.CrossProduct(e) * s + u * (u.DotProduct(e) * t);
            var r = FromAxes(Col(Vector3d.XAxis), Col(Vector3d.YAxis), Col(Vector3d.ZAxis), new Vector3d());
            return Displacement(center - center.TransformBy(r)) * r;
        }
        // The plane's coordinate system by the arbitrary-axis rule: x = ArbitraryXAxis, y = normal x x, z = normal.
        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            if (normal.IsZeroLength()) return Identity;
            Vector3d z = normal.GetNormal(), x = z.ArbitraryXAxis();
            return FromAxes(x, z.CrossProduct(x), z, new Vector3d());
        }
    }

    public class Point3dCollection : List<Point3d>, IDisposable
    {
        public void Dispose() { }
    }
    public class IntegerCollection : List<int>, IDisposable
    {
        public void Dispose() { }
    }
    public class Vector3dCollection : List<Vector3d> { }
    public class UInt32Collection : List<uint> { }
    public class IntPtrCollection : List<IntPtr> { }
    public class Curve2dCollection { }
}
