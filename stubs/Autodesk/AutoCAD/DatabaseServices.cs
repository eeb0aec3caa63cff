// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices (not the real API): an in-memory drawing
// database whose transactions hand out the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }
    public enum LineWeight { ByLayer = -1 }
    public struct PlotStyleDescriptor { }
    public struct Extents3d { }
    [Flags] public enum LayerStateMasks { None = 0, On = 1 }
    public enum DxfCode { Start = 0, BlockName = 2, Handle = 5, LayerName = 8, XCoordinate = 10, Angle = 50, NormalX = 210 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    // Holds only the pointer that stands for the object (a GCHandle), so that it can go to native code by value.
    public struct ObjectId : IEquatable<ObjectId>
    {
        readonly IntPtr ptr;
        internal ObjectId(IntPtr p) { ptr = p; }
        public static ObjectId Null => new ObjectId();
        public bool IsNull => ptr == IntPtr.Zero;
        public bool IsErased => false; // the stand-in erases no object
        internal DBObject Object => IsNull ? null : (DBObject)GCHandle.FromIntPtr(ptr).Target;
        public Handle Handle => Object?.Handle ?? new Handle();
        public Database Database => Object?.Database;
        public RXClass ObjectClass => new RXClass(Object?.DxfName);
        public bool Equals(ObjectId o) => ptr == o.ptr;
        public override bool Equals(object o) => o is ObjectId id && Equals(id);
        public override int GetHashCode() => ptr.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.ptr == b.ptr;
        public static bool operator !=(ObjectId a, ObjectId b) => a.ptr != b.ptr;
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public class DBObjectCollection : List<DBObject>, IDisposable
    {
        public void Dispose() { }
    }

    public sealed class Database
    {
        long nextEntity = 1, nextSymbol = 0x10000;
        internal Database(string filename)
        {
            Filename = filename;
            LayerTableId = Add(new LayerTable(), true).ObjectId;
            LayerStateManager = new LayerStateManager(this);
            Layer("0");
        }
        public string Filename { get; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public ObjectId LayerTableId { get; }
        public LayerStateManager LayerStateManager { get; }

        internal readonly List<ObjectId> ModelSpace = new List<ObjectId>();
        internal readonly Dictionary<string, LayerTableRecord> Layers = new Dictionary<string, LayerTableRecord>(StringComparer.OrdinalIgnoreCase);
        // Plant 3D data of this drawing: the project part (null: no Plant project), data-link rows and relationship rows.
        internal string PartName = "Piping";
        internal readonly Dictionary<int, (DBObject Obj, string Class, string Tag)> Rows = new Dictionary<int, (DBObject, string, string)>();
        internal readonly Dictionary<string, List<Dictionary<string, int>>> Relations = new Dictionary<string, List<Dictionary<string, int>>>();

        // Makes the object database-resident: entities get handles 1, 2, ... in creation order, symbol-table objects 0x10000 on.
        internal T Add<T>(T o, bool symbol = false) where T : DBObject
        {
            o.Database = this;
            o.Handle = new Handle(symbol ? nextSymbol++ : nextEntity++);
            o.ObjectId = new ObjectId(GCHandle.ToIntPtr(GCHandle.Alloc(o)));
            return o;
        }
        internal LayerTableRecord Layer(string name)
        {
            if (!Layers.TryGetValue(name, out var l)) Layers[name] = l = Add(new LayerTableRecord { Name = name }, true);
            return l;
        }
    }

    public sealed class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    public sealed class Transaction : DisposableWrapper
    {
        /// <summary>
        /// The mode is ignored and the live object itself comes back, so an object opened ForRead
        /// can be changed here, which AutoCAD refuses with eNotOpenForWrite. A null id gives an
        /// ArgumentException here, where AutoCAD throws its own exception with eNullObjectId.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Object ?? throw new ArgumentException("eNullObjectId");
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode);
        /// <summary>
        /// Commit does nothing, and disposing without it rolls nothing back, because changes are
        /// already in the live objects. AutoCAD aborts an uncommitted transaction and undoes its
        /// changes.
        /// </summary>
        public void Commit() { }
    }

    public abstract class DBObject : DisposableWrapper
    {
        public ObjectId ObjectId { get; internal set; }
        public ObjectId Id => ObjectId;
        public Handle Handle { get; internal set; }
        public Database Database { get; internal set; }
        /// <summary>
        /// Does nothing here, since open modes are not tracked.
        /// </summary>
        public void UpgradeOpen() { }
        internal virtual string DxfName => GetType().Name.ToUpperInvariant();
        internal int RowId; // Plant 3D data-link row, 0 for none
        // The DXF group codes of the object, as entget lists them.
        internal virtual void Dxf(List<TypedValue> codes)
        {
            codes.Add(new TypedValue((int)DxfCode.Start, DxfName));
            codes.Add(new TypedValue((int)DxfCode.Handle, Handle.ToString()));
        }
    }

    public class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
        public ObjectId LayerId => Database != null && Database.Layers.TryGetValue(Layer, out var l) ? l.ObjectId : ObjectId.Null;
        /// <summary>
        /// Writes a command-line line instead of highlighting on screen as AutoCAD does.
        /// </summary>
        public void Highlight() => CommandLine.Line("Highlight " + Handle.Value);
        public void Unhighlight() => CommandLine.Line("Unhighlight " + Handle.Value);
        /// <summary>
        /// Adds nothing to the set here, while AutoCAD fills it with the entity's exploded parts.
        /// </summary>
        public virtual void Explode(DBObjectCollection entitySet) { }
        public virtual bool WorldDraw(WorldDraw wd) => true;
        // Face j (1-based) of a solid or surface, null past the last one.
        public virtual Entity GetSubentity(FullSubentityPath path)
        {
            int j = path.SubentId.Index;
            return path.SubentId.Type == SubentityType.Face && j >= 1 && j <= FaceCount ? new Face(this, j) : null;
        }
        internal virtual int FaceCount => 0;
        internal virtual Point3d Anchor => Point3d.Origin;
        // Mesh of face j at the given chord deviation: points and Shell face entries.
        internal virtual void Mesh(int j, double deviation, Point3dCollection points, IntegerCollection faces) { }
        internal override void Dxf(List<TypedValue> codes)
        {
            base.Dxf(codes);
            codes.Add(new TypedValue((int)DxfCode.LayerName, Layer));
        }

        sealed class Face : Entity
        {
            readonly Entity owner; readonly int j;
            internal Face(Entity owner, int j) { this.owner = owner; this.j = j; }
            public override bool WorldDraw(WorldDraw wd)
            {
                var points = new Point3dCollection();
                var faces = new IntegerCollection();
                owner.Mesh(j, wd.Deviation(DeviationType.Tessellation, owner.Anchor), points, faces);
                wd.Geometry.Shell(points, faces, null, null, null, false);
                return true;
            }
        }
    }

    public class Polyline : Entity { }

    public enum SubentityType { Null, Face, Edge, Vertex }
    public struct SubentityId
    {
        public SubentityId(SubentityType type, int index) { Type = type; Index = index; }
        public SubentityType Type { get; }
        public int Index { get; }
    }
    public class FullSubentityPath
    {
        public FullSubentityPath(ObjectId[] ids, SubentityId subentId) { SubentId = subentId; }
        public SubentityId SubentId { get; }
    }

    public class BlockReference : Entity
    {
        public Point3d Position { get; internal set; }
        public double Rotation { get; internal set; }
        /// <summary>
        /// Always the Z axis here; in AutoCAD a block reference can have any normal.
        /// </summary>
        public Vector3d Normal => Vector3d.ZAxis;
        public Scale3d ScaleFactors { get; internal set; } = new Scale3d(1);
        public ObjectId BlockTableRecord { get; internal set; }
        internal override string DxfName => "INSERT";
        internal override void Dxf(List<TypedValue> codes)
        {
            base.Dxf(codes);
            codes.Add(new TypedValue((int)DxfCode.BlockName, ((BlockTableRecord)BlockTableRecord.Object).Name));
            codes.Add(new TypedValue((int)DxfCode.XCoordinate, Position));
            for (int i = 0; i < 3; i++) codes.Add(new TypedValue(41 + i, ScaleFactors[i]));
            codes.Add(new TypedValue((int)DxfCode.Angle, Rotation));
            codes.Add(new TypedValue((int)DxfCode.NormalX, new Point3d(Normal.X, Normal.Y, Normal.Z)));
        }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<ObjectId> Ids = new List<ObjectId>();
        internal bool Defined;
        public string Name { get; internal set; }
        public bool IsFromExternalReference { get; internal set; }
        public IEnumerator<ObjectId> GetEnumerator() => Ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal override string DxfName => "BLOCK_RECORD";
    }

    public sealed class LayerTable : DBObject, IEnumerable<ObjectId>
    {
        public IEnumerator<ObjectId> GetEnumerator()
        {
            foreach (var l in Database.Layers.Values) yield return l.ObjectId;
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class LayerTableRecord : DBObject
    {
        bool off;
        public string Name { get; internal set; }
        // Switching a layer off or on shows on the command line.
        public bool IsOff
        {
            get => off;
            set { if (off != value) CommandLine.Line("Layer " + Name + (value ? " off" : " on")); off = value; }
        }
        internal bool Off { set => off = value; }
        public bool IsFrozen { get; set; }
        public bool IsHidden { get; set; }
        internal override string DxfName => "LAYER";
    }

    // Named layer states that keep each layer's on/off flag.
    public sealed class LayerStateManager
    {
        readonly Database db;
        readonly Dictionary<string, Dictionary<LayerTableRecord, bool>> states = new Dictionary<string, Dictionary<LayerTableRecord, bool>>(StringComparer.OrdinalIgnoreCase);
        internal LayerStateManager(Database db) { this.db = db; }
        public bool HasLayerState(string name) => states.ContainsKey(name);
        /// <summary>
        /// The mask and viewport are ignored and only on/off is kept, while AutoCAD saves the layer
        /// properties that the mask selects.
        /// </summary>
        public void SaveLayerState(string name, LayerStateMasks mask, ObjectId viewportId)
        {
            var s = states[name] = new Dictionary<LayerTableRecord, bool>();
            foreach (var l in db.Layers.Values) s[l] = l.IsOff;
        }
        public void RestoreLayerState(string name, ObjectId viewportId, int restoreFlags, LayerStateMasks mask)
        {
            if ((mask & LayerStateMasks.On) != 0)
                foreach (var e in states[name]) e.Key.IsOff = e.Value;
        }
        public void DeleteLayerState(string name) => states.Remove(name);
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }

    public sealed class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>
    {
        readonly List<TypedValue> values;
        public ResultBuffer(params TypedValue[] values) { this.values = new List<TypedValue>(values); }
        /// <summary>
        /// Always IntPtr.Zero here; in AutoCAD it is the native result-buffer pointer.
        /// </summary>
        public IntPtr UnmanagedObject => IntPtr.Zero;
        // ptr is what the native acdbEntGet handed back: the ObjectId's pointer. Lists that object's DXF codes.
        public static ResultBuffer Create(IntPtr ptr, bool autoDelete)
        {
            var codes = new List<TypedValue>();
            new ObjectId(ptr).Object.Dxf(codes);
            return new ResultBuffer(codes.ToArray());
        }
        public IEnumerator<TypedValue> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
