/*
 * Keeps the drawing traits an entity sets while drawing off screen as plain stored values. Every
 * override is an auto-property, so reading one gives the last value set or the type's default. The
 * constructor starts Color at index 5 and FillType at FillAlways.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using System;

namespace FenroNor.PlantClashDetection
{
    public class CustomSubEntityTraits : SubEntityTraits
    {
        public CustomSubEntityTraits()
        : base()
        {
            this.Color = 5;
            this.FillType = FillType.FillAlways;
        }

        #region Overrides
        /// <summary>
        /// The constructor writes this before any entity sets it, so an entity that never sets a
        /// color leaves 5 in place.
        /// </summary>
        public override short Color
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at zero, since the constructor gives it no value.
        /// </summary>
        public override int DrawFlags
        {
            get;
            set;
        }

        public override Autodesk.AutoCAD.GraphicsInterface.Fill
                                                                Fill
        {
            get;
            set;
        }

        public override Autodesk.AutoCAD.GraphicsInterface.FillType
                                                                FillType
        {
            get;
            set;
        }

        /// <summary>
        /// Layer, linetype, material and visual style hold the default ObjectId until an entity
        /// sets them.
        /// </summary>
        public override ObjectId
                                Layer
        {
            get;
            set;
        }

        public override ObjectId
                                LineType
        {
            get;
            set;
        }

        public override double
                                LineTypeScale
        {
            get;
            set;
        }

        public override LineWeight
                                LineWeight
        {
            get;
            set;
        }

        public override Autodesk.AutoCAD.GraphicsInterface.Mapper
                                                                Mapper
        {
            get;
            set;
        }

        public override ObjectId
                                Material
        {
            get;
            set;
        }

        public override PlotStyleDescriptor
                                            PlotStyleDescriptor
        {
            get;
            set;
        }

        public override bool Sectionable
        {
            get;
            set;
        }

        public override bool SelectionOnlyGeometry
        {
            get;
            set;
        }

        public override Autodesk.AutoCAD.GraphicsInterface.ShadowFlags
                                                                    ShadowFlags
        {
            get;
            set;
        }

        public override double
                                Thickness
        {
            get;
            set;
        }

        public override Transparency
                                    Transparency
        {
            get;
            set;
        }

        /// <summary>
        /// Stored apart from Color: setting TrueColor does not change the index value read back
        /// from Color, and the reverse holds too.
        /// </summary>
        public override EntityColor TrueColor
        {
            get;
            set;
        }

        public override ObjectId
                                VisualStyle
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// The marker is discarded, so no selection marker is kept for the drawn geometry.
        /// </summary>
        public override void SetSelectionMarker(IntPtr markerId)
        {
            
        }
    }
}
