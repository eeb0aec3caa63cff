// Stand-in for AutoCAD's Autodesk.AutoCAD.GraphicsInterface and Autodesk.AutoCAD.Colors (not the real API):
// the abstract drawing interfaces an entity's WorldDraw talks to, and empty types they only pass on.
using System;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Colors
{
    /// <summary>
    /// Both EntityColor and Transparency have no members here. In AutoCAD, EntityColor carries a
    /// color method and an index or RGB value, and Transparency carries an alpha.
    /// </summary>
    public class EntityColor { }
    public struct Transparency { }
    public class EntityColorCollection { }
    public class TransparencyCollection { }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum DeviationType { Tessellation }
    /// <summary>
    /// AutoCAD's RegenType has further members, such as RenderCommand and ForExplode; only these
    /// two exist here.
    /// </summary>
    public enum RegenType { StandardDisplay, HideOrShadeCommand }
    public enum FillType { FillAlways, FillNever }
    public enum ShadowFlags { ShadowsCastAndReceive }
    public enum ArcType { ArcSimple, ArcSector, ArcChord }
    public enum TransparencyMode { Transparency8Bit }
    public enum OrientationBehavior { Screen }
    public enum PositionBehavior { Screen }
    public enum ScaleBehavior { Screen }
    public class EdgeData { }
    public class FaceData { }
    public class VertexData { }
    public class ImageBGRA32 { }
    /// <summary>
    /// Drawable is an empty concrete class here, whereas in AutoCAD it is the abstract base that
    /// drawable objects derive from.
    /// </summary>
    public class Drawable { }
    public class ClipBoundary { }
    public class TextStyle { }
    public class GdiDrawObject { }
    public class LinetypeCollection { }
    public class PolylineCollection { }
    public class Polyline { }
    public class Fill { }
    public class Mapper { }

    public abstract class WorldDraw : DisposableWrapper
    {
        public abstract WorldGeometry Geometry { get; }
        public abstract Geometry RawGeometry { get; }
        public abstract Context Context { get; }
        public abstract SubEntityTraits SubEntityTraits { get; }
        public abstract double Deviation(DeviationType deviationType, Point3d pointOnCurve);
        public abstract bool IsDragging { get; }
        public abstract int NumberOfIsolines { get; }
        public abstract bool RegenAbort { get; }
        public abstract RegenType RegenType { get; }
    }

    public abstract class Context : DisposableWrapper
    {
        public abstract Database Database { get; }
        public abstract bool IsBoundaryClipping { get; }
        public abstract bool IsPlotGeneration { get; }
        public abstract bool IsPostScriptOut { get; }
    }

    public abstract class SubEntityTraits : DisposableWrapper
    {
        public abstract short Color { get; set; }
        public abstract int DrawFlags { get; set; }
        public abstract Fill Fill { get; set; }
        public abstract FillType FillType { get; set; }
        public abstract ObjectId Layer { get; set; }
        public abstract ObjectId LineType { get; set; }
        public abstract double LineTypeScale { get; set; }
        public abstract LineWeight LineWeight { get; set; }
        public abstract Mapper Mapper { get; set; }
        public abstract ObjectId Material { get; set; }
        public abstract PlotStyleDescriptor PlotStyleDescriptor { get; set; }
        public abstract bool Sectionable { get; set; }
        public abstract bool SelectionOnlyGeometry { get; set; }
        public abstract ShadowFlags ShadowFlags { get; set; }
        public abstract double Thickness { get; set; }
        public abstract Transparency Transparency { get; set; }
        public abstract EntityColor TrueColor { get; set; }
        public abstract ObjectId VisualStyle { get; set; }
        public abstract void SetSelectionMarker(IntPtr markerId);
    }

    public abstract class Geometry : DisposableWrapper
    {
        public abstract Matrix3d ModelToWorldTransform { get; }
        public abstract Matrix3d WorldToModelTransform { get; }
        public abstract bool Circle(Point3d center, double radius, Vector3d normal);
        public abstract bool Circle(Point3d firstPoint, Point3d secondPoint, Point3d thirdPoint);
        public abstract bool CircularArc(Point3d center, double radius, Vector3d normal, Vector3d startVector, double sweepAngle, ArcType arcType);
        public abstract bool CircularArc(Point3d start, Point3d point, Point3d endingPoint, ArcType arcType);
        public abstract bool Draw(Drawable value);
        public abstract bool Edge(Curve2dCollection e);
        public abstract bool EllipticalArc(Point3d center, Vector3d normal, double majorAxisLength, double minorAxisLength, double startDegreeInRads, double endDegreeInRads, double tiltDegreeInRads, ArcType arcType);
        public abstract bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v);
        public abstract bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v, TransparencyMode transparencyMode);
        public abstract bool Mesh(int rows, int columns, Point3dCollection points, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals);
        public abstract bool OwnerDraw(GdiDrawObject gdiDrawObject, Point3d position, Vector3d u, Vector3d v);
        public abstract bool PolyPolygon(UInt32Collection numPolygonPositions, Point3dCollection polygonPositions, UInt32Collection numPolygonPoints, Point3dCollection polygonPoints,
            EntityColorCollection outlineColors, LinetypeCollection outlineTypes, EntityColorCollection fillColors, TransparencyCollection fillOpacities);
        public abstract bool PolyPolyline(PolylineCollection polylineCollection);
        public abstract bool Polygon(Point3dCollection points);
        public abstract bool Polyline(Polyline polylineObj);
        public abstract bool Polyline(DatabaseServices.Polyline value, int fromIndex, int segments);
        public abstract bool Polyline(Point3dCollection points, Vector3d normal, IntPtr subEntityMarker);
        public abstract bool Polypoint(Point3dCollection points, Vector3dCollection normals, IntPtrCollection subentityMarkers);
        public abstract void PopClipBoundary();
        public abstract bool PopModelTransform();
        public abstract bool PushClipBoundary(ClipBoundary boundary);
        public abstract bool PushModelTransform(Vector3d normal);
        public abstract bool PushModelTransform(Matrix3d matrix);
        public abstract Matrix3d PushOrientationTransform(OrientationBehavior behavior);
        public abstract Matrix3d PushPositionTransform(PositionBehavior behavior, Point3d offset);
        public abstract Matrix3d PushPositionTransform(PositionBehavior behavior, Point2d offset);
        public abstract Matrix3d PushScaleTransform(ScaleBehavior behavior, Point3d extents);
        public abstract Matrix3d PushScaleTransform(ScaleBehavior behavior, Point2d extents);
        public abstract bool Ray(Point3d point1, Point3d point2);
        public abstract bool RowOfDots(int count, Point3d start, Vector3d step);
        // points, and faces as entries `count, i1, ..., i<count>`.
        public abstract bool Shell(Point3dCollection points, IntegerCollection faces, EdgeData edgeData, FaceData faceData, VertexData vertexData, bool bAutoGenerateNormals);
        public abstract bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double width, double oblique, string message);
        public abstract bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle textStyle);
        public abstract bool WorldLine(Point3d startPoint, Point3d endPoint);
        public abstract bool Xline(Point3d point1, Point3d point2);
    }

    public abstract class WorldGeometry : Geometry
    {
        public abstract void SetExtents(Extents3d extents);
        public abstract void StartAttributesSegment();
    }
}
