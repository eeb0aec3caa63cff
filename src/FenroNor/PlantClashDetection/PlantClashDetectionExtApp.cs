/*
 * AutoCAD calls Initialize when the extension loads and Terminate when it closes. Initialize sets
 * the module directory list, hooks assembly resolve and load events, configures log4net from an
 * XML file beside this assembly, and starts the Manager singleton. The resolve handler looks in
 * the module directories for a DLL matching the requested simple name and prunes folders that no
 * longer exist. Other static members report the domain's assemblies as text, or write them to a
 * timestamped file in the temp folder.
 */
using FenroNor.BelvoVia;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using log4net;
using log4net.Config;
using log4net.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Autodesk.AutoCAD.DatabaseServices;
using System.Linq;
using System.Reflection;
using static System.Environment;
using System.Resources;
using System.Threading;

namespace FenroNor.PlantClashDetection
{
    public class PlantClashDetectionExtApp : IExtensionApplication
    {

        #region Fields

        /// <summary>
        /// A named mutex, created with initial ownership requested when the class is first used.
        /// The static readonly field keeps it referenced for the life of the process.
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantClashDetection_7A678D6A-35A3-4798-BCD3-6716AAE4799A");

        /// <summary>
        /// log4net LogManager 
        /// </summary>
        private static ILoggerRepository _loggingRepository = null;
        /// <summary>
        /// Library folder under the machine-wide common application data folder. Initialize makes
        /// it the only module directory.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(Environment.GetFolderPath(SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\General\Libraries");

        /// <summary>
        /// Maps the full name to the code base for non-dynamic assemblies loaded after Initialize
        /// hooks the load event.
        /// </summary>
        private static readonly Dictionary<String, String> _loadedDll = new Dictionary<String, String>();
        /// <summary>
        /// Maps the simple name to the AssemblyName. GetAssemblyInformation rebuilds it from
        /// scratch on each call.
        /// </summary>
        private static Dictionary<String, AssemblyName> _allLoadedDll = new Dictionary<String, AssemblyName>();

        private static List<string> _moduleDirectories = null;

        #endregion

        #region Properties

        /// <summary>
        /// Logging repository
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// First call from Autocad (on startup) 
        /// </summary>
        public void Initialize()
        {
            // The list must exist before the resolve handler is attached, because the handler
            // locks on it and a lock on null would throw.
            ModuleDirectories = new List<string>(){GeneralDllPath};

            var currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            //Aufruf wenn eine Assemlby geladen wird, um Versionsstand zu protokollieren
            currentDomain.AssemblyLoad += AssemblyLoadEventHandler;

            try
            {
                // Logging setup errors are swallowed, so a missing or bad config file cannot stop
                // the rest of startup.
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly());
                string configFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlantClashDetection.log4net.xml");
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(configFile));
            }
            catch
            {
            }

            try
            {
                Log.Info("[Base Initialize] - PlantClashDedection ... start");

                // The flag is set before Manager.Initialize runs, so it stays true even when
                // initialization throws and the error is only logged and echoed.
                Manager.Instance.IsPlantClashDedectionAPILoaded = true;

                Autodesk.AutoCAD.ApplicationServices.Core.Application.QuitWillStart += new EventHandler(OnApplication_QuitWillStart);

                Manager.Instance.Initialize();

                Log.Info("[Base Initialize] - PlantClashDedection ... finished");
            }
            catch (System.Exception ex)
            {
                Log.Error("[Base Initialize] - PlantClashDedection ... error", ex);
                EditorHelper.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// The resolve handler reads and removes entries under a lock on the list.
        /// </summary>
        public static List<string> ModuleDirectories { get => _moduleDirectories; set => _moduleDirectories = value; }

        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            // When two loaded assemblies share a simple name, the one enumerated last wins.
            _allLoadedDll = new Dictionary<String, AssemblyName>();
            foreach (Assembly aAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName vAssemblyName = aAssembly.GetName();
                _allLoadedDll[vAssemblyName.Name] = vAssemblyName;
            }
        }

        public static string LoadedAssembliesStr
        {
            get
            {

                string vAssemblies = null;
                var vSep = new String('-', 80);

                GetAssemblyInformation();
                bool vFirst = true;
                // Names are sorted case-insensitively. A separator line goes before the first
                // entry and after each entry, and with no entries the result stays null.
                foreach (string s in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (vFirst)
                    {
                        vAssemblies += String.Format("{0}{1}", vSep, Environment.NewLine);
                    }
                    var vItem = _allLoadedDll[s];
                    vAssemblies += String.Format("{0}{5}    Assembly Version: {1}{5}    Details: {2}{5}    CodeBase: {3}{5}{4}{5}", s, vItem.Version, vItem.FullName, vItem.CodeBase, vSep, Environment.NewLine);
                    vFirst = false;
                };

                return vAssemblies;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            var vNow = DateTime.Now;
            // The file name carries the time to the second, so two calls within the same second
            // write the same file and the second replaces the first.
            using (StreamWriter vWriter = new StreamWriter(Path.Combine(Path.GetTempPath(), String.Format("PlantClashDetection_LoadedAssemblies_{0}.log", vNow.ToString("yyMMdd_HHmmss")))))
            {
                vWriter.WriteLine(String.Format("PlantClashDetection loaded assemblies {0}\n", vNow.ToString()));
                vWriter.Write(LoadedAssembliesStr);
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            List<string> vRemovedDirectories = null;
            string[] vDirectories;
            // A copy is taken under the lock so that other threads can change the list while this
            // loop runs.
            lock (ModuleDirectories) vDirectories = ModuleDirectories.ToArray();
            foreach (string aDirectory in vDirectories)
            {
                if (Directory.Exists(aDirectory))
                {
                    DirectoryInfo d = new DirectoryInfo(aDirectory);
                    string dllName = args.Name.Split(',')[0] + ".dll";

                    FileInfo vFileInfo = d.GetFiles().FirstOrDefault(i => i.Name.Equals(dllName, StringComparison.CurrentCultureIgnoreCase));

                    if (vFileInfo != null)
                    {
                        // Returning here skips the pruning below, so folders found missing earlier
                        // in this call stay in the list.
                        return Assembly.LoadFrom(vFileInfo.FullName);
                    }

                }
                else
                {
                    if (vRemovedDirectories == null)
                    {
                        vRemovedDirectories = new List<string>();
                    }
                    vRemovedDirectories.Add(aDirectory);
                }
            }
            // Missing folders are removed after the loop, from the list and not from the copy that
            // was enumerated.
            if (vRemovedDirectories != null)
            {
                foreach (var rd in vRemovedDirectories)
                {
                    lock (ModuleDirectories) ModuleDirectories.Remove(rd);
                }
            }
            // Null tells the runtime that this handler could not supply the assembly.
            return null;
        }
        private static void AssemblyLoadEventHandler(Object sender, AssemblyLoadEventArgs args)
        {
            // Keyed by full name so a reloaded assembly replaces its entry instead of throwing.
            // A dynamic assembly (such as XmlSerializer's) has no code base and is not recorded.
            // Assemblies can load on several threads at once, so the dictionary is locked.
            if (!args.LoadedAssembly.IsDynamic)
                lock (_loadedDll) _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.CodeBase;
        }

        /// <summary>
        /// Last call from Autocad (on closing) 
        /// </summary>
        public void Terminate()
        {
            Log.Debug("[Terminate]");
            Manager.Instance.Terminate();
        }

        #endregion

        #region Private Methods

        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
            Manager.Instance.IsPlantClashDedectionAPILoaded = false;
        }


        #endregion

    }
}
