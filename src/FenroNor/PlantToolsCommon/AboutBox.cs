/*
 * Shows a modal info dialog that lists eight caption and value pairs in a two-column
 * TableLayoutPanel, one row per AddLine call, with OK in the value column of the row after the
 * last pair. The panel and form both auto-size, so the window grows with the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// About box of a plant tool: the product, its version and its license, one labelled line each.
    /// </summary>
    public class AboutBox : Form
    {
        #region Private Fields

        private TableLayoutPanel _tableLayoutPanel;
        private Button _okBtn;

        #endregion

        /// <summary>
        /// Creates the about box. The title is the window text; the other values are shown as they are.
        /// </summary>
        public AboutBox(string title, string product, string version, string license, string description,
                        string expirationDate, string rentalPeriod, string borrowPeriod, string supportedVersions)
        {
            InitializeComponent();
            Text = title;
            _tableLayoutPanel.SuspendLayout();
            AddLine("Product:", product);
            AddLine("Version:", version);
            AddLine("Description:", description);
            AddLine("License:", license);
            AddLine("Expiration date:", expirationDate);
            AddLine("Rental period:", rentalPeriod);
            AddLine("Borrow period:", borrowPeriod);
            AddLine("Supported versions:", supportedVersions);
            _tableLayoutPanel.Controls.Add(_okBtn, 1, _tableLayoutPanel.RowCount);
            _tableLayoutPanel.ResumeLayout(true);
        }

        private void AddLine(string caption, string value)
        {
            // RowCount++ returns the old count as this row's index and grows the table. The first
            // line goes in row 0, and after eight lines OK lands in row 8.
            var row = _tableLayoutPanel.RowCount++;
            _tableLayoutPanel.Controls.Add(new Label { AutoSize = true, Text = caption, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 3, 12, 3) }, 0, row);
            // A null value shows as empty. A MaximumSize width of 360 with height 0 wraps long
            // text onto more lines instead of widening the window.
            _tableLayoutPanel.Controls.Add(new Label { AutoSize = true, Text = value ?? string.Empty, MaximumSize = new Size(360, 0), Margin = new Padding(3) }, 1, row);
        }

        private void InitializeComponent()
        {
            _tableLayoutPanel = new TableLayoutPanel();
            _okBtn = new Button();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.Location = new Point(12, 12);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // _okBtn
            // 
            _okBtn.Anchor = AnchorStyles.Right;
            _okBtn.DialogResult = DialogResult.OK;
            _okBtn.Margin = new Padding(3, 12, 3, 3);
            _okBtn.Name = "_okBtn";
            _okBtn.Text = "OK";
            _okBtn.Click += (sender, e) => Close();
            // 
            // AboutBox
            // 
            AcceptButton = _okBtn;
            CancelButton = _okBtn;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_tableLayoutPanel);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            Padding = new Padding(0, 0, 12, 12);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
