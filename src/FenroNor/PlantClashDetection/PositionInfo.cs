using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// One placement in the chain that takes block coordinates to world coordinates: an insert
    /// (position, rotation about its normal, normal and scale) or an ECS matrix.
    /// </summary>
    internal class PositionInfo
    {
        /// <summary>
        /// Places as AutoCAD places a block reference: scale, rotate about Z, tilt into the plane
        /// of the normal, then move to the position.
        /// </summary>
        public PositionInfo(Point3d position, double rotation, Vector3d normal, Scale3d scale)
        {
            Matrix3d scaling = new Matrix3d(new double[] { scale.X, 0, 0, 0,
                                                           0, scale.Y, 0, 0,
                                                           0, 0, scale.Z, 0,
                                                           0, 0, 0, 1 });
            Transform = Matrix3d.Displacement(position - Point3d.Origin)
                        * Matrix3d.PlaneToWorld(normal)
                        * Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin)
                        * scaling;
        }

        public PositionInfo(Matrix3d ecs)
        {
            Transform = ecs;
        }

        /// <summary>
        /// Takes a point of this placement's coordinates to the coordinates of the next outer one.
        /// </summary>
        public Matrix3d Transform { get; private set; }
    }
}
