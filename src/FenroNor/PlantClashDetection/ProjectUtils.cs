/*
 * Wraps lookups in the Plant 3D data links of the current project's Piping part. Each helper
 * fetches that part's DataLinksManager afresh, maps a drawing ObjectId to its row id, and then
 * queries relationships or properties by row. Any failure, whether a missing part, a missing row
 * or a thrown exception, ends in a neutral result: 0 for row ids, null for strings and false for
 * the connection test. Row id 0 is the not-found marker throughout, and TryFindRowId is the shared
 * step that produces it.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Specialized;
namespace FenroNor.PlantClashDetection
{
    internal class ProjectUtils
    {
        /// <summary>
        /// Compared case-insensitively against an entity's DXF class name to recognise connector
        /// objects.
        /// </summary>
        internal const string AcppConnectorDxfName = "ACPPCONNECTOR";
        internal const string Piping = "Piping";
        /// <summary>
        /// Relationship type names and role names used as string keys in the PnP database
        /// relationship queries below.
        /// </summary>
        const string P3dLineGroupPartRelationship = "P3dLineGroupPartRelationship";
        const string PartRole = "Part";
        const string LineGroupRole = "LineGroup";
        const string Part1Role = "Part1";
        const string Part2Role = "Part2";
        const string P3dPartConnectionRelationship = "P3dPartConnection";
        const string MatchingPipeOd = "MatchingPipeOd";


        /// <summary>
        /// Returns null when the current project has no Piping part. Contains is checked first, so
        /// the indexer is only used with a known part name.
        /// </summary>
        internal static DataLinksManager GetPipingDataLinksManager()
        {
            var currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            if (currentProject.ProjectParts.Contains(Piping))
            {
                Project prj = currentProject.ProjectParts[Piping];
                return prj?.DataLinksManager;
            }
            return null;

        }

        /// <summary>
        /// Works in two steps: it finds the pipe's row id, then follows the line group relationship
        /// with the pipe in the Part role and returns the first LineGroup row. For example, a pipe
        /// with row 57 linked to line group row 12 gives 12. No row, no link or any exception gives
        /// 0, and when several line groups are linked only the first is returned.
        /// </summary>
        internal static int GetLineGroupRowId(ObjectId pipeId)
        {
            var mng = GetPipingDataLinksManager();
            if (mng != null)
            {
                PnPDatabase db = mng.GetPnPDatabase();
                if (db != null)
                {
                    try
                    {
                        var rt = db.RelationshipTypes[P3dLineGroupPartRelationship];
                        int rowId = TryFindRowId(mng, pipeId);
                        if (rowId != 0)
                        {
                            int[] lgLst = rt.FindRelatedRows(new System.Collections.Generic.KeyValuePair<string, int>(PartRole, rowId), LineGroupRole);
                            if (lgLst != null && lgLst.Length != 0)
                            {
                                return lgLst[0];
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Central row lookup: a null manager and any exception from FindAcPpRowId both yield 0, so
        /// callers test for 0 instead of catching.
        /// </summary>
        internal static int TryFindRowId(DataLinksManager mng, ObjectId objId)
        {
            if (mng == null)
            {
                return 0;
            }
            try
            {
                return mng.FindAcPpRowId(objId);
            }
            catch (Exception)
            {
                //do nothing
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 when there is no Piping part or no linked row.
        /// </summary>
        internal static int GetPipingObjectRowId(ObjectId objId)
        {
            var mng = GetPipingDataLinksManager();
            if (mng != null)
            {
                return TryFindRowId(mng, objId);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when there is no Piping part or the lookup throws.
        /// </summary>
        internal static string GetPipingObjectClassName(ObjectId objId)
        {
            var mng = GetPipingDataLinksManager();
            if (mng != null)
            {
                try
                {
                    return mng.GetObjectClassname(objId);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        internal static string GetPipingObjectTag(ObjectId objId)
        {
            var mng = GetPipingDataLinksManager();
            if (mng != null)
            {
                try
                {
                    int rowId = TryFindRowId(mng, objId);
                    if (rowId != 0)
                    {
                        // Only the Tag property is requested, so the first returned value is the
                        // tag. The result is null when the object has no row or nothing comes
                        // back.
                        StringCollection attrSC = new StringCollection() { "Tag" };
                        var props = mng.GetProperties(rowId, attrSC, true);
                        if (props != null && props.Count > 0)
                        {
                            return props[0];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Tests for a link through a connector. Rows related to part1 are mapped back to drawing
        /// objects in db, and for each object whose DXF class is the connector class, its own
        /// related rows are searched for part2's row. For example, part1 row 10 relates to
        /// connector row 30, and row 30 relates to row 20, which is part2's row, so the result is
        /// true. A relationship between the two parts alone, with no connector object in between,
        /// is not checked; any exception gives false.
        /// </summary>
        internal static bool ArePartsConnected(ObjectId part1, ObjectId part2, Database db)
        {
            var mng = GetPipingDataLinksManager();
            if (mng != null)
            {
                PnPDatabase pnpDb = mng.GetPnPDatabase();
                if (pnpDb != null)
                {
                    try
                    {
                        // Contains guards the indexer, so a project without this relationship type
                        // simply returns false.
                        if (pnpDb.RelationshipTypes.Contains(P3dPartConnectionRelationship))
                        {
                            var rt = pnpDb.RelationshipTypes[P3dPartConnectionRelationship];
                            int rowId1 = TryFindRowId(mng, part1);
                            int rowId2 = TryFindRowId(mng, part2);
                            if (rowId1 != 0 && rowId2 != 0)
                            {
                                int[] connector2Lst = rt.FindRelatedRows(new System.Collections.Generic.KeyValuePair<string, int>(Part1Role, rowId1), Part2Role);
                                if (connector2Lst != null && connector2Lst.Length != 0)
                                {
                                    foreach (var c2rowId in connector2Lst)
                                    {
                                        //find parts which connected with part1 and try if thes parts are connectors
                                        var ids = mng.FindAcPpObjectIds(c2rowId);
                                        // One row can map to several drawing objects; each is
                                        // converted to an ObjectId in db and tested.
                                        foreach (var id in ids)
                                        {
                                            ObjectId c1 = mng.MakeAcDbObjectId(id, db);
                                            // Null ids are skipped, and only connector objects
                                            // lead to the second lookup.
                                            if (!c1.IsNull && IsPnP3dConnector(c1))
                                            {
                                                int c1RowId = TryFindRowId(mng, c1);

                                                int[] opLst = rt.FindRelatedRows(new System.Collections.Generic.KeyValuePair<string, int>(Part1Role, c1RowId), Part2Role);
                                                foreach (var opId in opLst)
                                                {
                                                    if (opId == rowId2)
                                                    {
                                                        return true;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                }
            }
            return false;
        }

        internal static bool IsPnP3dConnector(ObjectId id)
        {
            return AcppConnectorDxfName.Equals(id.ObjectClass.DxfName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns 0.0 when the MatchingPipeOd property is absent or its value is not a boxed
        /// double, so a value stored as an int, say 100, still yields 0.0.
        /// </summary>
        internal static double GetMatchingPipeOD(SpecPort port)
        {
            var res = 0.0;
            if (port.PropNames.Contains(MatchingPipeOd))
            {
                object val = port.PropValue(MatchingPipeOd);
                if (val is double)
                {
                    res = (double)val;
                }
            }
            return res;
        }

        /// <summary>
        /// True only when the document belongs to the current project and its part name is Piping;
        /// the project name output is discarded.
        /// </summary>
        internal static bool DoesDocumentBelongToCurrentProjectPipingPart(Document doc)
        {
            return PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string strPartName, out string strProjectName)
                == DwgProject.CurrentProject
                && strPartName == ProjectUtils.Piping;
        }
    }
}
