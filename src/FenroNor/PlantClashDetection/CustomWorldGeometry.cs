/*
 * Receives the primitives an entity emits while drawing into a CustomWorldDraw and keeps only
 * shell meshes. Shell passes its points and faces to the owning CustomWorldDraw, which copies
 * them. Every other drawing primitive returns false without recording anything, and every
 * transform push returns false or the identity matrix. Both transform properties report identity,
 * so captured shell points keep exactly the coordinates the entity passed.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace FenroNor.PlantClashDetection
{
    public class CustomWorldGeometry : WorldGeometry
    {
        /// <summary>
        /// Stores the draw object that receives shell data; CustomWorldDraw creates this instance
        /// in its own constructor and passes itself.
        /// </summary>
        public CustomWorldGeometry(CustomWorldDraw worldDraw)
        : base()
        {
            this.CustomWorldDraw = worldDraw;
        }

        public CustomWorldDraw CustomWorldDraw { get; private set; }

        /// <summary>
        /// Extents are discarded; only shell points are kept.
        /// </summary>
        public override void SetExtents(Extents3d extents)
        {
            
        }

        #region Unsupported Methods        
        /// <summary>
        /// No attribute segments are tracked, so this call has no effect.
        /// </summary>
        public override void StartAttributesSegment()
        {
        }

        /// <summary>
        /// Circles are not captured; an entity that draws only circles leaves no shell data behind.
        /// </summary>
        public override bool Circle(Point3d center, double radius, Vector3d normal)
        {
            return false;
        }

        public override bool Circle(Point3d firstPoint, Point3d secondPoint, Point3d thirdPoint)
        {
            return false;
        }

        /// <summary>
        /// Arcs by center and sweep, like the three-point overload below, are dropped.
        /// </summary>
        public override bool CircularArc(
            Point3d center,                         // Center position
            double radius,                     // Radius
            Vector3d normal,                      // Normal defining plane
            Vector3d startVector,                 // Start parameter
            double sweepAngle,                 // Sweep parameter
            ArcType arcType)
        {
            return false;
        }

        public override bool CircularArc(
            Point3d start,                          // Start location
            Point3d point,              // Another point on the arc
            Point3d endingPoint,                       // End location
            ArcType arcType)
        {
            return false;
        }

        /// <summary>
        /// Nested drawables are not drawn, so no shell they would emit reaches Shell and
        /// CustomWorldDraw.
        /// </summary>
        public override bool Draw(Drawable value)
        {
            return false;
        }

        public override bool Edge(Curve2dCollection e)
        {
            return false;
        }

        /// <summary>
        /// Elliptical arcs are dropped, with none of their parameters used.
        /// </summary>
        public override bool EllipticalArc(
            Point3d center,                         // Center position
            Vector3d normal,                      // Normal defining plane
            double majorAxisLength,            // Major axis length
            double minorAxisLength,            // Minor axis length
            double startDegreeInRads,          // Start parameter
            double endDegreeInRads,            // End parameter
            double tiltDegreeInRads,           // Tilt value of ellipse
            ArcType arcType)
        {
            return false;
        }

        /// <summary>
        /// Images from both overloads are ignored.
        /// </summary>
        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v)
        {
            return false;
        }

        public override bool Image(ImageBGRA32 imageSource, Point3d position, Vector3d u, Vector3d v, TransparencyMode transparencyMode)
        {
            return false;
        }

        /// <summary>
        /// A surface sent as a Mesh grid instead of a Shell is not captured; only Shell records
        /// geometry.
        /// </summary>
        public override bool Mesh(
            int rows,                          // Number of vertices in row
            int columns,                       // Number of vertices in column
            Point3dCollection points,
            EdgeData edgeData,
            FaceData faceData,
            VertexData vertexData,
            Boolean bAutoGenerateNormals)
        {
            return false;
        }

        /// <summary>
        /// Reported as identity, so callers see model and world coordinates as the same.
        /// </summary>
        public override Matrix3d ModelToWorldTransform
        {
            get
            {
                return Matrix3d.Identity;
            }
        }

        /// <summary>
        /// GDI owner-drawn content is dropped.
        /// </summary>
        public override bool OwnerDraw(
            GdiDrawObject gdiDrawObject,        // Instance of Gdi object
            Point3d position,                       // Position for rasterization
            Vector3d u,                           // Width direction
            Vector3d v)
        {
            return false;
        }

        /// <summary>
        /// Filled polygons with holes are dropped along with their colors and opacities.
        /// </summary>
        public override bool PolyPolygon(
            UInt32Collection numPolygonPositions,              // Array of (number of vertices in a outline)
            Point3dCollection polygonPositions,        // Array of points repeated those in outline
                                                    // followed by origins of holes
            UInt32Collection numPolygonPoints,                 // Array of number of points
            Point3dCollection polygonPoints,             // Array of outline and hole to be filled
            Autodesk.AutoCAD.Colors.EntityColorCollection outlineColors,
            LinetypeCollection outlineTypes,
            Autodesk.AutoCAD.Colors.EntityColorCollection fillColors,
            Autodesk.AutoCAD.Colors.TransparencyCollection fillOpacities)
        {
            return false;
        }

        public override bool PolyPolyline(PolylineCollection polylineCollection)
        {
            return false;
        }

        /// <summary>
        /// Polygons are dropped; only faces passed to Shell are kept.
        /// </summary>
        public override bool Polygon(Point3dCollection points)
        {
            return false;
        }

        public override bool Polyline(Autodesk.AutoCAD.GraphicsInterface.Polyline polylineObj)
        {
            return false;
        }

        /// <summary>
        /// The database polyline overload ignores the segment range and draws nothing.
        /// </summary>
        public override bool Polyline(Autodesk.AutoCAD.DatabaseServices.Polyline value, int fromIndex, int segments)
        {
            return false;
        }

        /// <summary>
        /// Points are dropped together with their normals and markers.
        /// </summary>
        public override bool Polypoint(
            Point3dCollection points,
            Vector3dCollection normals,
            IntPtrCollection subentityMarkers)
        {
            return false;
        }

        public override bool Polyline(
            Point3dCollection points,
            Vector3d normal,
            System.IntPtr subEntityMarker)
        {
            return false;
        }

        /// <summary>
        /// No clip boundary is ever pushed, since PushClipBoundary returns false, so popping has
        /// nothing to undo.
        /// </summary>
        public override void PopClipBoundary()
        {
            return;
        }

        /// <summary>
        /// Returns false because PushModelTransform never stores a transform.
        /// </summary>
        public override bool PopModelTransform()
        {
            return false;
        }

        public override bool PushClipBoundary(ClipBoundary boundary)
        {
            return false;
        }

        public override bool PushModelTransform(Vector3d normal)
        {
            return false;
        }

        /// <summary>
        /// The matrix is discarded, so a shell drawn after this push keeps its given coordinates
        /// untransformed.
        /// </summary>
        public override bool PushModelTransform(Matrix3d matrix)
        {
            return false;
        }

        /// <summary>
        /// The orientation, position and scale pushes all return identity and store nothing.
        /// </summary>
        public override Matrix3d PushOrientationTransform(OrientationBehavior behavior)
        {
            return Matrix3d.Identity;
        }

        public override Matrix3d PushPositionTransform(
           PositionBehavior behavior,
           Point3d offset)
        {
            return Matrix3d.Identity;
        }

        public override Matrix3d PushPositionTransform(
           PositionBehavior behavior,
           Point2d offset)
        {
            return Matrix3d.Identity;
        }

        public override Matrix3d PushScaleTransform(
           ScaleBehavior behavior,
           Point3d extents)
        {
            return Matrix3d.Identity;
        }

        public override Matrix3d PushScaleTransform(
            ScaleBehavior behavior,
            Point2d extents)
        {
            return Matrix3d.Identity;
        }

        /// <summary>
        /// Rays, rows of dots, text, world lines and construction lines below are dropped like the
        /// other primitives.
        /// </summary>
        public override bool Ray(Point3d point1, Point3d point2)
        {
            return false;
        }

        public override bool RowOfDots(int count, Point3d start, Vector3d step)
        {
            return false;
        }

        /// <summary>
        /// Each call replaces the previously captured mesh, so when an entity emits several shells
        /// only the last one remains; the edge, face and vertex data and bAutoGenerateNormals are
        /// not used.
        /// </summary>
        public override bool Shell(
            Point3dCollection points,
            IntegerCollection faces,
            EdgeData edgeData,
            FaceData faceData,
            VertexData vertexData,
            Boolean bAutoGenerateNormals)
        {
            this.CustomWorldDraw.SetShellData(points, faces, edgeData, faceData, vertexData);
            // Returns false, as every other primitive here does.
            return false;
        }

        public override bool Text(
            Point3d position,
            Vector3d normal,
            Vector3d direction,
            double height,
            double width,
            double oblique,
            string message)
        {
            return false;
        }

        /// <summary>
        /// The raw flag and text style are ignored along with the rest.
        /// </summary>
        public override bool Text(
            Point3d position,
            Vector3d normal,
            Vector3d direction,
           string message,
           Boolean raw,			 // Do not process control characters
           TextStyle textStyle)
        {
            return false;
        }

        public override bool WorldLine(Point3d startPoint, Point3d endPoint)
        {
            return false;
        }

        /// <summary>
        /// Identity, like ModelToWorldTransform, so the two stay inverse to each other.
        /// </summary>
        public override Matrix3d WorldToModelTransform
        {
            get
            {
                return Matrix3d.Identity;
            }
        }

        public override bool Xline(Point3d point1, Point3d point2)
        {
            return false;
        }
        #endregion
    }
}
