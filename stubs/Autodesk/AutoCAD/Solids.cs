// Stand-in for AutoCAD's solids and surfaces (Autodesk.AutoCAD.DatabaseServices; not the real API).
// Faces are meshed when they are drawn, curved ones with the chord deviation the WorldDraw asks for.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    // Axis-aligned box between two corners (6 quad faces), or cylinder from A to B (side, cap at A, cap at B).
    public class Solid3d : Entity
    {
        Point3d a, b; double radius;
        internal static Solid3d Box(Point3d a, Point3d b) => new Solid3d { a = a, b = b };
        internal static Solid3d Cylinder(Point3d a, Point3d b, double radius) => new Solid3d { a = a, b = b, radius = radius };
        internal override string DxfName => "3DSOLID";
        internal override int FaceCount => radius > 0 ? 3 : 6;
        internal override Point3d Anchor => a;
        static readonly int[][] boxFaces = { new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 }, new[] { 0, 1, 5, 4 }, new[] { 2, 6, 7, 3 }, new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 } };
        internal override void Mesh(int j, double dev, Point3dCollection p, IntegerCollection f)
        {
            if (radius > 0)
            {
                Vector3d axis = b - a;
                if (j == 1) Tess.Loft(new Circle(a, axis, radius), new Circle(b, axis, radius), dev, p, f);
                else Tess.Disc(new Circle(j == 2 ? a : b, axis, radius), dev, p, f);
                return;
            }
            f.Add(4);
            foreach (int k in boxFaces[j - 1])
            {
                f.Add(p.Count);
                p.Add(new Point3d((k & 1) == 0 ? a.X : b.X, (k & 2) == 0 ? a.Y : b.Y, (k & 4) == 0 ? a.Z : b.Z));
            }
        }
    }

    public class Circle : Entity
    {
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal.GetNormal(); Radius = radius; }
        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
    }

    public class LoftOptions { }
    public class RevolveOptions { }

    // One curved face between two circles.
    public class LoftedSurface : Entity
    {
        Circle c0, c1;
        public void CreateLoftedSurface(Entity[] crossSections, Entity[] guideCurves, Entity pathCurve, LoftOptions options)
        {
            if (crossSections?.Length != 2 || !(crossSections[0] is Circle a) || !(crossSections[1] is Circle b))
                throw new ArgumentException("the stand-in lofts between two circles only");
            c0 = a; c1 = b;
        }
        internal override int FaceCount => c0 == null ? 0 : 1;
        internal override Point3d Anchor => c0.Center;
        internal override void Mesh(int j, double dev, Point3dCollection p, IntegerCollection f) => Tess.Loft(c0, c1, dev, p, f);
    }

    // One curved face: the circle swept about the axis from startAngle through revAngle (radians, right-handed).
    public class RevolvedSurface : Entity
    {
        Circle c; Point3d at; Vector3d axis; double rev, start;
        public void CreateRevolvedSurface(Entity revEnt, Point3d axisPnt, Vector3d axisDir, double revAngle, double startAngle, RevolveOptions options)
        {
            c = revEnt as Circle ?? throw new ArgumentException("the stand-in revolves circles only");
            at = axisPnt; axis = axisDir; rev = revAngle; start = startAngle;
        }
        internal override int FaceCount => c == null ? 0 : 1;
        internal override Point3d Anchor => c.Center;
        internal override void Mesh(int j, double dev, Point3dCollection p, IntegerCollection f)
        {
            Vector3d u = axis.GetNormal(), off = c.Center - at;
            double sweepRadius = (off - u * off.DotProduct(u)).Length + c.Radius;
            int n = Tess.Segments(c.Radius, dev, 2 * Math.PI), m = Tess.Segments(sweepRadius, dev, rev);
            Point3d[] ring = Tess.Ring(c, c.Normal.ArbitraryXAxis(), n);
            for (int k = 0; k <= m; k++)
            {
                Matrix3d r = Matrix3d.Rotation(start + rev * k / m, axis, at);
                foreach (Point3d q in ring) p.Add(q.TransformBy(r));
            }
            for (int k = 0; k < m; k++) Tess.Band(k * n, (k + 1) * n, n, f);
        }
    }

    static class Tess
    {
        // Segments for an arc of radius r over the sweep so that the sagitta r(1 - cos(step/2)) <= deviation;
        // at least 4 for a full circle, at most 256.
        internal static int Segments(double r, double dev, double sweep)
        {
            sweep = Math.Abs(sweep);
            int min = Math.Max(1, (int)Math.Ceiling(sweep / (Math.PI / 2) - 1e-9));
            double x = 1 - dev / r;
            int n = dev <= 0 ? 256 : r <= 0 || x <= -1 ? min : (int)Math.Ceiling(sweep / (2 * Math.Acos(x)) - 1e-9);
            return Math.Min(256, Math.Max(min, n));
        }
        // n points on the circle starting in direction u (projected into the circle's plane).
        internal static Point3d[] Ring(Circle c, Vector3d u, int n)
        {
            Vector3d z = c.Normal;
            u = u - z * u.DotProduct(z);
            u = u.Length < 1e-9 ? z.ArbitraryXAxis() : u.GetNormal();
            Vector3d v = z.CrossProduct(u);
            var ring = new Point3d[n];
            for (int i = 0; i < n; i++)
            {
                double t = 2 * Math.PI * i / n;
                ring[i] = c.Center + (u * Math.Cos(t) + v * Math.Sin(t)) * c.Radius;
            }
            return ring;
        }
        // Quads joining the closed rings of n points that start at indices r0 and r1.
        internal static void Band(int r0, int r1, int n, IntegerCollection f)
        {
            for (int i = 0; i < n; i++)
                f.AddRange(new[] { 4, r0 + i, r0 + (i + 1) % n, r1 + (i + 1) % n, r1 + i });
        }
        internal static void Loft(Circle c0, Circle c1, double dev, Point3dCollection p, IntegerCollection f)
        {
            int n = Segments(Math.Max(c0.Radius, c1.Radius), dev, 2 * Math.PI);
            // Both rings run the same way round: the second circle's normal is flipped to face like the first's.
            Vector3d n0 = c0.Normal, n1 = c1.Normal.DotProduct(n0) < 0 ? -c1.Normal : c1.Normal;
            Vector3d u = n0.ArbitraryXAxis();
            p.AddRange(Ring(c0, u, n));
            p.AddRange(Ring(new Circle(c1.Center, n1, c1.Radius), u, n));
            Band(0, n, n, f);
        }
        // Triangle fan from the center.
        internal static void Disc(Circle c, double dev, Point3dCollection p, IntegerCollection f)
        {
            int n = Segments(c.Radius, dev, 2 * Math.PI);
            p.Add(c.Center);
            p.AddRange(Ring(c, c.Normal.ArbitraryXAxis(), n));
            for (int i = 0; i < n; i++) f.AddRange(new[] { 3, 0, 1 + i, 1 + (i + 1) % n });
        }
    }
}
