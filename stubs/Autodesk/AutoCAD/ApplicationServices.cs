// Stand-in for AutoCAD's Autodesk.AutoCAD.ApplicationServices (not the real API): documents opened from
// stand-in drawing files, and commands run at once.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static DialogResult ShowModalDialog(Form formToShow) => formToShow.ShowDialog();
        public static void ShowModelessDialog(Form formToShow) => formToShow.Show();
    }

    public sealed class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
        // Reads a stand-in drawing file and makes it the active document.
        public Document Open(string fileName) => MdiActiveDocument = new Document(DrawingReader.Read(fileName));
    }

    public sealed class DocumentLock : DisposableWrapper { }

    public sealed class Document
    {
        internal Document(Database db) { Database = db; Editor = new Editor(db); }
        public Database Database { get; }
        public Editor Editor { get; }
        public DocumentLock LockDocument() => new DocumentLock();

        // Runs a [CommandMethod] of a loaded assembly whose global name is the text (any case), else echoes the text.
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            string text = command.TrimEnd(' ', '\t', '\r', '\n');
            string name = text.TrimStart('_', '.', '\'');
            var method = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && (a == typeof(Document).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "HostStandIn")))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.GetCustomAttributes<CommandMethodAttribute>().Any(c => string.Equals(c.GlobalName, name, StringComparison.OrdinalIgnoreCase)));
            if (method == null) { CommandLine.Line("Command: " + text); return; }
            try { method.Invoke(null, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static event EventHandler QuitWillStart;
        // Stand-in only: the host raises this before it calls Terminate.
        public static void RaiseQuitWillStart() => QuitWillStart?.Invoke(null, EventArgs.Empty);
    }
}
