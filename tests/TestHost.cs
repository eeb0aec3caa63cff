/*
 * Test fixture shared by all test classes. Its static constructor sends the settings to a new
 * temporary folder and initializes the extension app once per run. Open writes drawing text to a
 * temporary file and opens it as the active document; Find also runs clash detection on it.
 * WithWindow opens and closes the clash window, and Field and Call reach private members through
 * reflection. Parallel test runs are disabled because all tests share the same singletons and open
 * forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.PlantClashDetection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PlantClashDetection.Tests
{
    /// <summary>
    /// Loads the plug-in once as AutoCAD does, with the settings in a folder of the test run, and
    /// opens stand-in drawings.
    /// </summary>
    internal static class TestHost
    {
        public const string CrossingBoxes = "box A 0 0 0 10 10 10\nbox B 5 5 5 15 15 15\n";

        static TestHost()
        {
            // A unique folder keeps settings saved by earlier runs from leaking in and keeps this
            // run's writes apart.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "pcd-tests-" + Guid.NewGuid()));
            // This runs once, before the first use of any TestHost member, so the plug-in is
            // loaded exactly once.
            new PlantClashDetectionExtApp().Initialize();
        }

        public static Document Open(string drawing)
        {
            string path = Path.Combine(Path.GetTempPath(), "pcd-" + Guid.NewGuid() + ".txt");
            File.WriteAllText(path, drawing);
            try
            {
                return Application.DocumentManager.Open(path);
            }
            finally
            {
                // The file is deleted as soon as Open returns, even if opening throws, so Open
                // must already have read it.
                File.Delete(path);
            }
        }

        public static List<ClashInfoTag> Find(string drawing, ClashOptions options = null)
        {
            Open(drawing);
            // A null options argument falls back to a default ClashOptions.
            return Manager.Instance.ClashMng.GetCurrentDrawingClashes(options ?? new ClashOptions());
        }

        /// <summary>
        /// Opens the clash window as the command does, runs the action on it and closes it.
        /// </summary>
        public static void WithWindow(Action<MainForm> action)
        {
            Manager.Instance.HandlePcdCommand();
            MainForm form = System.Windows.Forms.Application.OpenForms.OfType<MainForm>().Single();
            try
            {
                // Processing pending messages lets the form finish loading before the action
                // inspects it.
                System.Windows.Forms.Application.DoEvents();
                action(form);
            }
            finally
            {
                form.Close();
            }
        }

        public static T Field<T>(object owner, string name)
        {
            // GetField returns null for an unknown name, which throws here; a field of another
            // type fails the cast.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Call(object owner, string name)
        {
            // The method is called like an event handler, with a null sender and EventArgs.Empty.
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { null, EventArgs.Empty });
        }
    }
}
