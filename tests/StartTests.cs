/*
 * Tests for plug-in start-up: the PlantTools ribbon tab and its button, the clash window opened by
 * the ribbon and by the typed command, ignored clashes that persist across closing, window options
 * written to the settings file and read back, and the list of restricted commands. Every test
 * relies on TestHost's single load of the plug-in, so singletons such as Manager.Instance and
 * SettingsManager.Instance carry state from one test to the next. Tests that change shared
 * settings put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Autodesk.Windows;
using FenroNor.PlantClashDetection;
using FenroNor.PlantProjectConfig;
using Xunit;

namespace PlantClashDetection.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Opens a drawing so the ribbon is built, expects exactly one tab with the plug-in's id,
        /// and fails through IsType if the item is not a RibbonButton.
        /// </summary>
        private static RibbonButton FindClashesButton()
        {
            TestHost.Open(TestHost.CrossingBoxes);
            RibbonTab tab = Assert.Single(ComponentManager.Ribbon.Tabs, t => t.Id == PCDRibbon.RibbonTabUid);
            Assert.Equal("PlantTools", tab.Title);
            return Assert.IsType<RibbonButton>(tab.FindItem("ID_PCD_ClashDetection"));
        }

        [Fact]
        public void InitializeAddsThePlantToolsTabWithFindClashesDisabledWhileTheLicenceIsRefused()
        {
            RibbonButton button = FindClashesButton();

            Assert.Equal("Find clashes", button.Text);
            Assert.False(button.IsEnabled);
        }

        [Fact]
        public void TheRibbonCommandOpensOneClashWindowWithFindClashesDisabled()
        {
            RibbonButton button = FindClashesButton();
            // Executing the handler directly runs the same path as a click and must leave exactly
            // one MainForm open.
            button.CommandHandler.Execute(button);
            MainForm form = Assert.Single(Application.OpenForms.OfType<MainForm>());
            try
            {
                // Typing the command while the window is open must reuse that form rather than
                // open a second one.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PelberaPcd\n", true, false, false);

                Assert.Same(form, Assert.Single(Application.OpenForms.OfType<MainForm>()));
                // The button is a private field, so it is read through reflection.
                Assert.False(TestHost.Field<Button>(form, "_findClashesBtn").Enabled);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DefiningADynamicAssemblyAsXmlSerializerDoesThrowsNothingOnceThePlugInIsLoaded()
        {
            TestHost.Open(TestHost.CrossingBoxes);

            // Record.Exception returns null when the delegate throws nothing, so the assertion
            // passes only when the call completes.
            Assert.Null(Record.Exception(() => AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PcdDynamic"), AssemblyBuilderAccess.Run)));
        }

        [Fact]
        public void AnIgnoredClashSavedOnClosingIsReadBackIgnoredAndARestoredOneValid()
        {
            // The two boxes in CrossingBoxes overlap, so the selection holds both ids and exactly
            // one clash exists.
            var ids = TestHost.Open(TestHost.CrossingBoxes).Editor.SelectAll().Value.GetObjectIds();
            ClashManager clashMng = Manager.Instance.ClashMng;

            // The ids are given here in the reverse of the order used for restoring, so the pair
            // is expected to match either way round.
            clashMng.IgnoreClashBetween(ids[1], ids[0]);
            // Opening and closing the window with no action is enough to trigger the save that
            // happens on closing.
            TestHost.WithWindow(form => { });
            // A fresh ClashManager has no state in memory, so the Ignored state must come from
            // what was saved.
            Assert.Equal(ClashState.Ignored, Assert.Single(new ClashManager().GetCurrentDrawingClashes(new ClashOptions())).ClashState);

            clashMng.RestoreClashBetween(ids[0], ids[1]);
            // Terminate is expected to save the restored state in the same way that closing the
            // window does.
            Manager.Instance.Terminate();
            Assert.Equal(ClashState.Valid, Assert.Single(new ClashManager().GetCurrentDrawingClashes(new ClashOptions())).ClashState);
        }

        [Fact]
        public void TheWindowsOptionsSavedOnClosingComeBackWhenItIsNextShown()
        {
            TestHost.Open(TestHost.CrossingBoxes);
            try
            {
                TestHost.WithWindow(form =>
                {
                    TestHost.Field<CheckBox>(form, "_insulationChkBox").Checked = true;
                    TestHost.Field<CheckBox>(form, "_ignoreClashesWithinPipelineGroupChkBox").Checked = true;
                    TestHost.Field<NumericUpDown>(form, "_deviationUpDown").Value = 2.5m;
                });
                // The raw settings file is checked so the value is known to be written to disk on
                // closing, and not only held in memory.
                Assert.Contains("<Deviation>2.5</Deviation>", File.ReadAllText(SettingsManager.PCDSettingsFileName));

                TestHost.WithWindow(form =>
                {
                    Assert.True(TestHost.Field<CheckBox>(form, "_insulationChkBox").Checked);
                    Assert.True(TestHost.Field<CheckBox>(form, "_ignoreClashesWithinPipelineGroupChkBox").Checked);
                    Assert.Equal(2.5m, TestHost.Field<NumericUpDown>(form, "_deviationUpDown").Value);
                });
            }
            finally
            {
                // Puts the shared settings back so later windows start from these values.
                SettingsManager.Instance.PCDSettings.ConsiderInsulation = false;
                SettingsManager.Instance.PCDSettings.IgnoreClashesWithinPipelineGroup = false;
                SettingsManager.Instance.PCDSettings.Deviation = 1.1m;
            }
        }

        [Fact]
        public void RestrictedCommandsAreTheUpperCasedNamesLessTheAlwaysAvailableOnesAndNoneWithALicence()
        {
            // The list is cached in a static field, so it is cleared before each call; otherwise
            // an earlier result would be returned.
            PELBERAPlantClashDetectionCommands._acpCommandsList = null;
            // With a licence, no commands are restricted and the result is null.
            Assert.Null(PELBERAPlantClashDetectionCommands.GetACPCommandsList(new List<string>(), true));
            // Names passed in stay available and are matched case-insensitively against the
            // upper-cased command names.
            Assert.Equal(new[] { "PELBERAPCD" },
                         PELBERAPlantClashDetectionCommands.GetACPCommandsList(new List<string> { "PelberaPCDPlantProjectSetup" }, false));

            PELBERAPlantClashDetectionCommands._acpCommandsList = null;
            // The result is sorted before comparing because its order is not fixed.
            Assert.Equal(new[] { "PELBERAPCD", "PELBERAPCDPLANTPROJECTSETUP" },
                         PELBERAPlantClashDetectionCommands.GetACPCommandsList(new List<string>(), false).OrderBy(n => n));
        }
    }
}
