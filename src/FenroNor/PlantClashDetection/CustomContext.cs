/*
 * Minimal draw context for off-screen drawing: it reports the active document's database and
 * answers false for boundary clipping, plot generation and PostScript output.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace FenroNor.PlantClashDetection
{
    public class CustomContext : Context
    {
        #region Overrides
        public override Database Database
        {
            get
            {
                // Read on each access, so it follows whichever document is active; null when none
                // is open.
                Document doc = Application.DocumentManager.MdiActiveDocument;
                return doc == null ? null : doc.Database;
            }
        }

        public override bool IsBoundaryClipping
        {
            get { return false; }
        }

        public override bool IsPlotGeneration
        {
            get { return false; }
        }

        public override bool IsPostScriptOut
        {
            get { return false; }
        }
        #endregion
    }
}
