using Autodesk.AutoCAD.ApplicationServices;

namespace FenroNor.BelvoVia
{
    /// <summary>
    /// Writes to the command line of the active drawing.
    /// </summary>
    public static class EditorHelper
    {
        /// <summary>
        /// Writes the message on a line of its own; does nothing when no drawing is active.
        /// </summary>
        public static void WriteMessage(string message)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null)
            {
                doc.Editor.WriteMessage("\n" + message);
            }
        }
    }
}
