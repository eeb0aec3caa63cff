/*
 * Serves as an off-screen draw target from which the shell mesh of a drawn entity can be read
 * back. Its CustomWorldGeometry forwards each Shell call to SetShellData, which copies the points
 * and face indices into a new ShellData and disposes the one before. The ShellData property then
 * yields the latest capture, or an empty one when none arrived. Every deviation query gets the
 * value fixed at construction.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using System;

namespace FenroNor.PlantClashDetection
{
    public class CustomWorldDraw : WorldDraw
    {
        #region Fields
        readonly SubEntityTraits m_subEntityTraits;
        readonly WorldGeometry m_worldGeometry;
        readonly Context m_context;
        readonly double m_deviation = 1.1;

        /// <summary>
        /// Null until the first capture or the first read of ShellData.
        /// </summary>
        ShellData m_shellData = null;
        #endregion

        #region Constructor/Destructor
        public CustomWorldDraw(double deviation)
        : base()
        {
            m_deviation = deviation;
            m_worldGeometry = new CustomWorldGeometry(this);
            m_context = new CustomContext();
            m_subEntityTraits = new CustomSubEntityTraits();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Creates and keeps an empty shell when nothing was captured, so the result is never null;
        /// a later capture disposes that empty one.
        /// </summary>
        public ShellData ShellData 
        { 
            get
            {
                if(m_shellData == null)
                {
                    m_shellData = new ShellData(new Point3dCollection(), new IntegerCollection());
                }
                return m_shellData;
            } 
        }
        #endregion

        #region Overrides
        public override WorldGeometry Geometry
        {
            get
            {
                return m_worldGeometry;
            }
        }

        public override Context Context
        {
            get
            {
                return m_context;
            }
        }

        /// <summary>
        /// Ignores both arguments; every deviation query gets the constructor's value.
        /// </summary>
        public override double Deviation(DeviationType deviationType, Point3d pointOnCurve)
        {
            return m_deviation;
        }

        public override bool IsDragging
        {
            get
            {
                return false;
            }
        }

        public override int NumberOfIsolines
        {
            get
            {
                return 1;
            }
        }

        public override Geometry RawGeometry
        {
            get
            {
                return m_worldGeometry;
            }
        }

        public override bool RegenAbort
        {
            get
            {
                return false;
            }
        }

        public override RegenType RegenType
        {
            get
            {
                return RegenType.HideOrShadeCommand;
            }
        }

        public override SubEntityTraits SubEntityTraits
        {
            get
            {
                return m_subEntityTraits;
            }
        }
        #endregion

        /// <summary>
        /// Owned members are disposed after the base, and the shell data only if it was ever
        /// created.
        /// </summary>
        protected override void Dispose(Boolean value)
        {
            base.Dispose(value);

            m_subEntityTraits.Dispose();
            m_worldGeometry.Dispose();
            m_context.Dispose();
            if(m_shellData != null)
                m_shellData.Dispose();
        }

        /// <summary>
        /// Copies the points and face list so the new ShellData does not share the caller's
        /// collections; edge, face and vertex data are not kept. Disposing the previous ShellData
        /// first means only the latest capture is held.
        /// </summary>
        internal void SetShellData(Point3dCollection points, IntegerCollection faces, EdgeData edgeData, FaceData faceData, VertexData vertexData)
        {
            Point3dCollection copiedPoints = new Point3dCollection();
            foreach (Point3d p in points)
            {
                copiedPoints.Add(new Point3d(p.X, p.Y, p.Z));
            }

            IntegerCollection copiedFaces = new IntegerCollection();
            foreach (int i in faces)
            {
                copiedFaces.Add(i);
            }

            if(m_shellData != null)
                m_shellData.Dispose();

            m_shellData = new ShellData(copiedPoints, copiedFaces);
        }
    }
}
