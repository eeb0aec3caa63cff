using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A TableLayoutPanel that paints through a buffer, so it does not flicker while it is resized.
    /// </summary>
    public class DBufferedTableLayoutPanel : TableLayoutPanel
    {
        /// <summary>
        /// Creates the panel with double buffering on.
        /// </summary>
        public DBufferedTableLayoutPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
