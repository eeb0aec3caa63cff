/*
 * Runs the clash search on small text drawings through TestHost and checks which pairs come back,
 * how each side is named and which options drop pairs. LayerPairs turns each clash into its two
 * layer names, sorted and joined with a plus, and then sorts the list, so the expectations hold
 * whatever order the search reports. Pre-selection and cancelling go through the shared
 * Manager.Instance, and the last test checks the triangle test in MathUtils on its own.
 */
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using FenroNor.PlantClashDetection;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace PlantClashDetection.Tests
{
    public class ClashDetectionTests
    {
        /// <summary>
        /// The tests below expect this to hold boxes on layers A and B that overlap inside 5..10 on
        /// each axis.
        /// </summary>
        private const string CrossingBoxes = TestHost.CrossingBoxes;

        private static string[] LayerPairs(System.Collections.Generic.List<ClashInfoTag> clashes)
        {
            return clashes.Select(c => string.Join("+", new[] { c.ClashInfo.Entity1.Layer, c.ClashInfo.Entity2.Layer }.OrderBy(l => l)))
                          .OrderBy(p => p).ToArray();
        }

        [Fact]
        public void TwoCrossingBoxesGiveOneClashNamingBoth()
        {
            var clashes = TestHost.Find(CrossingBoxes + "box C 100 100 100 110 110 110");

            var clash = Assert.Single(clashes);
            Assert.Equal(ClashState.Valid, clash.ClashState);
            Assert.Equal(new[] { "A+B" }, LayerPairs(clashes));
            Assert.Equal("Solid", clash.ClashInfo.Entity1.Name);
            Assert.Equal("Solid", clash.ClashInfo.Entity2.Name);
            Point3d p = clash.ClashInfo.IntersectionPoint;
            foreach (double coordinate in new[] { p.X, p.Y, p.Z })
            {
                Assert.InRange(coordinate, 5 - 1e-6, 10 + 1e-6);
            }
        }

        [Fact]
        public void StructuralClashesAreIgnoredOnlyWithTheOption()
        {
            // S and T overlap in the cube 5..10.
            const string drawing = "structure S 0 0 0 10 10 10\nstructure T 5 5 5 15 15 15\n";

            Assert.Equal("StructureMember, 1", Assert.Single(TestHost.Find(drawing)).ClashInfo.Entity1.Name);
            Assert.Empty(TestHost.Find(drawing, new ClashOptions { IgnoreClashesBetweenStructuralObjects = true }));
        }

        [Fact]
        public void ClashesWithinOnePipelineGroupAreIgnoredOnlyWithTheOption()
        {
            // Pipes of diameter 20 run along x (A) and along y (B, C) at x 50 and 80. B and C each
            // cross A but stay 10 apart, and only A and B share group L1.
            const string drawing = "pipe A A L1 0 0 0 100 0 0 20\n" +
                                   "pipe B B L1 50 -50 0 50 50 0 20\n" +
                                   "pipe C C L2 80 -50 0 80 50 0 20\n";

            Assert.Equal(new[] { "A+B", "A+C" }, LayerPairs(TestHost.Find(drawing)));
            Assert.Equal(new[] { "A+C" }, LayerPairs(TestHost.Find(drawing, new ClashOptions { IgnoreClashesWithinPipeline = true })));
        }

        [Fact]
        public void InsulationReachingABoxClashesOnlyWithTheOption()
        {
            // With radius 10, the bare pipe P stops 5 short of W, which starts at y 15; insulation
            // of 10 takes it to y 20.
            const string drawing = "pipe P P-1 - 0 0 0 100 0 0 20 InsulationThickness=\"10\"\nbox W 0 15 -50 100 40 50\n" +
                                   // The same pipe and a valve in an attached drawing inserted 200 further in y.
                                   "block Empty\nend\nblock Site xref\n pipe Q Q-1 - 0 0 0 100 0 0 20 InsulationThickness=\"10\"\n" +
                                   " asset A Valve V-1 - Empty 150 0 0 port 140 0 0 1 0 0 20 port 160 0 0 -1 0 0 20 InsulationThickness=\"10\"\nend\n" +
                                   "insert I Site 0 200 0\nbox V 0 215 -50 100 240 50\nbox U 140 215 -50 160 240 50\n";

            Assert.Empty(TestHost.Find(drawing));
            // Xref contents keep their own layers. The valve's symbol Empty draws nothing, so the
            // valve reaches U only through insulation.
            Assert.Equal(new[] { "A+U", "P+W", "Q+V" }, LayerPairs(TestHost.Find(drawing, new ClashOptions { ConsiderInsulation = true })));
        }

        [Fact]
        public void PartsJoinedByAConnectorAreNotReported()
        {
            // P covers x 0..100 and Q covers 90..200, so they overlap until the connector joins A
            // and B.
            const string pipes = "pipe P A - 0 0 0 100 0 0 20\npipe Q B - 90 0 0 200 0 0 16\n";

            Assert.Single(TestHost.Find(pipes));
            Assert.Empty(TestHost.Find(pipes + "connector Connector C A B\n"));
        }

        [Fact]
        public void ObjectsOnFrozenOrHiddenLayersAreSkippedButNotOnLayersThatAreOff()
        {
            // The second crossing box moves to the frozen layer F. Only O, on a layer that is
            // merely off, should meet A.
            var clashes = TestHost.Find("layer F frozen\nlayer H hidden\nlayer O off\n" + CrossingBoxes.Replace(" B ", " F ") +
                                        "box H -5 -5 -5 5 5 5\nbox O 8 -5 8 20 5 20\n");

            Assert.Equal(new[] { "A+O" }, LayerPairs(clashes));
        }

        [Fact]
        public void APreSelectionLimitsTheCheck()
        {
            var doc = TestHost.Open(CrossingBoxes + "box C 8 8 8 20 20 20\n");
            var ids = doc.Editor.SelectAll().Value.GetObjectIds();
            // The test expects ids in drawing order, so this picks A and C and leaves B out.
            doc.Editor.SetImpliedSelection(new[] { ids[0], ids[2] });

            var clashes = Manager.Instance.ClashMng.GetCurrentDrawingClashes(new ClashOptions());

            Assert.Equal(new[] { "A+C" }, LayerPairs(clashes));
        }

        [Fact]
        public void InsertsNestedBlocksAndXrefsPlaceTheirSolidsAsAutoCadDoes()
        {
            // I1 turns Cube by 90 degrees and doubles it. Its 0..10 box becomes 0..20, the turn
            // sends x to minus y for x -20..0, and the move to 100 gives x 80..100. Outer turns
            // Cube the same way at 50, and I2 lifts it by 100 in y. The xref moves by 200 in x.
            var clashes = TestHost.Find(
                "block Cube\n box W 0 0 0 10 10 10\nend\n" +
                "insert I1 Cube 100 0 0 90 2 2 2\n" +                 // x 80..100, y 0..20, z 0..20
                "box P1 85 5 5 95 15 25\nbox Q 105 5 5 115 15 15\n" + // Q: where an unrotated insert would be
                "block Outer\n insert W Cube 50 0 0 90\nend\n" +
                "insert I2 Outer 0 100 0\n" +                         // x 40..50, y 100..110
                "box P2 45 105 5 60 120 20\n" +
                "block Site xref\n box X 0 0 0 10 10 10\n pipe XP - - 0 0 50 10 0 50 4\n structure XS 0 0 100 10 10 110\nend\n" +
                "insert I3 Site 200 0 0\n" +
                "box P3 205 5 5 215 15 15\nbox P4 205 -1 45 215 1 55\nbox P5 205 5 105 215 15 115\n");

            Assert.Equal(new[] { "I1+P1", "I2+P2", "P3+X", "P4+XP", "P5+XS" }, LayerPairs(clashes));
            // The dictionary is keyed by layer, so each layer must appear in one clash only. A
            // block insert is named as its reference, while an xref's box is named as its own
            // solid.
            var names = clashes.SelectMany(c => new[] { c.ClashInfo.Entity1, c.ClashInfo.Entity2 }).ToDictionary(e => e.Layer, e => e.Name);
            Assert.Equal("BlockReference", names["I1"]);
            Assert.Equal("BlockReference", names["I2"]);
            Assert.Equal("Solid", names["X"]);
        }

        [Fact]
        public void AnEquipmentNozzleCountsAsTheEquipmentLabelledByClassRowAndTag()
        {
            // The nozzle is placed at 100 50 50 and runs 50 along x. W starts at x 130, so it
            // meets the nozzle but not the body, which ends at x 100.
            var clashes = TestHost.Find("block Body\n box E 0 0 0 100 100 100\nend\n" +
                                        "block Noz\n cylinder E 0 0 0 50 0 0 10\nend\n" +
                                        "equipment E Tank T-1 Body 0 0 0 nozzle Noz 100 50 50\n" +
                                        "box W 130 30 30 200 70 70\n");

            var equipment = new[] { Assert.Single(clashes).ClashInfo.Entity1, clashes[0].ClashInfo.Entity2 }.Single(e => e.Layer == "E");
            Assert.Equal(EntityType.Equipment, equipment.EntityType);
            Assert.Equal("Tank, 1, T-1", equipment.Name);
        }

        [Fact]
        public void CancellingFromAProgressHandlerEndsInCanceledException()
        {
            // Cancelling on the first progress report must end the search with CanceledException
            // instead of a list.
            System.EventHandler<ProgressEventArgs> cancel = (sender, e) => Manager.Instance.ClashMng.CancelFindClashOperation();
            TestHost.Open(CrossingBoxes);
            Manager.Instance.ClashMng.ClashProgressEvent += cancel;
            try
            {
                Assert.Throws<CanceledException>(() => Manager.Instance.ClashMng.GetCurrentDrawingClashes(new ClashOptions()));
            }
            finally
            {
                // Manager.Instance is shared, so the handler is removed even on failure; otherwise
                // it would cancel later searches.
                Manager.Instance.ClashMng.ClashProgressEvent -= cancel;
            }
        }

        [Fact]
        public void ADrawingOfAnotherPartIsRefusedAndWithoutProjectTheListIsEmpty()
        {
            var ex = Assert.Throws<PcdException>(() => TestHost.Find("part Structure\n" + CrossingBoxes));
            Assert.Equal(PlantToolsResources.Msg_InvalidDwg, ex.Message);

            // Part none leaves no current project, which gives an empty list instead of an error.
            Assert.Empty(TestHost.Find("part none\n" + CrossingBoxes));
        }

        [Fact]
        public void TrianglesCrossOnlyThroughAnEdgeNotApartOrInParallelPlanes()
        {
            // flat lies in the plane z 0 with legs of 10 along x and y. Standing(x) stands in the
            // plane at that x, spanning y 1..3 and z -1..1.
            Point3d[] flat = { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(0, 10, 0) };
            Point3d[] Standing(double x) => new[] { new Point3d(x, 1, -1), new Point3d(x, 1, 1), new Point3d(x, 3, 1) };

            Assert.True(MathUtils.CheckTrianglesIntersection(Standing(1), flat, 1e-6, out IntersectionInfo info));
            // At x 1 the triangle's edges cross z 0 at (1, 1, 0) and (1, 2, 0), both inside flat.
            // The expected point is where the vertical edge pierces flat.
            Assert.Equal(new Point3d(1, 1, 0), info.IntersectionPoint);
            Assert.False(MathUtils.CheckTrianglesIntersection(Standing(20), flat, 1e-6, out info));
            Assert.Null(info);
            // Just outside the border: only a larger tolerance accepts it.
            Assert.False(MathUtils.CheckTrianglesIntersection(Standing(-0.001), flat, 1e-6, out info));
            Assert.True(MathUtils.CheckTrianglesIntersection(Standing(-0.001), flat, 1e-3, out info));
            Point3d[] above = flat.Select(p => p + new Vector3d(1, 1, 1)).ToArray();
            Point3d[] within = flat.Select(p => p + new Vector3d(1, 1, 0)).ToArray();
            // above lies in a parallel plane one unit up. within overlaps flat in the same plane,
            // and that does not count as a crossing either.
            Assert.False(MathUtils.CheckTrianglesIntersection(above, flat, 1e-3, out info));
            Assert.False(MathUtils.CheckTrianglesIntersection(within, flat, 1e-3, out info));
        }
    }
}
