/*
 * Defines the ribbon content of the clash detection tool and switches it on and off. A static menu
 * tree, built once when the type is initialized, places a single Find clashes button inside a row,
 * inside a panel, inside the shared PlantTools tab. PCDRibbonInit hands that tree, together with
 * the tool's resource manager and culture, to the base RibbonInit. Enabling and disabling are
 * delegated to the base class; the disable call passes the identifier that is also given to the
 * button.
 */
using Autodesk.Windows;

using FenroNor.BelvoVia.AcadRibbon;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Ribbon for the plant clash detection tool
    /// </summary>
    public class PCDRibbon : AcadRibbon
    {
        private static log4net.ILog Log => LogHelper.Log();

        public static string MenuName = "AQAPLANTCLASHDETECTION";

        #region initialize ribbon controls

        /// <summary>
        /// Must stay declared above _menuMacroRibbonTab. Static initializers run in textual order
        /// and the tab is built from this value, so moving this field below it would pass null to
        /// the tab.
        /// </summary>
        public static string RibbonTabUid = "ID_TAB_PlantTools";

        /// <summary>
        /// Set by PCDRibbonInit and kept for the lifetime of the type; nothing else here writes it.
        /// </summary>
        private static RibbonControl _ribbonControl = null;

        /// <summary>
        /// Built once when the type is initialized and reused by every init call.
        /// </summary>
        private static readonly MenuMacroRibbonTab _menuMacroRibbonTab =
            new MenuMacroRibbonTab(RibbonTabUid, "PlantTools", "PTTab", true)
            {
                Items = new System.Collections.Generic.List<MenuMacro>()
                {
                    new MenuMacroRibbonPanel("ID_MENU_PlantClashDedection", "PlantClashDedection", "PCDMenuPlantClashDedection", true)
                    {
                        Items = new System.Collections.Generic.List<MenuMacro>()
                        {
                            new MenuMacroRibbonRow("ID_PCD_MenuBaseRow0", "PCDMenuBaseRow0", true)
                            {
                                Items = new System.Collections.Generic.List<MenuMacro>()
                                {
                                    new MenuMacroRibbonButton("ID_PCD_ClashDetection", "Find clashes", "PelberaPcd", null, "PCDClashDetection", RibbonButtonStyle.LargeTextVertical, true)
                                }
                            }
                        }
                    }
                }
            };

        #endregion initialize ribbon controls

        /// <summary>
        /// Inits Ribbon for BelvoVia. Initialize a new <see cref="AcadRibbon"/>(PlantTools) for Autocad.
        /// </summary>
        /// <param name="ribbonControl"> new Ribbon... </param>
        public static void PCDRibbonInit(RibbonControl ribbonControl)
        {
          _ribbonControl = ribbonControl;
          // Settings are loaded on demand before the ribbon is built, and only when none are
          // present yet, so repeated inits do not reload them.
          if (Manager.Instance.Settings == null)
          {
            Manager.Instance.LoadSettings();
          }

      RibbonInit(_ribbonControl, _menuMacroRibbonTab, FenroNor.PlantToolResources.Resources.PlantToolsResources.ResourceManager, FenroNor.PlantToolResources.Resources.PlantToolsResources.Culture);
    }

        #region Enable/Disable

        /// <summary>
        /// Convenience switch that forwards to one of the two parameterless methods below.
        /// </summary>
        public static void PCDRibbonEnable(bool enable)
        {
            if (enable)
            {
                PCDRibbonEnable();
            }
            else
            {
                PCDRibbonDisable();
            }
        }

        /// <summary>
        /// Enables all ribbon controls.
        /// </summary>
        public static void PCDRibbonEnable()
        {
          RibbonEnable(null);
    }

        public static void PCDRibbonDisable()
        {
            // The single listed identifier is the same string given as an argument to the Find
            // clashes button in the menu tree above.
            RibbonDisable(new System.Collections.Generic.List<string>() { "PCDClashDetection" });
        }

        #endregion Enable/Disable
    }
}
