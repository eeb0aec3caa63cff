/*
 * Drives MainForm through TestHost.WithWindow on drawings that TestHost opens, and checks its
 * texts, its filtering and its layer commands. Private controls are read through TestHost.Field,
 * and handlers are run through TestHost.Call. The clash list is put into the private _clashes
 * field by reflection before a radio button is checked, and checking the button lists those
 * clashes. Texts and Controls walk menus and control trees recursively, so nested items are
 * included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;
using FenroNor.PlantClashDetection;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace PlantClashDetection.Tests
{
    public class MainFormTests
    {
        private static IEnumerable<string> Texts(ToolStripItemCollection items)
        {
            return items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i.Text }.Concat(Texts(i.DropDownItems)));
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        [Fact]
        public void TheWindowTakesEveryTextFromTheResourcesAndIsDisabledWhileTheLicenceIsRefused()
        {
            var resourceTexts = PlantToolsResources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true)
                                                   .Cast<DictionaryEntry>().Select(e => e.Value).ToList();
            TestHost.Open(TestHost.CrossingBoxes);

            TestHost.WithWindow(form =>
            {
                var texts = Texts(form.MainMenuStrip.Items)
                    .Concat(Texts(TestHost.Field<ContextMenuStrip>(form, "_clashContextMenuStrip").Items))
                    .Concat(Controls(form).Where(c => (c is ButtonBase || c is Label) && c.Name != "_countLbl").Select(c => c.Text))
                    .Concat(TestHost.Field<ListView>(form, "_clashesListView").Columns.Cast<ColumnHeader>().Select(c => c.Text))
                    .ToList();
                // 32 is the number of texts gathered from the menus, the context menu, buttons,
                // labels and column headers. _countLbl is left out because it shows a number.
                Assert.Equal(32, texts.Count);
                // Each text must occur among the invariant resource values, so a caption written
                // into the form fails here.
                Assert.All(texts, text => Assert.Contains(text, resourceTexts));
                Assert.Equal(string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion),
                             TestHost.Field<ToolStripStatusLabel>(form, "_toolStripStatusLbl").Text);

                // The test expects the search button, the main panel and the project setup item to
                // be disabled in this host.
                Assert.False(TestHost.Field<Button>(form, "_findClashesBtn").Enabled);
                Assert.False(TestHost.Field<Control>(form, "_mainTableLayoutPanel").Enabled);
                Assert.False(TestHost.Field<ToolStripMenuItem>(form, "_plantProjectSetupToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void TheFilterListsAllValidOrIgnoredClashesAndIgnoringInValidModeTakesTheRowOut()
        {
            var ids = TestHost.Open(TestHost.CrossingBoxes + "box C 8 8 8 20 20 20\n").Editor.SelectAll().Value.GetObjectIds();
            // ids 0 and 1 are A and B. C overlaps both, so of the three clashes only A+B starts as
            // ignored.
            Manager.Instance.ClashMng.IgnoreClashBetween(ids[0], ids[1]);
            List<ClashInfoTag> clashes = Manager.Instance.ClashMng.GetCurrentDrawingClashes(new ClashOptions());

            TestHost.WithWindow(form =>
            {
                typeof(MainForm).GetField("_clashes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, clashes);
                var list = TestHost.Field<ListView>(form, "_clashesListView");
                void Show(string radioButton, int count)
                {
                    TestHost.Field<RadioButton>(form, radioButton).Checked = true;
                    Assert.Equal(count, list.Items.Count);
                    Assert.Equal(count.ToString(), TestHost.Field<Label>(form, "_countLbl").Text);
                }

                // Valid is shown last so that the ignore below acts in that view.
                Show("_ignoredRadioBtn", 1);
                Show("_allRadioBtn", 3);
                Show("_validRadioBtn", 2);

                list.Items[0].Selected = true;
                TestHost.Call(form, "OnIgnoreToolStripMenuItem_Click");

                // The ignored row leaves the valid view, and the clash object itself changes
                // state, which makes two ignored clashes.
                Assert.Equal(1, list.Items.Count);
                Assert.Equal(2, clashes.Count(c => c.ClashState == ClashState.Ignored));
            });
        }

        [Fact]
        public void ZoomAndLayerShowsOnlyThePairsLayersHighlightsItAndZoomsAlsoUnderACommaCulture()
        {
            // Moving B's corner to 5.25 gives fractional coordinates. Under de-DE these would
            // print with a decimal comma and break the comma-separated points parsed below. C lies
            // apart from the others, so layer C is among the layers turned off.
            TestHost.Open(TestHost.CrossingBoxes.Replace(" 5 5 5 ", " 5.25 5.25 5.25 ") + "box C 100 0 0 110 10 10\n");
            List<ClashInfoTag> clashes = Manager.Instance.ClashMng.GetCurrentDrawingClashes(new ClashOptions());
            var output = new StringWriter();
            TextWriter console = Console.Out;
            CultureInfo culture = CultureInfo.CurrentCulture;

            TestHost.WithWindow(form =>
            {
                typeof(MainForm).GetField("_clashes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, clashes);
                TestHost.Field<RadioButton>(form, "_validRadioBtn").Checked = true;
                TestHost.Field<ListView>(form, "_clashesListView").Items[0].Selected = true;
                // The console writer and the culture are swapped only around the two handlers and
                // restored in finally, because both are process-wide.
                Console.SetOut(output);
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    TestHost.Call(form, "OnZoomLayerToolStripMenuItem_Click");
                    TestHost.Call(form, "OnRestoreLayersToolStripMenuItem_Click");
                }
                finally
                {
                    Console.SetOut(console);
                    CultureInfo.CurrentCulture = culture;
                }
            });

            string[] lines = output.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Zoom to layer first turns off the layers that are not in the pair, 0 and C, then
            // highlights two objects and zooms. Restore turns the same layers back on.
            Assert.Equal(new[] { "Layer 0 off", "Layer C off", "Highlight 1", "Highlight 2" }, lines.Take(4));
            string[] words = lines[4].Split(' ');
            Assert.Equal("Command: _.ZOOM _W", string.Join(" ", words.Take(3)));
            Point3d[] corners = words.Skip(3).Select(w => new Point3d(w.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())).ToArray();
            Assert.Equal(2, corners.Length);
            // The midpoint of the two window corners must equal the clash's ZoomCenter within
            // 1e-9.
            Assert.True((corners[0] + (corners[1] - corners[0]) / 2 - clashes[0].ClashInfo.ZoomCenter).Length < 1e-9);
            Assert.Equal(new[] { "Layer 0 on", "Layer C on" }, lines.Skip(5));
        }
    }
}
