// Stand-in for AutoCAD's Autodesk.AutoCAD.EditorInput (not the real API). The command line is standard output.
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None, OK, Error, Cancel }

    public class SelectionSet
    {
        readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count => ids.Length;
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    public class PromptSelectionResult
    {
        // No objects: status Error and no set, as AutoCAD answers.
        internal PromptSelectionResult(ObjectId[] ids)
        {
            if (ids != null && ids.Length > 0) { Status = PromptStatus.OK; Value = new SelectionSet(ids); }
            else Status = PromptStatus.Error;
        }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public sealed class Editor
    {
        readonly Database db;
        ObjectId[] implied;
        internal Editor(Database db) { this.db = db; }
        /// <summary>
        /// The UCS is stored as given and starts at the identity, whatever the drawing holds;
        /// AutoCAD returns the UCS of the current viewport.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        public void WriteMessage(string message, params object[] parameter) =>
            CommandLine.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
        public void SetImpliedSelection(ObjectId[] selectedObjects) => implied = selectedObjects;
        public PromptSelectionResult SelectImplied() => new PromptSelectionResult(implied);
        public PromptSelectionResult SelectAll() => new PromptSelectionResult(db.ModelSpace.ToArray());
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    // Standard output as AutoCAD's command line: host lines (highlights, layers, echoed commands) start on a line of their own.
    static class CommandLine
    {
        static bool atLineStart = true;
        internal static void Write(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            Console.Write(text);
            atLineStart = text.EndsWith("\n");
        }
        internal static void Line(string text)
        {
            if (!atLineStart) Console.WriteLine();
            Console.WriteLine(text);
            atLineStart = true;
        }
    }
}
