// Stand-in for AutoCAD's drawing files (not the real API): reads the stand-in drawing format (README,
// "Stand-in drawing file") into a Database, with the Plant 3D objects, data-link rows and relationships.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.AutoCAD.ApplicationServices
{
    static class DrawingReader
    {
        const string LineGroupRel = "P3dLineGroupPartRelationship", ConnectionRel = "P3dPartConnection";

        /// <summary>
        /// Reads this text format line by line, not a DWG file as AutoCAD's DocumentCollection.Open
        /// does. A bad or short line, a block without end or an unknown block throws
        /// FormatException with the path (and line number), so no Database is returned.
        /// </summary>
        internal static Database Read(string path)
        {
            var db = new Database(Path.GetFullPath(path));
            db.Relations[LineGroupRel] = new List<Dictionary<string, int>>();
            db.Relations[ConnectionRel] = new List<Dictionary<string, int>>();
            var blocks = new Dictionary<string, BlockTableRecord>(StringComparer.OrdinalIgnoreCase);
            var lineGroups = new List<(int Part, string Name)>();
            var connectors = new List<(Connector C, string Part1, string Part2, int Line)>();
            BlockTableRecord owner = null; // the block being defined, null for model space
            int rows = 0, lineNo = 0;
            List<string> t = null;

            double D(int i) => double.Parse(t[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            Point3d P(int i) => new Point3d(D(i), D(i + 1), D(i + 2));
            string Tag(int i) => t[i] == "-" ? "" : t[i];
            BlockTableRecord Block(string name)
            {
                if (!blocks.TryGetValue(name, out var b)) blocks[name] = b = db.Add(new BlockTableRecord { Name = name }, true);
                return b;
            }
            T Put<T>(T e, string layer) where T : Entity
            {
                db.Add(e);
                e.Layer = db.Layer(layer).Name;
                (owner?.Ids ?? db.ModelSpace).Add(e.ObjectId);
                return e;
            }
            T Plant<T>(T e, string layer, string cls, string tag) where T : Entity
            {
                Put(e, layer).RowId = ++rows;
                db.Rows[rows] = (e, cls, tag);
                return e;
            }
            void Props(Part part, int from)
            {
                for (int i = from; i < t.Count; i++)
                {
                    int eq = t[i].IndexOf('=');
                    if (eq <= 0) throw new FormatException("NAME=VALUE expected: " + t[i]);
                    string v = t[i].Substring(eq + 1);
                    part.PartSizeProperties.Values[t[i].Substring(0, eq)] = v.StartsWith("\"")
                        ? (object)v.Trim('"')
                        : double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (object)v;
                }
            }
            void LineGroup(int i) { if (t[i] != "-") lineGroups.Add((rows, t[i])); }

            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                int hash = raw.IndexOf('#');
                t = Regex.Matches(hash < 0 ? raw : raw.Substring(0, hash), "(?:\"[^\"]*\"|[^\\s\"])+").Cast<Match>().Select(m => m.Value).ToList();
                if (t.Count == 0) continue;
                try
                {
                    switch (t[0])
                    {
                        case "part": db.PartName = t[1] == "none" ? null : t[1]; break;
                        case "layer":
                            var layer = db.Layer(t[1]);
                            layer.Off = t.Contains("off");
                            layer.IsFrozen = t.Contains("frozen");
                            layer.IsHidden = t.Contains("hidden");
                            break;
                        case "block":
                            if (owner != null) throw new FormatException("block inside block " + owner.Name);
                            owner = Block(t[1]);
                            owner.Defined = true;
                            owner.IsFromExternalReference = t.Count > 2 && t[2] == "xref";
                            break;
                        case "end": owner = null; break;
                        case "box": Put(Solid3d.Box(P(2), P(5)), t[1]); break;
                        case "cylinder": Put(Solid3d.Cylinder(P(2), P(5), D(8)), t[1]); break;
                        case "insert":
                            Put(new BlockReference
                            {
                                BlockTableRecord = Block(t[2]).ObjectId,
                                Position = P(3),
                                Rotation = t.Count > 6 ? D(6) * Math.PI / 180 : 0,
                                ScaleFactors = t.Count > 9 ? new Scale3d(D(7), D(8), D(9)) : new Scale3d(1),
                            }, t[1]);
                            break;
                        case "pipe":
                            var pipe = Plant(new Pipe { StartPoint = P(4), EndPoint = P(7), OuterDiameter = D(10) }, t[1], "Pipe", Tag(2));
                            LineGroup(3);
                            Props(pipe, 11);
                            break;
                        case "asset":
                            var asset = Plant(new PipeInlineAsset { SymbolId = Block(t[5]).ObjectId, Ecs = Matrix3d.Displacement(P(6).GetAsVector()) }, t[1], t[2], Tag(3));
                            LineGroup(4);
                            int k = 9;
                            for (; k < t.Count && t[k] == "port"; k += 8)
                            {
                                var port = new Port { Name = "S" + (asset.Ports.Count + 1), Position = P(k + 1), Direction = P(k + 4).GetAsVector() };
                                port.Spec.Values["MatchingPipeOd"] = D(k + 7);
                                asset.Ports.Add(port);
                            }
                            Props(asset, k);
                            break;
                        case "equipment":
                            var eq = Plant(new Equipment { SymbolId = Block(t[4]).ObjectId, Ecs = Matrix3d.Displacement(P(5).GetAsVector()) }, t[1], t[2], Tag(3));
                            for (int i = 8; i < t.Count; i += 5)
                            {
                                if (t[i] != "nozzle") throw new FormatException("nozzle expected: " + t[i]);
                                eq.AllSubParts.Add(new NozzleSubPart { SymbolId = Block(t[i + 1]).ObjectId, Ecs = Matrix3d.Displacement(P(i + 2).GetAsVector()) });
                            }
                            break;
                        case "structure": Plant(new StructureMember { Min = P(2), Max = P(5) }, t[1], "StructureMember", ""); break;
                        case "connector": connectors.Add((Plant(new Connector(), "0", t[1], Tag(2)), t[3], t[4], lineNo)); break;
                        default: throw new FormatException("unknown line " + t[0]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    throw new FormatException($"{path}({lineNo}): " + (e is ArgumentOutOfRangeException ? "too few values" : e.Message), e);
                }
            }
            if (owner != null) throw new FormatException($"{path}: block {owner.Name} has no end");
            var undefined = blocks.Values.FirstOrDefault(b => !b.Defined);
            if (undefined != null) throw new FormatException($"{path}: block {undefined.Name} is not defined");

            // One line-group row per distinct name, after the rows of the Plant objects.
            var groupRows = new Dictionary<string, int>();
            foreach (var (part, name) in lineGroups)
            {
                if (!groupRows.TryGetValue(name, out int row)) { groupRows[name] = row = ++rows; db.Rows[row] = (null, "P3dLineGroup", name); }
                db.Relations[LineGroupRel].Add(new Dictionary<string, int> { ["Part"] = part, ["LineGroup"] = row });
            }
            // Connector C joining parts A and B: rows (Part1 = A, Part2 = C), (Part1 = C, Part2 = A), and so for B.
            foreach (var (c, part1, part2, line) in connectors)
                foreach (string tag in new[] { part1, part2 })
                {
                    int part = db.Rows.FirstOrDefault(r => r.Value.Tag == tag && r.Value.Obj != null && !(r.Value.Obj is Connector)).Key;
                    if (part == 0) throw new FormatException($"{path}({line}): no part tagged {tag}");
                    db.Relations[ConnectionRel].Add(new Dictionary<string, int> { ["Part1"] = part, ["Part2"] = c.RowId });
                    db.Relations[ConnectionRel].Add(new Dictionary<string, int> { ["Part1"] = c.RowId, ["Part2"] = part });
                }
            return db;
        }
    }
}
