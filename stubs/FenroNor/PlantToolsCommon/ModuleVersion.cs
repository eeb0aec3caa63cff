// Stand-in for the maker's update service (ModuleVersion, ModuleVersionInfo in
// FenroNor.PlantToolsCommon): it knows only the installed version of the plug-in and asks no server.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    public static class ModuleVersion
    {
        /// <summary>No server is asked, so the known versions never change and this is never raised.</summary>
        public static event EventHandler ModuleVersionInfoDictChanged { add { } remove { } }

        public static ModuleVersionInfo GetModuleVersionInfo(string module)
        {
            AssemblyName name = GetModuleAssemblyName();
            return new ModuleVersionInfo($"{name?.Name ?? module} {name?.Version} installed");
        }

        /// <summary>Shows the installed module and its version when <paramref name="show"/> is true.</summary>
        public static void CheckInstalledModules(bool show, string module)
        {
            if (!show) return;
            AssemblyName name = GetModuleAssemblyName();
            MessageBox.Show($"Installed module: {module} ({name?.Name}){Environment.NewLine}Version: {name?.Version}",
                            "Installed modules", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>The loaded plug-in assembly (the shortest name starting with PlantClashDetection), else the entry assembly.</summary>
        private static AssemblyName GetModuleAssemblyName()
        {
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name.StartsWith("PlantClashDetection", StringComparison.OrdinalIgnoreCase))
                .OrderBy(a => a.GetName().Name.Length)
                .FirstOrDefault() ?? Assembly.GetEntryAssembly();
            return assembly?.GetName();
        }
    }

    public class ModuleVersionInfo
    {
        internal ModuleVersionInfo(string statusInfo)
        {
            StatusInfo = statusInfo;
        }

        public string StatusInfo { get; }

        /// <summary>The status never changes, so this is never raised.</summary>
        public event EventHandler StatusChanged { add { } remove { } }
    }
}
