/*
 * Holds one clash: its two entities, their intersection point, and the center and distance for
 * zooming there.
 */
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantClashDetection
{
    class ClashInfo
    {
        public EntityInfo Entity1 { get; set; }        
        public EntityInfo Entity2 { get; set; }        
        public Point3d IntersectionPoint { get; set; }
        public Point3d ZoomCenter { get; set; }
        public double ZoomDistance { get; set; }
    }
}
