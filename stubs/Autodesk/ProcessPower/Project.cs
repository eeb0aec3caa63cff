// Stand-in for Plant 3D's project, data-link and data-object API (Autodesk.ProcessPower.*; not the real API).
// The project is the active drawing's: its rows and relationships are those the stand-in drawing reader made.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.PlantInstance
{
    public static class PlantApplication
    {
        // Null when no drawing is open or the drawing says `part none`.
        public static PlantProject CurrentProject
        {
            get
            {
                Database db = AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
                return db?.PartName == null ? null : new PlantProject(db);
            }
        }
    }
}

namespace Autodesk.ProcessPower.ProjectManager
{
    public class Project
    {
        internal Project(Database db) { DataLinksManager = new DataLinksManager(db); }
        public DataLinksManager DataLinksManager { get; }
    }

    public class PlantProject : Project
    {
        /// <summary>
        /// Only a Piping part is made here, around the same drawing; a Plant 3D project also has
        /// other parts, such as PnId.
        /// </summary>
        internal PlantProject(Database db) : base(db) { ProjectParts.Add("Piping", new Project(db)); }
        public ProjectPartCollection ProjectParts { get; } = new ProjectPartCollection();
    }

    public class ProjectPartCollection : Dictionary<string, Project>
    {
        public bool Contains(string partName) => ContainsKey(partName);
    }

    public enum DwgProject { NoProject, CurrentProject }

    public static class PnPProjectUtils
    {
        // A drawing belongs to the current project, in the part its file declares.
        public static DwgProject DoesDocumentBelongToCurrentProject(Document doc, out string partName, out string projectName)
        {
            partName = doc?.Database.PartName;
            // projectName is a fixed text here, whereas Plant 3D gives the current project's name.
            projectName = partName == null ? null : "Project";
            return partName == null ? DwgProject.NoProject : DwgProject.CurrentProject;
        }
    }
}

namespace Autodesk.ProcessPower.DataLinks
{
    public class PpObjectId
    {
        internal PpObjectId(DBObject o) { Object = o; }
        internal DBObject Object { get; }
    }

    public class DataLinksManager
    {
        readonly Database db;
        internal DataLinksManager(Database db) { this.db = db; }

        public int FindAcPpRowId(ObjectId objectId)
        {
            DBObject o = objectId.Object;
            if (o == null || o.Database != db || o.RowId == 0) throw new ArgumentException("The object has no data-link row.");
            return o.RowId;
        }
        public string GetObjectClassname(ObjectId objectId) => db.Rows[FindAcPpRowId(objectId)].Class;
        // The Tag is known; other properties come back empty.
        public StringCollection GetProperties(int rowId, StringCollection propertyNames, bool bReadFromDb)
        {
            var row = db.Rows[rowId];
            var values = new StringCollection();
            foreach (string n in propertyNames) values.Add(n == "Tag" ? row.Tag : "");
            return values;
        }
        public PpObjectId[] FindAcPpObjectIds(int rowId) =>
            db.Rows.TryGetValue(rowId, out var row) && row.Obj != null ? new[] { new PpObjectId(row.Obj) } : new PpObjectId[0];
        public ObjectId MakeAcDbObjectId(PpObjectId ppObjectId, Database database) =>
            ppObjectId.Object.Database == database ? ppObjectId.Object.ObjectId : ObjectId.Null;
        public PnPDatabase GetPnPDatabase() => new PnPDatabase(db);
    }
}

namespace Autodesk.ProcessPower.DataObjects
{
    public class PnPDatabase
    {
        internal PnPDatabase(Database db) { RelationshipTypes = new PnPRelationshipTypes(db); }
        public PnPRelationshipTypes RelationshipTypes { get; }
    }

    public class PnPRelationshipTypes
    {
        readonly Database db;
        internal PnPRelationshipTypes(Database db) { this.db = db; }
        public bool Contains(string name) => db.Relations.ContainsKey(name);
        public PnPRelationshipType this[string name] => new PnPRelationshipType(db.Relations[name]);
    }

    // Relationship rows: role name -> row id.
    public class PnPRelationshipType
    {
        readonly List<Dictionary<string, int>> rows;
        internal PnPRelationshipType(List<Dictionary<string, int>> rows) { this.rows = rows; }
        // The otherRole row ids of the relationships whose role (key) is the given row (value).
        public int[] FindRelatedRows(KeyValuePair<string, int> role, string otherRole) =>
            rows.Where(r => r.TryGetValue(role.Key, out int v) && v == role.Value && r.ContainsKey(otherRole)).Select(r => r[otherRole]).ToArray();
    }

    public class PnPColumn
    {
        public PnPColumn(string name, Type dataType, int length) { Name = name; DataType = dataType; Length = length; }
        public string Name { get; }
        public Type DataType { get; }
        public int Length { get; }
    }

    public class PnPColumns : KeyedCollection<string, PnPColumn>
    {
        protected override string GetKeyForItem(PnPColumn column) => column.Name;
    }

    // Keeps the columns and column attributes it is given.
    public class PnPTable
    {
        readonly Dictionary<(string, string), string> attributes = new Dictionary<(string, string), string>();
        public PnPColumns Columns { get; } = new PnPColumns();
        public void SetColumnAttribute(string columnName, string attributeName, string value) => attributes[(columnName, attributeName)] = value;
        public string GetColumnAttribute(string columnName, string attributeName) => attributes.TryGetValue((columnName, attributeName), out var v) ? v : null;
    }
}

namespace Autodesk.ProcessPower.ACPUtils
{
    public static class Converter
    {
        public static string FormatValue(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
