/*
 * Carries one 3D point giving where an intersection lies.
 */
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantClashDetection
{
    public class IntersectionInfo
    {
        public Point3d IntersectionPoint { get; set; }
    }
}
