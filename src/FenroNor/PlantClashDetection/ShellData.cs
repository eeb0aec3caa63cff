/*
 * Holds a captured mesh's points and face indices. GetPoints hands the points to the caller and
 * clears its own reference, so Dispose only disposes points never taken and a second GetPoints
 * returns null. The face list is not disposed here.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantClashDetection
{
    public class ShellData : IDisposable
    {
        private Point3dCollection m_points;
        readonly IntegerCollection m_faces;

        public ShellData(Point3dCollection points, IntegerCollection faces)
        {
            m_points = points;
            m_faces = faces;
        }

        public Point3dCollection GetPoints()
        {
            Point3dCollection points = m_points;
            m_points = null;
            return points;
        }

        public IntegerCollection GetFaces()
        {
            return m_faces;
        }

        public void Dispose()
        {
            if (m_points != null)
            {
                m_points.Dispose();                
            }
        }
    }
}
