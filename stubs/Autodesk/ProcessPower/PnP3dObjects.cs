// Stand-in for Plant 3D's Autodesk.ProcessPower.PnP3dObjects (not the real API): the Plant objects the
// stand-in drawing reader makes.
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    // NAME=VALUE pairs: a double or a string.
    public class PartSizeProperties
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public StringCollection PropNames { get { var s = new StringCollection(); foreach (var k in Values.Keys) s.Add(k); return s; } }
        public object PropValue(string propName) => Values.TryGetValue(propName, out var v) ? v : null;
    }
    public class SpecPort : PartSizeProperties { }

    public class Part : Entity
    {
        public PartSizeProperties PartSizeProperties { get; } = new PartSizeProperties();
        internal override string DxfName => "ACPP" + GetType().Name.ToUpperInvariant();
    }

    public class Pipe : Part
    {
        public Point3d StartPoint { get; internal set; }
        public Point3d EndPoint { get; internal set; }
        public double OuterDiameter { get; internal set; }
        public override void Explode(DBObjectCollection entitySet) => entitySet.Add(Solid3d.Cylinder(StartPoint, EndPoint, OuterDiameter / 2));
    }

    public class Equipment : Part
    {
        public Matrix3d Ecs { get; internal set; }
        public ObjectId SymbolId { get; internal set; }
        public List<NozzleSubPart> AllSubParts { get; } = new List<NozzleSubPart>();
    }

    // Ecs is relative to its equipment.
    public class NozzleSubPart
    {
        public Matrix3d Ecs { get; internal set; }
        public ObjectId SymbolId { get; internal set; }
    }

    public class InlineAsset : Part { }

    public class PipeInlineAsset : InlineAsset
    {
        internal readonly PortCollection Ports = new PortCollection();
        public Matrix3d Ecs { get; internal set; }
        public ObjectId SymbolId { get; internal set; }
        public Point3d Position => Point3d.Origin.TransformBy(Ecs);
        public Vector3d XAxis => Vector3d.XAxis.TransformBy(Ecs).GetNormal();
        public Vector3d ZAxis => Vector3d.ZAxis.TransformBy(Ecs).GetNormal();
        /// <summary>
        /// This ignores the type argument and copies every port, whereas Plant 3D returns only the
        /// ports of the requested type.
        /// </summary>
        public PortCollection GetPorts(PortType type) { var c = new PortCollection(); c.AddRange(Ports); return c; }
        public SpecPort PortProperties(string portName) => Ports.Find(p => p.Name == portName)?.Spec;
    }

    public enum PortType { PipeAxis }
    public class Port
    {
        internal SpecPort Spec = new SpecPort();
        public string Name { get; internal set; }
        public Point3d Position { get; internal set; }
        public Vector3d Direction { get; internal set; }
    }
    public class PortCollection : List<Port> { }

    public class Connector : Part { }

    // A structure member (not a Part): a box that explodes to its Solid3d.
    public class StructureMember : Entity
    {
        internal Point3d Min, Max;
        internal override string DxfName => "ACPPSTRUCTUREMEMBER";
        public override void Explode(DBObjectCollection entitySet) => entitySet.Add(Solid3d.Box(Min, Max));
    }
}
