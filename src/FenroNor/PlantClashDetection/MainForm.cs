/*
 * Runs the clash search window: the option controls feed one ClashOptions snapshot to
 * Manager.Instance.ClashMng, and the returned list is kept in _clashes and shown through a filter
 * chosen by the radio buttons. Context-menu actions mark clashes ignored or valid on the shared
 * tag objects and tell the manager, or zoom and isolate layers in the drawing through AcadUtils
 * under a layer state id unique to this window. License menu actions call the license manager and
 * then re-run CheckState, which enables or disables the form and the manager together. Options are
 * read back from the settings when the form is shown and saved when it closes, while progress
 * events from the manager drive the progress bar on the UI thread. _state makes the Find button
 * act as start or cancel, and _mode decides whether ignore or restore restyles a row or removes
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.PlantClashDetection;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.Swp;
using log4net;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using LicenseManager = FenroNor.Swp.LicenseManager;


namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Clash detection window. It holds the last search result, its display filter and a saved
    /// layer state, and it switches its controls on or off with the license state.
    /// </summary>
    internal class MainForm  : Form
    {
        #region Private Fields

	    /// <summary>
	    /// Readonly and set once in the constructor, so every save, restore and delete of the layer
	    /// state uses the same id for the whole life of the window.
	    /// </summary>
	    private readonly string _currentLayerStateId;
	    /// <summary>
	    /// True once a layer state under _currentLayerStateId has been saved. Restoring and
	    /// deleting that state depend on it.
	    /// </summary>
	    private bool _layersChanged;
		/// <summary>
		/// Written only by UpdateMode. UpdateClashesList and the ignore and restore handlers read
		/// it to decide which rows are shown and whether a changed row is restyled or dropped.
		/// </summary>
		private ClashesDisplayMode _mode;
	    /// <summary>
	    /// Starts as None because None is the enum's zero value. OnFindClashesBtn_Click and
	    /// UpdateFindButtonState read it.
	    /// </summary>
	    private ClashDetectionState _state;
		/// <summary>
		/// Set by Initialize the first time CheckState runs with a valid license, and never cleared
		/// afterwards.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// True only while CheckState(bool) is running.
		/// </summary>
		private bool _isInCheckState;
		/// <summary>
		/// True only while EnableAllFunctionality(bool) is running.
		/// </summary>
		private bool _enableAllFunctionalityInProgress;
		/// <summary>
		/// Replaced by each search's result. The list view shows a filtered view of it.
		/// </summary>
		private List<ClashInfoTag> _clashes = new List<ClashInfoTag>();
		/// <summary>
		/// Stays null until the first row is styled as ignored. Dispose releases it.
		/// </summary>
		private Font _ignoredFont;

		#endregion

		/// <summary>
		/// Every control access comes after InitializeComponent, because the controls do not exist
		/// before that call. Each event handler is removed before it is added, so this form has at
		/// most one registration per event.
		/// </summary>
		public MainForm()
		{
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			// Creates all controls and wires their handlers. Localize, the status bar and the
			// radio-button sync below all depend on it.
			InitializeComponent();
			Localize();
			Icon = PlantToolResources.Resources.PlantToolsResources.ApplicationIconPCD;
			UpdateStatusBar();
            // A new id per form instance. It names the layer state that Zoom & Layer saves,
            // Restore Layers restores and closing deletes.
            _currentLayerStateId = Guid.NewGuid().ToString();
            // Kept hidden until a progress event reports a value below the maximum.
            _progressBar.Visible = false;
            // Search progress arrives through this event. The handler can be called off the UI
            // thread.
            Manager.Instance.ClashMng.ClashProgressEvent -= OnClashMng_ClashProgressEvent;
            Manager.Instance.ClashMng.ClashProgressEvent += OnClashMng_ClashProgressEvent;
            // License status changes re-run CheckState through OnProductStatusChanged.
            Manager.Instance.LicenseManager.ProductStatusChanged -= OnProductStatusChanged;
            Manager.Instance.LicenseManager.ProductStatusChanged += OnProductStatusChanged;
			_plantProjectSetupToolStripMenuItem.Image = PlantToolResources.Resources.PlantToolsResources.PlantProjectSetup;
			// Brings the radio buttons in line with the initial _mode. The resulting
			// CheckedChanged sets _mode from the buttons and fills the list.
			UpdateModeRadioButtons();
			// First license check. OnMainForm_Shown runs it again after the saved options are
			// loaded.
			CheckState();
		}

		/// <summary>
		/// Fetched from LogHelper on each access rather than stored in a field.
		/// </summary>
		private static ILog Log
		{
			get { return LogHelper.Log(); }
		}

		/// <summary>
		/// Copies the localized resource strings onto the menus, labels, column headers and context
		/// items. It runs at construction and again on each language change. UpdateFindButtonState
		/// also sets the Find button's text, based on _state.
		/// </summary>
		private void Localize()
		{
			_fileMenu.Text = PlantToolResources.Resources.PlantToolsResources.File;
			_plantProjectSetupToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.PlantProjectSetup_Text;
			_exitToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ExitText;
            _helpMenu.Text = PlantToolResources.Resources.PlantToolsResources.HelpText;
            _helpToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.HelpText;
            _activateToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ActivateMenuText;
            _importLicenseToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ImportLicenseMenuText;
            _exportLicenseToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ExportLicenseMenuText;
            _borrowLicenseToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.BorrowLicenseMenuText;
            _returnBorrowedLicenseToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ReturnBorrowedLicenseMenuText;
            _infoToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.InfoMenuItemText;

            _clashOptionsLbl.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_Options;
            _ignoreClashesBetweenStructObjectsChkBox.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_IgnoreStructuralClashes;
            _ignoreClashesWithinPipelineGroupChkBox.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_IgnorePipelinegroupClashes;
            _insulationChkBox.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_ConsiderInsulation;
            _deviationLbl.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_Deviation;
            _findClashesBtn.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_FindClashes;
		    _clashesResultLbl.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_Clashes;
		    _allRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_AllClashes;
            _validRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_ValidClashes;
		    _ignoredRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_IgnoredClashes;
            _countPropLbl.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_ClashesCount;

            _object1Col.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_Object1;
            _layer1Col.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_Layer1;
            _object2Col.Text= PlantToolResources.Resources.PlantToolsResources.MainForm_Object2;
		    _layer2Col.Text= PlantToolResources.Resources.PlantToolsResources.MainForm_Layer2;
		    _intersectionPointCol.Text= PlantToolResources.Resources.PlantToolsResources.MainForm_IntersectionPoint;
		    _ignoreToolStripMenuItem.Text= PlantToolResources.Resources.PlantToolsResources.ContextMenu_Ignore;
		    _restoreToolStripMenuItem.Text= PlantToolResources.Resources.PlantToolsResources.ContextMenu_Restore;
            _zoomToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.ContextMenu_Zoom;
		    _zoomLayerToolStripMenuItem.Text= PlantToolResources.Resources.PlantToolsResources.ContextMenu_ZoomLayer;
		    _restoreLayersToolStripMenuItem.Text= PlantToolResources.Resources.PlantToolsResources.ContextMenu_RestoreLayers;
        }

	    /// <summary>
	    /// None makes the button start a search. Searching relabels it Cancel and keeps it
	    /// clickable. Canceling keeps the Cancel label but disables the button so a repeat cancel
	    /// cannot be sent.
	    /// </summary>
	    private void UpdateFindButtonState()
	    {
	        switch (_state)
	        {
                case ClashDetectionState.None:
                    _findClashesBtn.Enabled = true;
                    _findClashesBtn.Text = PlantToolResources.Resources.PlantToolsResources.MainForm_FindClashes;
	                break;
                case ClashDetectionState.Searching:
                    _findClashesBtn.Enabled = true;
                    _findClashesBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
                    break;
                case ClashDetectionState.Canceling:
                    _findClashesBtn.Enabled = false;
                    _findClashesBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
                    break;
                default:
                    // Any value outside the three states is treated as a programming error.
                    throw new ArgumentOutOfRangeException();
	        }
	    }

	    /// <summary>
	    /// Returns null when nothing is selected. With several rows selected, only the first
	    /// counts.
	    /// </summary>
	    private ClashInfoTag GetFirstSelectedClash()
	    {
	        if (_clashesListView.SelectedItems.Count < 1)
	        {
	            return null;
	        }

	        // The cast relies on UpdateClashesList giving every row a ClashInfoTag as its Tag.
	        return (ClashInfoTag) _clashesListView.SelectedItems[0].Tag;
	    }

	    /// <summary>
	    /// Snapshot of the option controls for one search. The decimal deviation is converted to
	    /// double.
	    /// </summary>
	    private ClashOptions GetCurrentClashSettings()
	    {
	        return new ClashOptions
	        {
                Deviation = (double)_deviationUpDown.Value,
                ConsiderInsulation = _insulationChkBox.Checked,
                IgnoreClashesWithinPipeline = _ignoreClashesWithinPipelineGroupChkBox.Checked,
                IgnoreClashesBetweenStructuralObjects = _ignoreClashesBetweenStructObjectsChkBox.Checked
            };
	    }

	    /// <summary>
	    /// Rebuilds every row from _clashes under the current _mode. It is called at the start of a
	    /// search to clear old rows, after the search returns, and on each mode change. Example:
	    /// with 5 clashes of which 2 are ignored, All shows 5 rows with 2 in grey italic, Valid
	    /// shows 3 and Ignored shows 2.
	    /// </summary>
	    private void UpdateClashesList()
	    {
	        // Clearing first means the view never mixes rows from an earlier pass with the new
	        // ones.
	        _clashesListView.Items.Clear();
	        foreach (var clashInfo in _clashes)
	        {
	            // Valid mode hides ignored clashes and Ignored mode hides valid ones, while All
	            // shows both. The count label reflects only the rows shown, not the total in
	            // _clashes.
	            if (_mode == ClashesDisplayMode.Valid && clashInfo.ClashState == ClashState.Ignored)
	            {
	                continue;
	            }

	            if (_mode == ClashesDisplayMode.Ignored && clashInfo.ClashState == ClashState.Valid)
	            {
	                continue;
	            }

	            // The first text becomes the item itself, and the four subitems that follow fill
	            // the layer, second object, second layer and point columns in designer order.
	            var item = new ListViewItem(clashInfo.ClashInfo.Entity1.Name);
	            item.SubItems.Add(clashInfo.ClashInfo.Entity1.Layer);
	            item.SubItems.Add(clashInfo.ClashInfo.Entity2.Name);
	            item.SubItems.Add(clashInfo.ClashInfo.Entity2.Layer);
                // Each coordinate shows at most two decimals: 7.126 becomes "7.13" and 3.0 becomes
                // "3".
                item.SubItems.Add($"{clashInfo.ClashInfo.IntersectionPoint.X:0.##}, {clashInfo.ClashInfo.IntersectionPoint.Y:0.##}, {clashInfo.ClashInfo.IntersectionPoint.Z:0.##}");
	            if (clashInfo.ClashState == ClashState.Ignored)
	            {
	                SetItemStyleToIgnored(item);
	            }
	            // The tag links the row back to its ClashInfoTag. Every context-menu handler reads
	            // the clash from here.
	            item.Tag = clashInfo;
	            _clashesListView.Items.Add(item);
	        }

	        _countLbl.Text = _clashesListView.Items.Count.ToString();
	    }

	    /// <summary>
	    /// Ignored is the fallback whenever neither All nor Valid is checked.
	    /// </summary>
	    private void UpdateMode()
	    {
	        if (_allRadioBtn.Checked)
	        {
	            _mode = ClashesDisplayMode.All;
	        }
	        else if (_validRadioBtn.Checked)
	        {
	            _mode = ClashesDisplayMode.Valid;
	        }
	        else
	        {
	            _mode = ClashesDisplayMode.Ignored;
	        }
	    }

	    /// <summary>
	    /// The reverse of UpdateMode. Setting Checked raises CheckedChanged only when the value
	    /// actually changes.
	    /// </summary>
	    private void UpdateModeRadioButtons()
	    {
	        switch (_mode)
	        {
                case ClashesDisplayMode.All:
                    _allRadioBtn.Checked = true;
	                break;
                case ClashesDisplayMode.Valid:
                    _validRadioBtn.Checked = true;
                    break;
                default:
                    _ignoredRadioBtn.Checked = true;
                    break;
	        }
	    }

	    /// <summary>
	    /// Marks a row as ignored. It is used in All mode, where ignored rows stay visible next to
	    /// valid ones.
	    /// </summary>
	    private void SetItemStyleToIgnored(ListViewItem item)
	    {
	        item.ForeColor = Color.Gray;
	        // One italic font, built from the row's font once, serves every ignored row.
	        // SetItemStyleToValid resets the row to the list's own font and color.
	        item.Font = _ignoredFont ?? (_ignoredFont = new Font(item.Font, FontStyle.Italic));
	    }

	    /// <summary>
	    /// Undoes SetItemStyleToIgnored by taking the list view's own color and font, so a restored
	    /// row looks like rows that were never ignored.
	    /// </summary>
	    private void SetItemStyleToValid(ListViewItem item)
	    {
	        item.ForeColor = _clashesListView.ForeColor;
	        item.Font = _clashesListView.Font;
	    }

		/// <summary>
		/// One-time setup, called from CheckState(bool). Its own CheckState call still queries the
		/// license through IsValidLicense(true), but then returns at the re-entry guard.
		/// </summary>
		private void Initialize()
		{
			_initialized = true;
			CheckState();
		}

		/// <summary>
		/// This overload passes true to IsValidLicense. OnProductStatusChanged passes false.
		/// </summary>
		public void CheckState()
		{
			CheckState(Manager.Instance.IsValidLicense(true));
		}

		public void CheckState(bool enable)
		{
			// Re-entry guard. Initialize calls CheckState again, and that nested call returns here
			// at once, so each outer call runs Initialize and EnableAllFunctionality at most once.
			if (_isInCheckState) return;
			_isInCheckState = true;

			// Initialization happens only the first time the license is reported valid. Later
			// calls only switch the enabled state.
			if (enable && !_initialized)
			{
				Initialize();
			}

			EnableAllFunctionality(enable);

			_isInCheckState = false;
		}

		/// <summary>
		/// Switches the project-setup menu item, the whole layout panel and the Find button, then
		/// forwards the same flag to Manager.Instance.EnableAllFunctionality.
		/// </summary>
		public void EnableAllFunctionality(bool enable)
		{
			// Same kind of guard. A call that arrives while the manager's EnableAllFunctionality
			// is still running is dropped instead of recursing.
			if (_enableAllFunctionalityInProgress) return;
			_enableAllFunctionalityInProgress = true;

			// Menu
			_plantProjectSetupToolStripMenuItem.Enabled = enable;

			// PCD
			_mainTableLayoutPanel.Enabled = enable;
			// The button sits inside the panel, so the panel flag already greys it out. Its own
			// flag is set too, so the button comes back enabled when the panel is re-enabled.
			_findClashesBtn.Enabled = enable;

			// P3D
			Manager.Instance.EnableAllFunctionality(enable);

			_enableAllFunctionalityInProgress = false;
		}

		private void EnableAllFunctionality()
		{
			EnableAllFunctionality(true);
		}

		/// <summary>
		/// Shorthand for EnableAllFunctionality(false).
		/// </summary>
		public void DisableAllFunctionality()
		{
			EnableAllFunctionality(false);
		}

		private void UpdateMenus()
		{
			// Without a license manager every license action is disabled. Otherwise each item
			// follows what the manager currently allows.
			if (Manager.Instance.LicenseManager == null)
			{
				_activateToolStripMenuItem.Enabled = false;
				_importLicenseToolStripMenuItem.Enabled = false;
				_exportLicenseToolStripMenuItem.Enabled = false;
				_borrowLicenseToolStripMenuItem.Enabled = false;
				_returnBorrowedLicenseToolStripMenuItem.Enabled = false;
			}
			else
			{
				_activateToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;
				_importLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
				_exportLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;
				_borrowLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
				_returnBorrowedLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
			}			
		}

		private void UpdateStatusBar()
		{
            ModuleVersionInfo moduleStatus = null;

            // The module version lookup and its change events are used only when automatic update
            // checks are on. Otherwise the status shows the running assembly version.
            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                moduleStatus = ModuleVersion.GetModuleVersionInfo("PCD");
                // UpdateStatusBar runs many times, including from these handlers. Each
                // subscription is removed before it is added again, which keeps exactly one
                // registration.
                ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
                ModuleVersion.ModuleVersionInfoDictChanged += OnModuleVersionInfo_StatusChanged;
            }

			// moduleStatus stays null either when update checks are off or when the lookup
			// returned nothing. Both cases fall back to the assembly version text.
			if (moduleStatus != null)
			{
                _toolStripStatusLbl.Text = moduleStatus.StatusInfo;
                // Repaints the strip at once instead of waiting for the next paint cycle.
                _toolStatusStrip.Refresh();
                // Same remove-then-add pattern, applied to the status event of the returned module
                // info object.
                moduleStatus.StatusChanged -= OnModuleVersionInfo_StatusChanged;
                moduleStatus.StatusChanged += OnModuleVersionInfo_StatusChanged;
			}
			else
			{
			// The resource text is formatted with Manager.Instance.AssemblyVersion.
			_toolStripStatusLbl.Text =  string.Format(PlantToolResources.Resources.PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
		    }
		}

        /// <summary>
        /// Both version events lead here. The whole status text is rebuilt, and the subscriptions
        /// are renewed along the way.
        /// </summary>
        private void OnModuleVersionInfo_StatusChanged(object sender, EventArgs e)
        {
            UpdateStatusBar();
        }

        /// <summary>
        /// Used by the Zoom menu item and by a double-click on a row. It acts only on the first
        /// selected clash and does nothing when no row is selected.
        /// </summary>
        private void ZoomSelectedClash()
        {
            var clash = GetFirstSelectedClash();
            if (clash != null)
            {
                AcadUtils.Highlight(clash.ClashInfo.Entity1.Id, clash.ClashInfo.Entity2.Id, true);
                AcadUtils.Zoom(clash.ClashInfo.ZoomCenter, clash.ClashInfo.ZoomDistance);
            }
        }



        /// <summary>
        /// Any exception from the manager's help call is shown in an error box and logged, so none
        /// reaches the event handler that called it.
        /// </summary>
        private static void ShowHelp()
		{
			try
			{
				Manager.Instance.ShowHelp();
			}
			catch (Exception ex)
			{
				// Each error site passes its own message box id.
				const int messageBoxId = 69;
				var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
				var msg = ex.Message;
				GenericDialog.ShowError(messageBoxId, title, msg);

				Log.Error(ex.Message, ex);
			}
		}
		#region Event Handling

        private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Removes the saved layer state only if one was created. Failures are ignored so
                // they cannot block closing.
                if (_layersChanged)
                {
                    AcadUtils.DeleteLayerState(_currentLayerStateId);
                }
            }
            catch (Exception)
            {
                //__NOOP__
            }

            // Stores the option values that OnMainForm_Shown reads back next time. A failing save
            // is logged and the form still closes.
            SettingsManager.Instance.PCDSettings.ConsiderInsulation = _insulationChkBox.Checked;
            SettingsManager.Instance.PCDSettings.IgnoreClashesWithinPipelineGroup = _ignoreClashesWithinPipelineGroupChkBox.Checked;
            // The decimal is stored unchanged. OnMainForm_Shown checks its range when reading it
            // back.
            SettingsManager.Instance.PCDSettings.Deviation = _deviationUpDown.Value;
            try
            {
                SettingsManager.Instance.PCDSettings.Save(false);
            }
            catch (Exception ex)
            {
                Log.Error("[OnMainForm_FormClosing] - caught away exception", ex);
            }
        }
        /// <summary>
        /// Runs once the window is first displayed, after the constructor. It restores the saved
        /// options, then repeats the license check and the status bar update.
        /// </summary>
        private void OnMainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                _insulationChkBox.Checked = SettingsManager.Instance.PCDSettings.ConsiderInsulation;
                _ignoreClashesWithinPipelineGroupChkBox.Checked = SettingsManager.Instance.PCDSettings.IgnoreClashesWithinPipelineGroup;
                // NumericUpDown.Value throws outside Minimum..Maximum (0.1 to 10 here). A stored
                // deviation outside that range is therefore skipped, and the designer default of
                // 1.1 stays.
                if (SettingsManager.Instance.PCDSettings.Deviation >= _deviationUpDown.Minimum &&
                    SettingsManager.Instance.PCDSettings.Deviation <= _deviationUpDown.Maximum)
                    _deviationUpDown.Value = SettingsManager.Instance.PCDSettings.Deviation;
                // Second license check, made after the saved options are in place.
                CheckState();
                UpdateStatusBar();
            }
            catch (Exception ex)
            {
				// A failure while restoring settings leaves all functionality disabled in the
				// manager.
				Manager.Instance.EnableAllFunctionality(false);
                const int messageBoxId = 70;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var msg = ex.Message;
                GenericDialog.ShowError(messageBoxId, title, msg, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// WinForms raises this event when F1 is pressed in the form. It shows the same help as the
        /// Help menu item.
        /// </summary>
        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Passes the same module key that UpdateStatusBar uses for its version lookup.
        /// </summary>
        private void OnToolStripStatusLbl_DoubleClick(object sender, EventArgs e)
        {
            const string moduleInfo = "PCD";
            ModuleVersion.CheckInstalledModules(true, moduleInfo);
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		private void OnManager_UpdateMngStateChanged(object sender, EventArgs e)
		{
			UpdateStatusBar();
		}

		#region MainMenu EventHandler

        /// <summary>
        /// Runs the project setup command, then rebuilds the status bar text.
        /// </summary>
        private void OnPlantProjectSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PELBERAPlantClashDetectionCommands.PCDPlantProjectSetup();
            UpdateStatusBar();
        }

        /// <summary>
        /// Close raises FormClosing, which deletes the saved layer state and stores the options.
        /// </summary>
        private void OnExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }
        /// <summary>
        /// Activate, Borrow and Return share one order: clear the do-not-show flag, stop when there
        /// is no license manager, run the action only if the manager allows it, then re-run
        /// CheckState whether or not the action ran.
        /// </summary>
        private void OnActivateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs before the null check, so the flag is cleared even when no license manager
            // exists.
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            if (Manager.Instance.LicenseManager.IsActivationAllowed)
            {
                Manager.Instance.LicenseManager.Activate();
            }

            // Re-evaluates the license so the form is enabled or disabled to match the outcome.
            CheckState();
        }

        /// <summary>
        /// CheckState sits inside the try, so it is skipped when ImportLicense throws. Cancelling
        /// the file dialog does nothing further.
        /// </summary>
        private void OnImportLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            var openFileDlg = new OpenFileDialog
            {
                Filter = LicenseManager.FileDialogLicenseFilter
            };
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The finally block resets the wait cursor whether the import succeeds or
                    // fails.
                    Cursor.Current = Cursors.WaitCursor;
                    Manager.Instance.LicenseManager.ImportLicense(openFileDlg.FileName);
                    CheckState();
                }
                catch (Exception e1)
                {
                    const int messageBoxId = 71;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var msg = e1.Message;
                    GenericDialog.ShowError(messageBoxId, title, msg, e1);
                    Log.Error(e1.Message, e1);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Only SwpException is caught here. CheckState runs after a successful or caught export,
        /// but not when the dialog is cancelled.
        /// </summary>
        private void OnExportLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            var saveFileDlg = new SaveFileDialog
            {
                Filter = LicenseManager.FileDialogLicenseFilter
            };
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Manager.Instance.LicenseManager.ExportLicense(saveFileDlg.FileName);
                }
                catch (SwpException e1)
                {
                    const int messageBoxId = 72;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var msg = e1.Message;
                    GenericDialog.ShowError(messageBoxId, title, msg, e1);
                    Log.Error(e1.Message, e1);
                }

                CheckState();
            }
        }

        /// <summary>
        /// Every exception is caught here, and CheckState runs after both success and failure.
        /// </summary>
        private void OnBorrowLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            try
            {
                if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.BorrowLicense();
                }
            }
            catch (Exception e1)
            {
                const int messageBoxId = 73;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var msg = e1.Message;
                GenericDialog.ShowError(messageBoxId, title, msg, e1);
                Log.Error(e1.Message, e1);
            }

            CheckState();
        }

        /// <summary>
        /// Works like the borrow handler, but returns a borrowed license instead.
        /// </summary>
        private void OnReturnBorrowedLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();

            if (Manager.Instance.LicenseManager == null)
            {
                return;
            }

            try
            {
                if (Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.ReturnBorrowedLicense();
                }
            }
            catch (Exception e1)
            {
                const int messageBoxId = 74;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var msg = e1.Message;
                GenericDialog.ShowError(messageBoxId, title, msg, e1);
                Log.Error(e1.Message, e1);
            }

            CheckState();
        }

        /// <summary>
        /// The version shown comes from the executing assembly, while the status bar fallback uses
        /// Manager.Instance.AssemblyVersion. Without a license manager, all five license fields
        /// stay empty strings.
        /// </summary>
        private void OnInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var title = PlantToolResources.Resources.PlantToolsResources.ApplicationPCD_About;
            var product = PlantToolResources.Resources.PlantToolsResources.ApplicationPCD_Name;
            var description = PlantToolResources.Resources.PlantToolsResources.ApplicationPCD_Description;
            var version = assembly.GetName().Version.ToString();
            var license = string.Empty;
            var expirationDate = string.Empty;
            var rentalPeriod = string.Empty;
            var borrowPeriod = string.Empty;
            var supportedVersions = string.Empty;
            if (Manager.Instance.LicenseManager != null)
            {
                license = Manager.Instance.LicenseManager.LicenseInfo;
                expirationDate = Manager.Instance.LicenseManager.ExpirationDateInfo;
                rentalPeriod = Manager.Instance.LicenseManager.RentalPeriod;
                borrowPeriod = Manager.Instance.LicenseManager.BorrowPeriod;
                supportedVersions = Manager.Instance.LicenseManager.SupportedVersionsInfo;
            }

            using (var aboutBox = new AboutBox(title, product, version, license, description,
                                               expirationDate, rentalPeriod, borrowPeriod, supportedVersions))
            {
                // The about box is shown modal through AutoCAD's dialog call. The using block
                // disposes it when the dialog closes.
                Application.ShowModalDialog(aboutBox);
            }
        }

        #endregion

        private void OnHelpMenu_DropDownOpening(object sender, EventArgs e)
        {
            // Runs on every opening so the license items reflect the current state.
            UpdateMenus();
        }

        /// <summary>
        /// Serves as both start and cancel, depending on _state. The handler waits for
        /// GetCurrentDrawingClashes to return the whole list. Example: at deviation 0.5, answering
        /// No returns from inside the try, and the finally block still re-enables the controls and
        /// resets the button.
        /// </summary>
        private void OnFindClashesBtn_Click(object sender, EventArgs e)
	    {
	        try
	        {
	            switch (_state)
	            {
                    case ClashDetectionState.None:
	                    // Deviations below 1 (0.1 to 0.9) ask for confirmation. Any answer but Yes
	                    // aborts before any state changes.
	                    if (_deviationUpDown.Value < 1)
	                    {
	                        const int messageBoxId = 75;
	                        var title = PlantToolResources.Resources.PlantToolsResources.Msg_SmallDeviationWarning_MainInstruction;
	                        var msg = PlantToolResources.Resources.PlantToolsResources.Msg_SmallDeviationWarning;
	                        if (GenericDialog.ShowYNQuestion(messageBoxId, title, msg) != DialogResult.Yes)
	                        {
	                            return;
	                        }
	                    }

	                    // Options and menus stay disabled for the whole search, so the settings
	                    // already handed to the manager cannot change underneath it. The finally
	                    // block re-enables them on every path.
	                    _fileMenu.Enabled = false;
	                    _helpMenu.Enabled = false;
	                    _insulationChkBox.Enabled = false;
                        _ignoreClashesWithinPipelineGroupChkBox.Enabled = false;
	                    _ignoreClashesBetweenStructObjectsChkBox.Enabled = false;
	                    _deviationUpDown.Enabled = false;

	                    // Removes old rows before searching so stale results are not shown while
	                    // the search runs.
	                    _clashes.Clear();
	                    UpdateClashesList();
	                    // State and button change before the long call, so the button reads Cancel
	                    // while the search runs.
	                    _state = ClashDetectionState.Searching;
	                    UpdateFindButtonState();
	                    var settings = GetCurrentClashSettings();
	                    // _clashes is replaced by the returned list rather than filled, so the
	                    // list cleared above is dropped.
	                    _clashes = Manager.Instance.ClashMng.GetCurrentDrawingClashes(settings);
	                    UpdateClashesList();
                        // A search with no result gets an explicit message, because an empty list
                        // alone shows no feedback.
                        if (_clashes.Count == 0)
                        {
                            const int messageBoxId = 76;
                            var mainInstruction = PlantToolResources.Resources.PlantToolsResources.Msg_NoClashDetected_MainInstruction;
                            var content0 = PlantToolResources.Resources.PlantToolsResources.Msg_NoClashDetected_Content0;
                            // Joining one element returns content0 unchanged. The separator
                            // matters only when there are several parts.
                            var msg = string.Join("|", new []{content0});                        
                            GenericDialog.ShowInfo(messageBoxId, mainInstruction, msg);
                        }

	                    // Back to None on success. Each catch also sets None, and finally
	                    // refreshes the button from it.
	                    _state = ClashDetectionState.None;
	                    break;
                    // Reached only when a second click arrives before the first click's search
                    // call has returned. The state becomes Canceling before the manager is asked
                    // to stop, so the button is disabled and a further click falls through to the
                    // default case.
                    case ClashDetectionState.Searching:
                        _state = ClashDetectionState.Canceling;
                        Manager.Instance.ClashMng.CancelFindClashOperation();
                        UpdateFindButtonState();
	                    break;
                    default:
	                    break;
	            }
	        }
            catch (CanceledException)
            {
                _state = ClashDetectionState.None;
            }
	        catch (PcdException ex)
	        {
	            _state = ClashDetectionState.None;
                const int messageBoxId = 77;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var msg = ex.Message;
                GenericDialog.ShowError(messageBoxId, title, msg, ex);
                Log.Error(ex.Message, ex);
	        }
	        catch (Exception e1)
	        {
	            Log.Error("[OnFindClashesBtn_Click] - caught away error", e1);
	            _state = ClashDetectionState.None;
                // Unexpected errors are wrapped in a PcdException. The dialog then shows the
                // localized failure text with the original message inserted.
                var ex = new PcdException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToDetectClashes, e1.Message ), e1);
                const int messageBoxId = 78;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var msg = ex.Message;
                GenericDialog.ShowError(messageBoxId, title, msg, ex);
	        }
	        finally
	        {
	            _fileMenu.Enabled = true;
	            _helpMenu.Enabled = true;
	            _insulationChkBox.Enabled = true;
                _ignoreClashesWithinPipelineGroupChkBox.Enabled = true;
	            _ignoreClashesBetweenStructObjectsChkBox.Enabled = true;
	            _deviationUpDown.Enabled = true;

	            // Runs on every path, including the early return and the cancel case, so the
	            // button ends up matching _state.
	            UpdateFindButtonState();
	        }
	    }

	    /// <summary>
	    /// Same action as double-clicking a row.
	    /// </summary>
	    private void OnZoomToolStripMenuItem_Click(object sender, EventArgs e)
	    {
            ZoomSelectedClash();
	    }

        /// <summary>
        /// Hides all layers except the two from the selected clash, then highlights and zooms as
        /// ZoomSelectedClash does. Errors are only logged, so the window stays usable.
        /// </summary>
        private void OnZoomLayerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                var clash = GetFirstSelectedClash();
                if (clash == null)
                {
                    return;
                }
                
                // The layer state is saved only before the first isolation. Restore Layers and
                // closing therefore return to the layers as they were before any Zoom & Layer, not
                // to an earlier isolated set.
                if (!_layersChanged)
                {
                    _layersChanged = true;
                    AcadUtils.SaveLayerState(_currentLayerStateId);
                }

                var layers = new System.Collections.Specialized.StringCollection
                    {
                        clash.ClashInfo.Entity1.Layer,
                        clash.ClashInfo.Entity2.Layer
                    };

                // Both layers are added even when they are equal, since StringCollection accepts
                // duplicates.
                AcadUtils.ShowOnlyLayers(layers);

                AcadUtils.Highlight(clash.ClashInfo.Entity1.Id, clash.ClashInfo.Entity2.Id, true);
                AcadUtils.Zoom(clash.ClashInfo.ZoomCenter, clash.ClashInfo.ZoomDistance);
            }
            catch(System.Exception ex)
            {
                Log.Error("[OnZoomLayerToolStripMenuItem_Click] - caught away error", ex);
            }
        }

        /// <summary>
        /// _layersChanged stays true after restoring, so later Restore Layers clicks and the delete
        /// on close keep using the same id. Errors are swallowed.
        /// </summary>
        private void OnRestoreLayersToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_layersChanged)
                {
                    AcadUtils.RestoreLayerState(_currentLayerStateId);
                }
            }
            catch (System.Exception)
            {
                //__NOOP__                
            }
         }

        private void OnClashContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var clash = GetFirstSelectedClash();
            // Visibility follows the first selected row only. The handlers then act on every
            // selected row but skip those already in the target state.
            _ignoreToolStripMenuItem.Visible = clash != null && clash.ClashState == ClashState.Valid;
            _restoreToolStripMenuItem.Visible = clash != null && clash.ClashState == ClashState.Ignored;
            
            // Both zoom items need a selected row. Without one, Ignore and Restore are hidden as
            // well.
            _zoomToolStripMenuItem.Enabled = clash != null;
            _zoomLayerToolStripMenuItem.Enabled = clash != null;
        
            // Restore Layers is usable only after Zoom & Layer has saved a layer state.
            _restoreLayersToolStripMenuItem.Enabled = _layersChanged;
            
        }

        /// <summary>
        /// Acts on every selected row. Example: in Valid mode with two valid rows selected, both
        /// tags become Ignored, both rows leave the view, the manager is told about each pair, and
        /// the count drops by 2.
        /// </summary>
        private void OnIgnoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_clashesListView.SelectedItems.Count < 1)
            {
                return;
            }

            foreach (ListViewItem item in _clashesListView.SelectedItems)
            {
                var clashInfo = (ClashInfoTag)item.Tag;
                if (clashInfo.ClashState == ClashState.Valid)
                {
                    // The state is changed on the shared tag object, so the next UpdateClashesList
                    // already reflects it. In Valid mode the row no longer matches the filter and
                    // is removed. No Ignored-mode case is needed because that mode lists no valid
                    // clashes.
                    clashInfo.ClashState = ClashState.Ignored;
                    switch (_mode)
                    {
                        case ClashesDisplayMode.All:
                            SetItemStyleToIgnored(item);
                            break;
                        case ClashesDisplayMode.Valid:
                            _clashesListView.Items.Remove(item);
                            break;
                    }

                    // The manager is told after the local change, with the two entity ids of the
                    // pair.
                    Manager.Instance.ClashMng.IgnoreClashBetween(clashInfo.ClashInfo.Entity1.Id, clashInfo.ClashInfo.Entity2.Id);
                }
            }
            // The count is refreshed once after the loop, from the rows left in the view.
            _countLbl.Text = _clashesListView.Items.Count.ToString();
        }

        private void OnRestoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_clashesListView.SelectedItems.Count < 1)
            {
                return;
            }

            foreach (ListViewItem item in _clashesListView.SelectedItems)
            {
                var clashInfo = (ClashInfoTag)item.Tag;
                if (clashInfo.ClashState == ClashState.Ignored)
                {
                    // Mirror of ignoring. In Ignored mode the restored row leaves the view, and
                    // Valid mode never lists ignored clashes.
                    clashInfo.ClashState = ClashState.Valid;
                    switch (_mode)
                    {
                        case ClashesDisplayMode.All:
                            SetItemStyleToValid(item);
                            break;
                        case ClashesDisplayMode.Ignored:
                            _clashesListView.Items.Remove(item);
                            break;
                    }

                    // Tells the manager to stop ignoring this entity pair.
                    Manager.Instance.ClashMng.RestoreClashBetween(clashInfo.ClashInfo.Entity1.Id, clashInfo.ClashInfo.Entity2.Id);
                }
            }
            _countLbl.Text = _clashesListView.Items.Count.ToString();
        }

        /// <summary>
        /// CheckedChanged fires for both the button losing the check and the one gaining it.
        /// UpdateMode reads whichever button is checked now, so both calls give the same mode and
        /// the list is rebuilt twice.
        /// </summary>
        private void OnShowAllRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
            UpdateClashesList();
        }

        /// <summary>
        /// Same handling as the All button.
        /// </summary>
        private void OnValidRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
            UpdateClashesList();
        }

        /// <summary>
        /// Same handling as the All button.
        /// </summary>
        private void OnIgnoredRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
            UpdateClashesList();
        }

        private void OnClashMng_ClashProgressEvent(object sender, ProgressEventArgs e)
        {
            // Progress can be raised on another thread. BeginInvoke re-runs this handler on the UI
            // thread without blocking the caller, and the return keeps the off-thread call from
            // touching controls.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    OnClashMng_ClashProgressEvent(sender, e);
                });
                return;
            }

            // Maps a percentage onto the bar's 0..1000 range, rounding up: a progress of 42.35
            // gives ceil(423.5) = 424. Any value at or above the maximum hides the bar, so
            // reaching 100 percent both fills the bar and removes it.
            int value = (int)Math.Ceiling(e.Progress * _progressBar.Maximum / 100.0);
            // Because of the rounding up, 99.95 percent already gives ceil(999.5) = 1000 and hides
            // the bar.
            if (value >= _progressBar.Maximum)
            {
                // The value is set to the maximum before hiding. The next value below the maximum
                // replaces it.
                _progressBar.Value = _progressBar.Maximum;
                _progressBar.Visible = false;
            }
            else
            {
                _progressBar.Value = value;
                if (!_progressBar.Visible)
                {
                    _progressBar.Visible = true;
                }
            }
            // Forces an immediate repaint, so the bar advances while the search keeps the handler
            // busy.
            _progressBar.Refresh();          
        }

        /// <summary>
        /// Zooms to the first selected row, the same as the Zoom menu item.
        /// </summary>
        private void OnClashesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ZoomSelectedClash();
        }

		/// <summary>
		/// Passes false to IsValidLicense, while CheckState() passes true.
		/// </summary>
		private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
		{
			// Re-checks the license whenever the license manager reports a status change.
			CheckState(Manager.Instance.IsValidLicense(false));
		}

		#endregion

        protected override void Dispose(bool disposing)
        {
            // The manager and the static events outlive the window, so its handlers are removed.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                Manager.Instance.ClashMng.ClashProgressEvent -= OnClashMng_ClashProgressEvent;
                Manager.Instance.LicenseManager.ProductStatusChanged -= OnProductStatusChanged;
                ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
            }
            // Releases the designer container, which holds the context menu strip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Done last so that the base Form releases its controls after this class's own
            // cleanup.
            base.Dispose(disposing);
            // Released after the list that shows it.
            if (disposing)
            {
                _ignoredFont?.Dispose();
            }
        }

        /// <summary>
        /// Designer layout. It builds the controls, places them in the main 11-column, 13-row
        /// table, and wires every handler in this class. The deviation box takes 0.1 to 10 in steps
        /// of 0.1 with one decimal place and starts at 1.1. In each decimal int array, the fourth
        /// element 65536 sets a scale of one decimal place. The progress bar runs from 0 to 1000.
        /// Exit carries the Alt+F4 shortcut without displaying it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolStatusStrip = new System.Windows.Forms.StatusStrip();
            this._toolStripStatusLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this._clashContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._ignoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._restoreLayersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._clashesListView = new System.Windows.Forms.ListView();
            this._object1Col = new System.Windows.Forms.ColumnHeader();
            this._layer1Col = new System.Windows.Forms.ColumnHeader();
            this._object2Col = new System.Windows.Forms.ColumnHeader();
            this._layer2Col = new System.Windows.Forms.ColumnHeader();
            this._intersectionPointCol = new System.Windows.Forms.ColumnHeader();
            this._clashesResultLbl = new System.Windows.Forms.Label();
            this._findClashesBtn = new System.Windows.Forms.Button();
            this._clashOptionsLbl = new System.Windows.Forms.Label();
            this._insulationChkBox = new System.Windows.Forms.CheckBox();
            this._displayModeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._allRadioBtn = new System.Windows.Forms.RadioButton();
            this._validRadioBtn = new System.Windows.Forms.RadioButton();
            this._ignoredRadioBtn = new System.Windows.Forms.RadioButton();
            this._countPropLbl = new System.Windows.Forms.Label();
            this._countLbl = new System.Windows.Forms.Label();
            this._ignoreClashesWithinPipelineGroupChkBox = new System.Windows.Forms.CheckBox();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._deviationLbl = new System.Windows.Forms.Label();
            this._deviationUpDown = new System.Windows.Forms.NumericUpDown();
            this._ignoreClashesBetweenStructObjectsChkBox = new System.Windows.Forms.CheckBox();
            this._menu = new System.Windows.Forms.MenuStrip();
            this._fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._plantProjectSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._fileMenuToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._helpMenuToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._importLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._exportLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._borrowLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._returnBorrowedLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._helpMenuToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStatusStrip.SuspendLayout();
            this._clashContextMenuStrip.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._displayModeTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._deviationUpDown)).BeginInit();
            this._menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStatusStrip
            // 
            this._toolStatusStrip.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._toolStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripStatusLbl});
            this._toolStatusStrip.Location = new System.Drawing.Point(0, 622);
            this._toolStatusStrip.Name = "_toolStatusStrip";
            this._toolStatusStrip.Size = new System.Drawing.Size(653, 22);
            this._toolStatusStrip.SizingGrip = false;
            this._toolStatusStrip.TabIndex = 24;
            this._toolStatusStrip.Text = "Status";
            // 
            // _toolStripStatusLbl
            // 
            this._toolStripStatusLbl.DoubleClickEnabled = true;
            this._toolStripStatusLbl.Name = "_toolStripStatusLbl";
            this._toolStripStatusLbl.Size = new System.Drawing.Size(0, 17);
            this._toolStripStatusLbl.DoubleClick += new System.EventHandler(this.OnToolStripStatusLbl_DoubleClick);
            // 
            // _clashContextMenuStrip
            // 
            this._clashContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ignoreToolStripMenuItem,
            this._restoreToolStripMenuItem,
            this._toolStripSeparator1,
            this._zoomToolStripMenuItem,
            this._zoomLayerToolStripMenuItem,
            this._restoreLayersToolStripMenuItem});
            this._clashContextMenuStrip.Name = "_clashContextMenuStrip";
            this._clashContextMenuStrip.Size = new System.Drawing.Size(151, 120);
            this._clashContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnClashContextMenuStrip_Opening);
            // 
            // _ignoreToolStripMenuItem
            // 
            this._ignoreToolStripMenuItem.Name = "_ignoreToolStripMenuItem";
            this._ignoreToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this._ignoreToolStripMenuItem.Text = "Ignore";
            this._ignoreToolStripMenuItem.Click += new System.EventHandler(this.OnIgnoreToolStripMenuItem_Click);
            // 
            // _restoreToolStripMenuItem
            // 
            this._restoreToolStripMenuItem.Name = "_restoreToolStripMenuItem";
            this._restoreToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this._restoreToolStripMenuItem.Text = "Restore";
            this._restoreToolStripMenuItem.Click += new System.EventHandler(this.OnRestoreToolStripMenuItem_Click);
            // 
            // _toolStripSeparator1
            // 
            this._toolStripSeparator1.Name = "_toolStripSeparator1";
            this._toolStripSeparator1.Size = new System.Drawing.Size(147, 6);
            // 
            // _zoomToolStripMenuItem
            // 
            this._zoomToolStripMenuItem.Name = "_zoomToolStripMenuItem";
            this._zoomToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this._zoomToolStripMenuItem.Text = "Zoom";
            this._zoomToolStripMenuItem.Click += new System.EventHandler(this.OnZoomToolStripMenuItem_Click);
            // 
            // _zoomLayerToolStripMenuItem
            // 
            this._zoomLayerToolStripMenuItem.Name = "_zoomLayerToolStripMenuItem";
            this._zoomLayerToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this._zoomLayerToolStripMenuItem.Text = "Zoom && Layer";
            this._zoomLayerToolStripMenuItem.Click += new System.EventHandler(this.OnZoomLayerToolStripMenuItem_Click);
            // 
            // _restoreLayersToolStripMenuItem
            // 
            this._restoreLayersToolStripMenuItem.Name = "_restoreLayersToolStripMenuItem";
            this._restoreLayersToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this._restoreLayersToolStripMenuItem.Text = "Restore Layers";
            this._restoreLayersToolStripMenuItem.Click += new System.EventHandler(this.OnRestoreLayersToolStripMenuItem_Click);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._mainTableLayoutPanel.ColumnCount = 11;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._clashesListView, 2, 11);
            this._mainTableLayoutPanel.Controls.Add(this._clashesResultLbl, 1, 9);
            this._mainTableLayoutPanel.Controls.Add(this._findClashesBtn, 1, 6);
            this._mainTableLayoutPanel.Controls.Add(this._clashOptionsLbl, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._insulationChkBox, 2, 4);
            this._mainTableLayoutPanel.Controls.Add(this._displayModeTableLayoutPanel, 2, 10);
            this._mainTableLayoutPanel.Controls.Add(this._ignoreClashesWithinPipelineGroupChkBox, 2, 3);
            this._mainTableLayoutPanel.Controls.Add(this._progressBar, 1, 7);
            this._mainTableLayoutPanel.Controls.Add(this._deviationLbl, 5, 2);
            this._mainTableLayoutPanel.Controls.Add(this._deviationUpDown, 4, 2);
            this._mainTableLayoutPanel.Controls.Add(this._ignoreClashesBetweenStructObjectsChkBox, 2, 2);
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._mainTableLayoutPanel.RowCount = 13;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(653, 610);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _clashesListView
            // 
            this._clashesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._object1Col,
            this._layer1Col,
            this._object2Col,
            this._layer2Col,
            this._intersectionPointCol});
            this._mainTableLayoutPanel.SetColumnSpan(this._clashesListView, 7);
            this._clashesListView.ContextMenuStrip = this._clashContextMenuStrip;
            this._clashesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clashesListView.FullRowSelect = true;
            this._clashesListView.HideSelection = false;
            this._clashesListView.Location = new System.Drawing.Point(38, 210);
            this._clashesListView.Name = "_clashesListView";
            this._clashesListView.Size = new System.Drawing.Size(592, 367);
            this._clashesListView.TabIndex = 1;
            this._clashesListView.UseCompatibleStateImageBehavior = false;
            this._clashesListView.View = System.Windows.Forms.View.Details;
            this._clashesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnClashesListView_MouseDoubleClick);
            // 
            // _object1Col
            // 
            this._object1Col.Text = "Object1";
            this._object1Col.Width = 93;
            // 
            // _layer1Col
            // 
            this._layer1Col.Text = "Layer1";
            this._layer1Col.Width = 104;
            // 
            // _object2Col
            // 
            this._object2Col.Text = "Object2";
            this._object2Col.Width = 85;
            // 
            // _layer2Col
            // 
            this._layer2Col.Text = "Layer2";
            this._layer2Col.Width = 74;
            // 
            // _intersectionPointCol
            // 
            this._intersectionPointCol.Text = "Intersection point";
            this._intersectionPointCol.Width = 104;
            // 
            // _clashesResultLbl
            // 
            this._clashesResultLbl.AutoSize = true;
            this._clashesResultLbl.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.SetColumnSpan(this._clashesResultLbl, 8);
            this._clashesResultLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clashesResultLbl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._clashesResultLbl.Location = new System.Drawing.Point(23, 174);
            this._clashesResultLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._clashesResultLbl.Name = "_clashesResultLbl";
            this._clashesResultLbl.Size = new System.Drawing.Size(607, 13);
            this._clashesResultLbl.TabIndex = 12;
            this._clashesResultLbl.Text = "Clashes:";
            // 
            // _findClashesBtn
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._findClashesBtn, 8);
            this._findClashesBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._findClashesBtn.Location = new System.Drawing.Point(23, 125);
            this._findClashesBtn.Name = "_findClashesBtn";
            this._findClashesBtn.Size = new System.Drawing.Size(607, 23);
            this._findClashesBtn.TabIndex = 0;
            this._findClashesBtn.Text = "Find clashes";
            this._findClashesBtn.UseVisualStyleBackColor = true;
            this._findClashesBtn.Click += new System.EventHandler(this.OnFindClashesBtn_Click);
            // 
            // _clashOptionsLbl
            // 
            this._clashOptionsLbl.AutoSize = true;
            this._clashOptionsLbl.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.SetColumnSpan(this._clashOptionsLbl, 8);
            this._clashOptionsLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clashOptionsLbl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._clashOptionsLbl.Location = new System.Drawing.Point(23, 23);
            this._clashOptionsLbl.Margin = new System.Windows.Forms.Padding(3);
            this._clashOptionsLbl.Name = "_clashOptionsLbl";
            this._clashOptionsLbl.Size = new System.Drawing.Size(607, 13);
            this._clashOptionsLbl.TabIndex = 15;
            this._clashOptionsLbl.Text = "Options:";
            // 
            // _insulationChkBox
            // 
            this._insulationChkBox.AutoSize = true;
            this._insulationChkBox.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.SetColumnSpan(this._insulationChkBox, 2);
            this._insulationChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._insulationChkBox.Location = new System.Drawing.Point(38, 92);
            this._insulationChkBox.Name = "_insulationChkBox";
            this._insulationChkBox.Size = new System.Drawing.Size(292, 17);
            this._insulationChkBox.TabIndex = 2;
            this._insulationChkBox.Text = "Consider insulation";
            this._insulationChkBox.UseVisualStyleBackColor = false;
            // 
            // _displayModeTableLayoutPanel
            // 
            this._displayModeTableLayoutPanel.AutoSize = true;
            this._displayModeTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._displayModeTableLayoutPanel.ColumnCount = 8;
            this._mainTableLayoutPanel.SetColumnSpan(this._displayModeTableLayoutPanel, 7);
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._displayModeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._displayModeTableLayoutPanel.Controls.Add(this._allRadioBtn, 0, 0);
            this._displayModeTableLayoutPanel.Controls.Add(this._validRadioBtn, 2, 0);
            this._displayModeTableLayoutPanel.Controls.Add(this._ignoredRadioBtn, 4, 0);
            this._displayModeTableLayoutPanel.Controls.Add(this._countPropLbl, 6, 0);
            this._displayModeTableLayoutPanel.Controls.Add(this._countLbl, 7, 0);
            this._displayModeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._displayModeTableLayoutPanel.Location = new System.Drawing.Point(38, 187);
            this._displayModeTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._displayModeTableLayoutPanel.Name = "_displayModeTableLayoutPanel";
            this._displayModeTableLayoutPanel.RowCount = 1;
            this._displayModeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._displayModeTableLayoutPanel.Size = new System.Drawing.Size(592, 20);
            this._displayModeTableLayoutPanel.TabIndex = 20;
            // 
            // _allRadioBtn
            // 
            this._allRadioBtn.AutoSize = true;
            this._allRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this._allRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._allRadioBtn.Location = new System.Drawing.Point(3, 3);
            this._allRadioBtn.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._allRadioBtn.Name = "_allRadioBtn";
            this._allRadioBtn.Size = new System.Drawing.Size(36, 17);
            this._allRadioBtn.TabIndex = 0;
            this._allRadioBtn.TabStop = true;
            this._allRadioBtn.Text = "All";
            this._allRadioBtn.UseVisualStyleBackColor = false;
            this._allRadioBtn.CheckedChanged += new System.EventHandler(this.OnShowAllRadioBtn_CheckedChanged);
            // 
            // _validRadioBtn
            // 
            this._validRadioBtn.AutoSize = true;
            this._validRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this._validRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._validRadioBtn.Location = new System.Drawing.Point(55, 3);
            this._validRadioBtn.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._validRadioBtn.Name = "_validRadioBtn";
            this._validRadioBtn.Size = new System.Drawing.Size(47, 17);
            this._validRadioBtn.TabIndex = 1;
            this._validRadioBtn.TabStop = true;
            this._validRadioBtn.Text = "Valid";
            this._validRadioBtn.UseVisualStyleBackColor = false;
            this._validRadioBtn.CheckedChanged += new System.EventHandler(this.OnValidRadioBtn_CheckedChanged);
            // 
            // _ignoredRadioBtn
            // 
            this._ignoredRadioBtn.AutoSize = true;
            this._ignoredRadioBtn.BackColor = System.Drawing.Color.Transparent;
            this._ignoredRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ignoredRadioBtn.Location = new System.Drawing.Point(118, 3);
            this._ignoredRadioBtn.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._ignoredRadioBtn.Name = "_ignoredRadioBtn";
            this._ignoredRadioBtn.Size = new System.Drawing.Size(63, 17);
            this._ignoredRadioBtn.TabIndex = 2;
            this._ignoredRadioBtn.TabStop = true;
            this._ignoredRadioBtn.Text = "Ignored";
            this._ignoredRadioBtn.UseVisualStyleBackColor = false;
            this._ignoredRadioBtn.CheckedChanged += new System.EventHandler(this.OnIgnoredRadioBtn_CheckedChanged);
            // 
            // _countPropLbl
            // 
            this._countPropLbl.AutoSize = true;
            this._countPropLbl.BackColor = System.Drawing.Color.Transparent;
            this._countPropLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._countPropLbl.Location = new System.Drawing.Point(532, 3);
            this._countPropLbl.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this._countPropLbl.Name = "_countPropLbl";
            this._countPropLbl.Size = new System.Drawing.Size(40, 17);
            this._countPropLbl.TabIndex = 23;
            this._countPropLbl.Text = "Count:";
            this._countPropLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _countLbl
            // 
            this._countLbl.AutoSize = true;
            this._countLbl.BackColor = System.Drawing.Color.Transparent;
            this._countLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._countLbl.Location = new System.Drawing.Point(572, 3);
            this._countLbl.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._countLbl.MinimumSize = new System.Drawing.Size(20, 0);
            this._countLbl.Name = "_countLbl";
            this._countLbl.Size = new System.Drawing.Size(20, 17);
            this._countLbl.TabIndex = 24;
            this._countLbl.Text = "0";
            this._countLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _ignoreClashesWithinPipelineGroupChkBox
            // 
            this._ignoreClashesWithinPipelineGroupChkBox.AutoSize = true;
            this._ignoreClashesWithinPipelineGroupChkBox.BackColor = System.Drawing.Color.Transparent;
            this._ignoreClashesWithinPipelineGroupChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ignoreClashesWithinPipelineGroupChkBox.Location = new System.Drawing.Point(38, 69);
            this._ignoreClashesWithinPipelineGroupChkBox.Name = "_ignoreClashesWithinPipelineGroupChkBox";
            this._ignoreClashesWithinPipelineGroupChkBox.Size = new System.Drawing.Size(228, 17);
            this._ignoreClashesWithinPipelineGroupChkBox.TabIndex = 3;
            this._ignoreClashesWithinPipelineGroupChkBox.Text = "Ignore clashes within pipeline group";
            this._ignoreClashesWithinPipelineGroupChkBox.UseVisualStyleBackColor = false;
            // 
            // _progressBar
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._progressBar, 8);
            this._progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressBar.ForeColor = System.Drawing.SystemColors.ControlText;
            this._progressBar.Location = new System.Drawing.Point(25, 151);
            this._progressBar.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._progressBar.Maximum = 1000;
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(603, 10);
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this._progressBar.TabIndex = 21;
            this._progressBar.Visible = false;
            // 
            // _deviationLbl
            // 
            this._deviationLbl.AutoSize = true;
            this._deviationLbl.BackColor = System.Drawing.Color.Transparent;
            this._deviationLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deviationLbl.Location = new System.Drawing.Point(384, 42);
            this._deviationLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._deviationLbl.Name = "_deviationLbl";
            this._deviationLbl.Size = new System.Drawing.Size(52, 21);
            this._deviationLbl.TabIndex = 16;
            this._deviationLbl.Text = "Deviation";
            this._deviationLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _deviationUpDown
            // 
            this._deviationUpDown.DecimalPlaces = 1;
            this._deviationUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deviationUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._deviationUpDown.Location = new System.Drawing.Point(336, 42);
            this._deviationUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._deviationUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._deviationUpDown.Name = "_deviationUpDown";
            this._deviationUpDown.Size = new System.Drawing.Size(45, 21);
            this._deviationUpDown.TabIndex = 22;
            this._deviationUpDown.Value = new decimal(new int[] {
            11,
            0,
            0,
            65536});
            // 
            // _ignoreClashesBetweenStructObjectsChkBox
            // 
            this._ignoreClashesBetweenStructObjectsChkBox.AutoSize = true;
            this._ignoreClashesBetweenStructObjectsChkBox.BackColor = System.Drawing.Color.Transparent;
            this._ignoreClashesBetweenStructObjectsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ignoreClashesBetweenStructObjectsChkBox.Location = new System.Drawing.Point(38, 42);
            this._ignoreClashesBetweenStructObjectsChkBox.Name = "_ignoreClashesBetweenStructObjectsChkBox";
            this._ignoreClashesBetweenStructObjectsChkBox.Size = new System.Drawing.Size(228, 21);
            this._ignoreClashesBetweenStructObjectsChkBox.TabIndex = 23;
            this._ignoreClashesBetweenStructObjectsChkBox.Text = "Ignore clashes between structural objects";
            this._ignoreClashesBetweenStructObjectsChkBox.UseVisualStyleBackColor = false;
            // 
            // _menu
            // 
            this._menu.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fileMenu,
            this._helpMenu});
            this._menu.Location = new System.Drawing.Point(0, 0);
            this._menu.Name = "_menu";
            this._menu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._menu.Size = new System.Drawing.Size(653, 24);
            this._menu.TabIndex = 25;
            this._menu.Text = "menuStrip1";
            // 
            // _fileMenu
            // 
            this._fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._plantProjectSetupToolStripMenuItem,
            this._fileMenuToolStripSeparator,
            this._exitToolStripMenuItem});
            this._fileMenu.Name = "_fileMenu";
            this._fileMenu.Size = new System.Drawing.Size(35, 20);
            this._fileMenu.Text = "File";
            // 
            // _plantProjectSetupToolStripMenuItem
            // 
            this._plantProjectSetupToolStripMenuItem.Name = "_plantProjectSetupToolStripMenuItem";
            this._plantProjectSetupToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this._plantProjectSetupToolStripMenuItem.Text = "PlantProjectSetup";
            this._plantProjectSetupToolStripMenuItem.Click += new System.EventHandler(this.OnPlantProjectSetupToolStripMenuItem_Click);
            // 
            // _fileMenuToolStripSeparator
            // 
            this._fileMenuToolStripSeparator.Name = "_fileMenuToolStripSeparator";
            this._fileMenuToolStripSeparator.Size = new System.Drawing.Size(157, 6);
            // 
            // _exitToolStripMenuItem
            // 
            this._exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
            this._exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this._exitToolStripMenuItem.ShowShortcutKeys = false;
            this._exitToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this._exitToolStripMenuItem.Text = "Exit";
            this._exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitToolStripMenuItem_Click);
            // 
            // _helpMenu
            // 
            this._helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._helpToolStripMenuItem,
            this._helpMenuToolStripSeparator1,
            this._activateToolStripMenuItem,
            this._importLicenseToolStripMenuItem,
            this._exportLicenseToolStripMenuItem,
            this._borrowLicenseToolStripMenuItem,
            this._returnBorrowedLicenseToolStripMenuItem,
            this._helpMenuToolStripSeparator2,
            this._infoToolStripMenuItem});
            this._helpMenu.Name = "_helpMenu";
            this._helpMenu.Size = new System.Drawing.Size(122, 20);
            this._helpMenu.Text = "Help";
            this._helpMenu.DropDownOpening += new System.EventHandler(this.OnHelpMenu_DropDownOpening);
            // 
            // _helpToolStripMenuItem
            // 
            this._helpToolStripMenuItem.Name = "_helpToolStripMenuItem";
            this._helpToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._helpToolStripMenuItem.Text = "Help";
            this._helpToolStripMenuItem.Click += new System.EventHandler(this.OnHelpToolStripMenuItem_Click);
            // 
            // _helpMenuToolStripSeparator1
            // 
            this._helpMenuToolStripSeparator1.Name = "_helpMenuToolStripSeparator1";
            this._helpMenuToolStripSeparator1.Size = new System.Drawing.Size(188, 6);
            // 
            // _activateToolStripMenuItem
            // 
            this._activateToolStripMenuItem.Name = "_activateToolStripMenuItem";
            this._activateToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._activateToolStripMenuItem.Text = "Activate";
            this._activateToolStripMenuItem.Click += new System.EventHandler(this.OnActivateToolStripMenuItem_Click);
            // 
            // _importLicenseToolStripMenuItem
            // 
            this._importLicenseToolStripMenuItem.Name = "_importLicenseToolStripMenuItem";
            this._importLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._importLicenseToolStripMenuItem.Text = "Import license";
            this._importLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnImportLicenseToolStripMenuItem_Click);
            // 
            // _exportLicenseToolStripMenuItem
            // 
            this._exportLicenseToolStripMenuItem.Name = "_exportLicenseToolStripMenuItem";
            this._exportLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._exportLicenseToolStripMenuItem.Text = "Export license";
            this._exportLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnExportLicenseToolStripMenuItem_Click);
            // 
            // _borrowLicenseToolStripMenuItem
            // 
            this._borrowLicenseToolStripMenuItem.Name = "_borrowLicenseToolStripMenuItem";
            this._borrowLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._borrowLicenseToolStripMenuItem.Text = "Borrow license";
            this._borrowLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnBorrowLicenseToolStripMenuItem_Click);
            // 
            // _returnBorrowedLicenseToolStripMenuItem
            // 
            this._returnBorrowedLicenseToolStripMenuItem.Name = "_returnBorrowedLicenseToolStripMenuItem";
            this._returnBorrowedLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._returnBorrowedLicenseToolStripMenuItem.Text = "Return borrowed license";
            this._returnBorrowedLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnReturnBorrowedLicenseToolStripMenuItem_Click);
            // 
            // _helpMenuToolStripSeparator2
            // 
            this._helpMenuToolStripSeparator2.Name = "_helpMenuToolStripSeparator2";
            this._helpMenuToolStripSeparator2.Size = new System.Drawing.Size(188, 6);
            // 
            // _infoToolStripMenuItem
            // 
            this._infoToolStripMenuItem.Name = "_infoToolStripMenuItem";
            this._infoToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this._infoToolStripMenuItem.Text = "Info";
            this._infoToolStripMenuItem.Click += new System.EventHandler(this.OnInfoToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 644);
            this.Controls.Add(this._menu);
            this.Controls.Add(this._toolStatusStrip);
            this.Controls.Add(this._mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this._menu;
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PlantClashDetection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this._toolStatusStrip.ResumeLayout(false);
            this._toolStatusStrip.PerformLayout();
            this._clashContextMenuStrip.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._displayModeTableLayoutPanel.ResumeLayout(false);
            this._displayModeTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._deviationUpDown)).EndInit();
            this._menu.ResumeLayout(false);
            this._menu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The context menu strip is created with this container, so disposing the container
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.StatusStrip _toolStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _toolStripStatusLbl;
        private System.Windows.Forms.Label _clashesResultLbl;
        private System.Windows.Forms.Button _findClashesBtn;
        private System.Windows.Forms.Label _clashOptionsLbl;
        private System.Windows.Forms.Label _deviationLbl;
        private System.Windows.Forms.ColumnHeader _object1Col;
        private System.Windows.Forms.ColumnHeader _object2Col;
        private System.Windows.Forms.ContextMenuStrip _clashContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _zoomToolStripMenuItem;
        private System.Windows.Forms.CheckBox _insulationChkBox;
        private System.Windows.Forms.CheckBox _ignoreClashesWithinPipelineGroupChkBox;
        private System.Windows.Forms.ToolStripMenuItem _zoomLayerToolStripMenuItem;
        /// <summary>
        /// The context menu is attached to this view, and each row's Tag holds its ClashInfoTag.
        /// </summary>
        private System.Windows.Forms.ListView _clashesListView;
        private System.Windows.Forms.ColumnHeader _layer1Col;
        private System.Windows.Forms.ColumnHeader _layer2Col;
        private System.Windows.Forms.ToolStripMenuItem _restoreLayersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ignoreToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _toolStripSeparator1;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _displayModeTableLayoutPanel;
        private System.Windows.Forms.RadioButton _allRadioBtn;
        private System.Windows.Forms.RadioButton _validRadioBtn;
        private System.Windows.Forms.RadioButton _ignoredRadioBtn;
        private System.Windows.Forms.ToolStripMenuItem _restoreToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader _intersectionPointCol;
        /// <summary>
        /// Its maximum is 1000, so one step is a tenth of a percent of progress.
        /// </summary>
        private System.Windows.Forms.ProgressBar _progressBar;
        /// <summary>
        /// Read as decimal and converted to double for each search. A value below 1 asks for
        /// confirmation first.
        /// </summary>
        private System.Windows.Forms.NumericUpDown _deviationUpDown;
        private System.Windows.Forms.Label _countPropLbl;
        /// <summary>
        /// Shows the number of rows currently visible, not the total number of clashes.
        /// </summary>
        private System.Windows.Forms.Label _countLbl;
        private System.Windows.Forms.CheckBox _ignoreClashesBetweenStructObjectsChkBox;
        private System.Windows.Forms.MenuStrip _menu;
        private System.Windows.Forms.ToolStripMenuItem _fileMenu;
        private System.Windows.Forms.ToolStripSeparator _fileMenuToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem _exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _helpMenu;
        private System.Windows.Forms.ToolStripMenuItem _helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _helpMenuToolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _activateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _importLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _exportLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _helpMenuToolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _borrowLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _returnBorrowedLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _plantProjectSetupToolStripMenuItem;

        /// <summary>
        /// None becomes Searching on the first click and Canceling on a second click. It returns to
        /// None when the search returns or fails.
        /// </summary>
        private enum ClashDetectionState
        {
            /// <summary>
            /// The zero value, so _state starts here without an explicit assignment.
            /// </summary>
            None = 0,
            Searching = 1,
            /// <summary>
            /// Held from the cancel click until the search call ends. While in this state the Find
            /// button is disabled.
            /// </summary>
            Canceling = 2
        }
	}
}
