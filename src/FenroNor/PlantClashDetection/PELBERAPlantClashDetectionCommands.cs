/*
 * Defines the clash detection commands and reports which of them need a license. The main command
 * delegates to Manager.Instance and turns any exception into a command line message plus a log
 * entry. The setup command shows the project setup dialog for this module and disposes it when it
 * closes. GetACPCommandsList collects, by reflection over this class, the names of its commands
 * that are not in the always-available list.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PlantInstance;

using FenroNor.PlantToolsAllModule;

using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.BelvoVia;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.PlantClashDetection
{
    public class PELBERAPlantClashDetectionCommands
    {
        #region Fields
        /// <summary>
        /// Cache of gated command names; once filled, later GetACPCommandsList calls return it
        /// unchanged, even with a different always-available list.
        /// </summary>
        public static List<string> _acpCommandsList = null;
        #endregion

        #region Properties
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }
        #endregion

        [CommandMethod("PelberaPcd")]        
        public static void PelberaPcdCommand()
        {
            try
            {
                Manager.Instance.HandlePcdCommand();
            }
            catch (System.Exception ex)
            {
                // Only the message text reaches the user; the full exception goes to the log.
                EditorHelper.WriteMessage(ex.Message);
                Log.Error("[PelberaPcdCommand] - error", ex);
            }
        }

        /// <summary>
        /// Session makes the command run in the application context rather than a single
        /// document's; it adds no undo marker and no repeat history.
        /// </summary>
        [CommandMethod("PelberaPCDPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
        public static void PCDPlantProjectSetup()
        {
            using (PlantProjectSetup.PlantProjectSetup.PlantProjectSetup ppsDialog = new PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.MODULE_PCD, 
                                                                                                PlantToolsResources.ApplicationIconPCD))
            {
                ppsDialog.ShowDialog();                
            }
        }

        /// <summary>
        /// Returns null for a valid license, meaning no command is gated. Otherwise returns the
        /// upper-case names of commands on this class whose declared names are missing from
        /// commandsAlwaysAvailable.
        /// </summary>
        public static List<string> GetACPCommandsList(List<string> commandsAlwaysAvailable, Boolean isValidLicense) 
        {
            // If running with a valid license -> always available
            // No list
            if (isValidLicense == true)
            {
                return null;
            }

            if (_acpCommandsList == null)
            {
                Type type = typeof(PELBERAPlantClashDetectionCommands);

                // Scans public static methods only, so a command on an instance method would not
                // be listed.
                foreach (System.Reflection.MethodInfo methodInfo in type.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))

                    foreach (System.Reflection.CustomAttributeData customAttributeData in methodInfo.GetCustomAttributesData())

                    {
                        // Compared by type name, so any attribute class named
                        // CommandMethodAttribute counts.
                        if (customAttributeData.AttributeType.Name.Equals("CommandMethodAttribute"))

                        {
                            System.Collections.Generic.IList<System.Reflection.CustomAttributeTypedArgument> sArgs = customAttributeData.ConstructorArguments;

                            if (sArgs.Count > 0)

                            {
                                // The first constructor argument is taken as the command name.
                                System.Reflection.CustomAttributeTypedArgument sCmdNameArgument = sArgs[0];

                                string sCmdName = sCmdNameArgument.Value.ToString();

                                if (!string.IsNullOrEmpty(sCmdName))

                                {
                                    // The lookup uses the declared spelling and is case-sensitive,
                                    // while the stored name is upper-cased; the list keeps no
                                    // duplicates.
                                    if (!commandsAlwaysAvailable.Contains(sCmdName))
                                    {
                                        string cmdName = sCmdName.ToUpper();
                                        if (_acpCommandsList == null)
                                        {
                                            _acpCommandsList = new List<string>();
                                        }
                                        if (_acpCommandsList.Contains(cmdName) == false)
                                        {
                                            _acpCommandsList.Add(cmdName);

                                        }
                                    }
                                    

                                }

                            }


                        }

                    }

            }
            // Stays null when every command is always available, and the scan then repeats on each
            // call.
            return _acpCommandsList;
        }

    }
}
