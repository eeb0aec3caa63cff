using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Windows;
using FenroNor.PlantProjectConfig;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using LicenseManager = FenroNor.Swp.LicenseManager;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Singleton that joins the plug-in's parts: the licence, the settings, the ribbon, the clash
    /// manager and the one clash window.
    /// </summary>
    public class Manager
    {
        #region Fields

        private static readonly Manager _instance = new Manager();

        /// <summary>
        /// The open clash window, null while none is shown.
        /// </summary>
        private MainForm _mainForm;

        #endregion

        private Manager()
        {
        }

        #region Properties

        public static Manager Instance => _instance;

        /// <summary>
        /// True while AutoCAD has the plug-in loaded, from Initialize until quitting starts.
        /// </summary>
        public bool IsPlantClashDedectionAPILoaded { get; set; }

        public LicenseManager LicenseManager { get; private set; }

        internal ClashManager ClashMng { get; private set; }

        /// <summary>
        /// The PCD settings, null until LoadSettings has run.
        /// </summary>
        public PCDSettings Settings { get; private set; }

        public string AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        #endregion

        #region Public Methods

        /// <summary>
        /// Called once on startup: the ribbon loads the settings when it is built, and every
        /// function follows the licence.
        /// </summary>
        public void Initialize()
        {
            LicenseManager = new LicenseManager("PlantClashDetection");
            ClashMng = new ClashManager();
            PCDRibbon.PCDRibbonInit(ComponentManager.Ribbon);
            EnableAllFunctionality(IsValidLicense(false));
        }

        public void Terminate()
        {
            ClashMng?.SaveClashSettings();
        }

        public void LoadSettings()
        {
            Settings = SettingsManager.Instance.PCDSettings;
        }

        public bool IsValidLicense(bool showMessage)
        {
            return LicenseManager.IsValidLicense(showMessage);
        }

        /// <summary>
        /// Switches the ribbon and the open window; the window's own guard ends the call it makes
        /// back to here.
        /// </summary>
        public void EnableAllFunctionality(bool enable)
        {
            PCDRibbon.PCDRibbonEnable(enable);
            _mainForm?.EnableAllFunctionality(enable);
        }

        /// <summary>
        /// Shows the clash window modeless, or brings the open one forward.
        /// </summary>
        public void HandlePcdCommand()
        {
            if (_mainForm != null)
            {
                _mainForm.Activate();
                return;
            }

            _mainForm = new MainForm();
            _mainForm.FormClosed += OnMainForm_FormClosed;
            Application.ShowModelessDialog(_mainForm);
        }

        /// <summary>
        /// Opens the help page beside the plug-in assembly with the system's viewer.
        /// </summary>
        public void ShowHelp()
        {
            Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlantClashDetection.html"));
        }

        #endregion

        #region Private Methods

        private void OnMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _mainForm = null;
            ClashMng.SaveClashSettings();
        }

        #endregion
    }
}
