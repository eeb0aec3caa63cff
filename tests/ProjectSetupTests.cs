/*
 * Tests for the plug-in's project setup command, the miscellaneous-files events and the creation
 * of special table columns. RunSetup drives the modal setup dialog without a user: a WinForms
 * timer polls the open forms every 50 ms, then fills in the property name and clicks a button once
 * the dialog appears. The setup test changes the insulation property name on the shared
 * SettingsManager singleton, so it restores the name in a finally block. The events test
 * subscribes to a static event and removes its handler afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.BelvoVia.Project;
using FenroNor.PlantClashDetection;
using FenroNor.PlantProjectConfig;
using Xunit;
using BelvoViaTools = FenroNor.BelvoVia.BelvoVia;
using PlantProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace PlantClashDetection.Tests
{
    public class ProjectSetupTests
    {
        /// <summary>
        /// Types the command; while its dialog is shown, enters the property name and clicks the button.
        /// </summary>
        private static void RunSetup(string propertyName, string buttonName)
        {
            // The timer has to exist before the command is sent, because the dialog is shown while
            // that command runs and nothing else in the test can reach it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    PlantProjectSetupDialog dialog = Application.OpenForms.OfType<PlantProjectSetupDialog>().FirstOrDefault();
                    if (dialog != null)
                    {
                        // Stopping first keeps a later tick from typing into and clicking the same
                        // dialog, or a later one, a second time.
                        timer.Stop();
                        // Find with true searches nested containers as well, and the [0] index
                        // throws if the control name is not present.
                        dialog.Controls.Find("_insulationThicknessPropertyNameTxtBox", true)[0].Text = propertyName;
                        ((Button)dialog.Controls.Find(buttonName, true)[0]).PerformClick();
                    }
                };
                timer.Start();
                // The arguments activate the document, leave inactive documents alone and suppress
                // echoing the command.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PelberaPCDPlantProjectSetup\n", true, false, false);
            }
        }

        [Fact]
        public void APropertyNameConfirmedWithOkMakesItTheInsulationAndCancelLeavesTheOldName()
        {
            // The test expects the box W to clash with pipe P only when the pipe's Lagging value
            // is counted as insulation thickness.
            const string drawing = "pipe P P-1 - 0 0 0 100 0 0 20 Lagging=\"10\"\nbox W 0 15 -50 100 40 50\n";
            var options = new ClashOptions { ConsiderInsulation = true };
            try
            {
                TestHost.Open(drawing);
                // Cancel must keep the previous property name, so Lagging is not read as
                // insulation and no clash is found.
                RunSetup("Lagging", "_cancelBtn");
                Assert.Empty(TestHost.Find(drawing, options));

                // OK stores Lagging as the insulation property, and with insulation considered
                // exactly one clash is expected.
                RunSetup("Lagging", "_okBtn");
                Assert.Single(TestHost.Find(drawing, options));
            }
            finally
            {
                // This runs even when an assert fails, so later tests do not find insulation read
                // from Lagging.
                SettingsManager.Instance.PCDSettings.InsulationThicknessPropertyName = "InsulationThickness";
            }
        }

        [Fact]
        public void FilesInMiscEventsReachASubscriberWithTheNamesAndTheFlagButBlankOnesRaiseNothing()
        {
            var received = new List<FilesInMiscEventArgs>();
            BelvoViaTools.FilesInMiscEventHandler handler = (sender, e) => received.Add(e);
            BelvoViaTools.FilesInMiscEvent += handler;
            try
            {
                BelvoViaTools.RaiseAddFilesInMiscEvent("a.dwg");
                BelvoViaTools.RaiseRemoveFilesFromMiscEvent(new List<string> { "b.dwg", "c.dwg" });
                // A whitespace-only name and, on the next line, an empty list are both expected to
                // raise no event.
                BelvoViaTools.RaiseAddFilesInMiscEvent(" ");
                BelvoViaTools.RaiseRemoveFilesFromMiscEvent(new List<string>());
            }
            finally
            {
                // The event is static, so without removing the handler it would keep collecting
                // into this list during later tests.
                BelvoViaTools.FilesInMiscEvent -= handler;
            }

            // Only the first two calls count, which shows that blank input is dropped before the
            // event is raised.
            Assert.Equal(2, received.Count);
            Assert.Equal(new[] { "a.dwg" }, received[0].FileNames);
            Assert.False(received[0].Remove);
            Assert.Equal(new[] { "b.dwg", "c.dwg" }, received[1].FileNames);
            Assert.True(received[1].Remove);
        }

        [Fact]
        public void SpecialColumnsAreReadOnlyAndOnlyTheKnownOnesHidden()
        {
            var table = new PnPTable();
            // Creates the column on the shared table and checks its type, its length and the
            // attribute strings; a missing attribute reads as null.
            void Check(string name, System.Type type, int length, string hidden)
            {
                BelvoViaTools.CreateSpecialColumn(table, name);
                Assert.Equal(type, table.Columns[name].DataType);
                Assert.Equal(length, table.Columns[name].Length);
                Assert.Equal("TRUE", table.GetColumnAttribute(name, "ISREADONLY"));
                Assert.Equal(hidden, table.GetColumnAttribute(name, "ISHIDDEN"));
            }

            Check("PT_ObjectType", typeof(string), 25, "TRUE");
            Check("PSD_IsSegmentBreaker", typeof(bool), 10, "TRUE");
            // Description is expected to be read-only without being hidden.
            Check("Description", typeof(string), 255, null);
        }
    }
}
