namespace FenroNor.PlantClashDetection
{
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;

    /// <summary>
    /// Holds the 3D point where two checked objects intersect.
    /// </summary>
    public class IntersectionInfo
    {
        public Autodesk.AutoCAD.Geometry.Point3d IntersectionPoint { get; set; }
    }
}
