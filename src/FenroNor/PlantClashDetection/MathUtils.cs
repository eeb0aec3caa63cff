using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Geometry helpers of the clash search.
    /// </summary>
    internal static class MathUtils
    {
        public static Point3d ConvertPointToWCS(Point3d point, PositionInfo info)
        {
            return point.TransformBy(info.Transform);
        }

        /// <summary>
        /// True when an edge of t1 passes through triangle t2; info then holds the crossing point.
        /// Delta is a relative tolerance: a larger one accepts hits nearer the edge ends and the
        /// border of t2. Triangles in parallel planes, and degenerate ones, never count.
        /// </summary>
        public static bool CheckTrianglesIntersection(Point3d[] t1, Point3d[] t2, double delta, out IntersectionInfo info)
        {
            info = null;
            Vector3d n1 = (t1[1] - t1[0]).CrossProduct(t1[2] - t1[0]);
            Vector3d n2 = (t2[1] - t2[0]).CrossProduct(t2[2] - t2[0]);
            double n2Square = n2.DotProduct(n2);
            if (n1.CrossProduct(n2).Length <= delta * n1.Length * n2.Length)
            {
                return false;
            }

            for (int i = 0; i < 3; i++)
            {
                Point3d start = t1[i];
                Vector3d edge = t1[(i + 1) % 3] - start;
                double denominator = n2.DotProduct(edge);
                // An edge parallel to the plane of t2 does not pass through it.
                if (System.Math.Abs(denominator) <= delta * n2.Length * edge.Length)
                {
                    continue;
                }

                double t = n2.DotProduct(t2[0] - start) / denominator;
                if (t < -delta || t > 1 + delta)
                {
                    continue;
                }

                Point3d point = start + edge * t;
                bool inside = true;
                for (int k = 0; k < 3 && inside; k++)
                {
                    // Barycentric weight of the vertex opposite side k.
                    Vector3d side = t2[(k + 1) % 3] - t2[k];
                    inside = side.CrossProduct(point - t2[k]).DotProduct(n2) / n2Square >= -delta;
                }

                if (inside)
                {
                    info = new IntersectionInfo { IntersectionPoint = point };
                    return true;
                }
            }
            return false;
        }
    }
}
