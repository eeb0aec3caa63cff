/*
 * Loads two values from SettingsManager.Instance into the controls when the dialog is built, and
 * writes them back only when OK is clicked. The PCD settings get the insulation-thickness property
 * name, trimmed, and the plant-tools settings get the automatic update check. The PCD settings are
 * saved first, so if that save throws, the plant-tools save is not attempted. In either failure
 * the in-memory values have already been changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Plant project setup: edits the settings the module reads, for the PCD module the name of the part property
    /// holding the insulation thickness and the automatic update check. OK stores and saves them, Cancel leaves them.
    /// </summary>
    public class PlantProjectSetup : Form
    {
        #region Private Fields

        private Label _insulationThicknessPropertyNameLbl;
        private TextBox _insulationThicknessPropertyNameTxtBox;
        private CheckBox _automaticUpdateCheckChkBox;
        private Button _okBtn;
        private Button _cancelBtn;

        #endregion

        /// <param name="module">The module whose settings are edited; only the PCD module exists.</param>
        /// <param name="icon">The window's icon; null keeps the default.</param>
        public PlantProjectSetup(ModuleKey module, Icon icon)
        {
            // InitializeComponent must run first, because it creates the controls that the next
            // lines fill.
            InitializeComponent();
            if (icon != null)
            {
                Icon = icon;
            }
            _insulationThicknessPropertyNameTxtBox.Text = SettingsManager.Instance.PCDSettings.InsulationThicknessPropertyName;
            _automaticUpdateCheckChkBox.Checked = SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck;
        }

        #region Event Handling

        /// <summary>
        /// Stores the values in the settings and saves them; when saving fails the error is shown and the dialog
        /// stays open.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            SettingsManager.Instance.PCDSettings.InsulationThicknessPropertyName = _insulationThicknessPropertyNameTxtBox.Text.Trim();
            SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = _automaticUpdateCheckChkBox.Checked;
            try
            {
                SettingsManager.Instance.PCDSettings.Save(true);
                SettingsManager.Instance.PlantToolsSettings.Save(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting None cancels the close that the OK button's DialogResult.OK would
                // otherwise cause when this handler returns, so the user can correct the value and
                // try again.
                DialogResult = DialogResult.None;
            }
        }

        #endregion

        /// <summary>
        /// Builds the controls by hand. AcceptButton and CancelButton make Enter and Escape act as
        /// OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            _insulationThicknessPropertyNameLbl = new Label
            {
                Name = "_insulationThicknessPropertyNameLbl",
                Text = "Insulation thickness property name:",
                AutoSize = true,
                Location = new Point(12, 15)
            };
            _insulationThicknessPropertyNameTxtBox = new TextBox
            {
                Name = "_insulationThicknessPropertyNameTxtBox",
                Location = new Point(12, 35),
                Size = new Size(300, 21),
                TabIndex = 0
            };
            _automaticUpdateCheckChkBox = new CheckBox
            {
                Name = "_automaticUpdateCheckChkBox",
                Text = "Check for updates automatically",
                AutoSize = true,
                Location = new Point(12, 70),
                TabIndex = 1
            };
            _okBtn = new Button
            {
                Name = "_okBtn",
                Text = "OK",
                DialogResult = DialogResult.OK,
                Location = new Point(156, 105),
                Size = new Size(75, 23),
                TabIndex = 2
            };
            _okBtn.Click += OnOkBtn_Click;
            _cancelBtn = new Button
            {
                Name = "_cancelBtn",
                Text = "Cancel",
                DialogResult = DialogResult.Cancel,
                Location = new Point(237, 105),
                Size = new Size(75, 23),
                TabIndex = 3
            };

            SuspendLayout();
            Controls.AddRange(new Control[] { _insulationThicknessPropertyNameLbl, _insulationThicknessPropertyNameTxtBox, _automaticUpdateCheckChkBox, _okBtn, _cancelBtn });
            AcceptButton = _okBtn;
            CancelButton = _cancelBtn;
            ClientSize = new Size(324, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PlantProjectSetup";
            Text = "Plant Project Setup";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
