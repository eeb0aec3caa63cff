/*
 * Finds interference between 3D solids, plant parts and structure members in the active drawing.
 * FindClashes runs a fixed sequence. It gathers candidates from the pickfirst selection, or from
 * the whole drawing, following attached drawings. It turns each candidate into per-face triangle
 * meshes in world coordinates, keeps those faces sorted by minimum X, sweeps the pairs whose
 * bounding boxes overlap, and tests their triangles. The face meshes in m_subentitiesList are the
 * shared state of every stage. Pairs of connected parts, and optionally pairs within one pipeline
 * line group, are removed afterwards. Progress goes out through ClashProgressEvent, and Canceled
 * is polled between steps.
 */
using FenroNor.BelvoVia;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// One instance serves one document and one set of options. FindClashes clears the shared lists
    /// and progress counters at its start, so the instance can be run again.
    /// </summary>
    class ClashFinder
    {
        #region Members

        /// <summary>
        /// Supplies the editor used for selection, UCS and progress, and the database that every
        /// transaction here is started on.
        /// </summary>
        private readonly Document m_doc;
        /// <summary>
        /// Running progress from 0 to 100. It is raised in steps: 2 and 5 during gathering, a
        /// 50-point share for exploding, a 40-point share for the sweep, and 100 at the end.
        /// </summary>
        private double m_progressPercent;
        /// <summary>
        /// Each object's share of the 50 exploding points. With 10 candidates it is 5.0 per object.
        /// </summary>
        private double m_blockExplosionPercent;
        /// <summary>
        /// Total points spread over the pair sweep in CheckClashes.
        /// </summary>
        private double m_clashDetectionPercent;
        /// <summary>
        /// Distance tolerance handed to the triangle intersection test. It is derived from the
        /// deviation in the constructor.
        /// </summary>
        private readonly double m_delta;
        /// <summary>
        /// All tessellated faces, kept in ascending order of MinPoint X by AddSubentity.
        /// CheckClashes relies on that order to stop its inner loop early.
        /// </summary>
        private readonly List<SubentityInfo> m_subentitiesList = new List<SubentityInfo>();
        /// <summary>
        /// One record per exploded parent object. Every face's ParentEntity points into this list.
        /// </summary>
        private readonly List<EntityInfo> m_entitiesList = new List<EntityInfo>();
        /// <summary>
        /// This default instance is replaced by the constructor argument.
        /// </summary>
        private readonly ClashOptions m_clashOptions = new ClashOptions();

        /// <summary>
        /// Part size property that gives an inline asset's bend radius. When the radius is
        /// positive, the insulation is revolved rather than lofted.
        /// </summary>
        private const string CurveRadiusProperty = "CurveRadius";

        #endregion

        #region Events

        /// <summary>
        /// Raised with the current percentage each time progress advances.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ClashProgressEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Checked between objects, faces and clash filtering. When it is set, the run is abandoned
        /// by throwing CanceledException out of FindClashes.
        /// </summary>
        public bool Canceled { get; set; }
        #endregion

        #region Constructors

        public ClashFinder(ClashOptions clashSettings, Document doc)
        {
            this.m_doc = doc;
            this.m_clashOptions = clashSettings;
            // A coarser deviation keeps fewer significant digits. With Deviation 5: 7 - 3 = 4
            // digits, so m_delta = 1e-4. With Deviation 0 it is 1e-7. The cast truncates, so
            // Deviation 4 gives 7 - 2.4 = 4.6, which becomes 4.
            int significantDigits = (int)(7 - (clashSettings.Deviation * 0.6));
            this.m_delta = Math.Pow(10, -significantDigits);
        }

        #endregion

        #region Public Functions

        public List<ClashInfo> FindClashes()
        {
            // Clear the state left by an earlier run, so that faces and progress from it do not
            // leak into this one.
            this.m_subentitiesList.Clear();
            this.m_entitiesList.Clear();
            this.m_progressPercent = 0;
            this.m_blockExplosionPercent = 0;
            this.m_clashDetectionPercent = 0;

            List<ClashInfo> clashesList = new List<ClashInfo>();
            try
            {
                this.m_progressPercent = 2;
                this.RaiseProgressEvent();
                // Passing true also gathers the contents of attached drawings.
                List<ObjectInfo> objectsForClashCheck = GetObjectsForClashDetection(true);

                if(Canceled)
                {
                    throw new CanceledException();
                }

                // Fewer than two objects cannot clash. The finally block still reports 100
                // percent.
                if(objectsForClashCheck.Count < 2)
                    return clashesList;

                this.m_progressPercent = 5;
                this.RaiseProgressEvent();

                // Splits the 50 exploding points evenly. Each Handle method adds this amount once
                // per object.
                this.m_blockExplosionPercent = 50.0 / objectsForClashCheck.Count;
                this.m_clashDetectionPercent = 40;

                // The order matters. Exploding fills the face list, CheckSolidFaces then splits
                // quads so each becomes two triangles, and only after that can CheckClashes test
                // triangles.
                ExplodeEntities(objectsForClashCheck);

                CheckSolidFaces();
                clashesList = CheckClashes();

                // Parts that are joined touch by design, so those pairs are removed. Decrementing
                // j after RemoveAt keeps the next item from being skipped. Both argument orders
                // are tried because the connection check is asked in each direction.
                for (int j = 0; j < clashesList.Count; j++)
                {
                    if (Canceled)
                    {
                        throw new CanceledException();
                    }

                    ClashInfo clashInfo = clashesList[j];
                    if (ProjectUtils.ArePartsConnected(clashInfo.Entity1.Id, clashInfo.Entity2.Id, this.m_doc.Database) || ProjectUtils.ArePartsConnected(clashInfo.Entity2.Id, clashInfo.Entity1.Id, this.m_doc.Database))
                    {
                        clashesList.RemoveAt(j);
                        j--;
                    }
                }

                // Optional filter: it removes pairs whose parts both belong to the same pipeline
                // line group.
                if (this.m_clashOptions.IgnoreClashesWithinPipeline)
                {
                    if (Canceled)
                    {
                        throw new CanceledException();
                    }

                    RemoveClashesInsidePipelineGroup(clashesList);
                }
            }
            finally
            {
                try
                {
                    // Releases the vertex collections of every face. It runs on success, on cancel
                    // and on error. Any failure while releasing is swallowed so that the final
                    // progress report still happens.
                    foreach(SubentityInfo info in this.m_subentitiesList)
                    {
                        if(info.Vertices != null)
                        {
                            info.Vertices.Dispose();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Reports completion even when the run was canceled or failed.
                this.m_progressPercent = 100;
                RaiseProgressEvent();
            }

            return clashesList;
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// The name of the part size property that holds insulation thickness comes from the shared
        /// settings, not from the clash options.
        /// </summary>
        private string InsulationThicknessPropertyName
        {
            get
            {
                return Manager.Instance.Settings.InsulationThicknessPropertyName;
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers, and then also skips the message pump.
        /// </summary>
        private void RaiseProgressEvent()
        {
            if (this.ClashProgressEvent != null)
            {
                ProgressEventArgs eventArgs = new ProgressEventArgs(this.m_progressPercent);
                this.ClashProgressEvent(this, eventArgs);

                // Pumps pending Windows Forms messages so that the progress display can repaint.
                // Handlers that change Canceled can also run during the long loops.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns the candidates as ObjectInfo records. Top-level objects have an empty position
        /// chain. Objects found inside attached drawings carry the chain of insert transforms that
        /// leads to them.
        /// </summary>
        private List<ObjectInfo> GetObjectsForClashDetection(bool includeXRefs)
        {
            // Layer visibility cache for this call only. Each layer is looked up once however many
            // entities sit on it.
            Dictionary<ObjectId, bool> layerHiddenOrFrozenStatus = new Dictionary<ObjectId, bool>();

            // Uses the pickfirst set if the user selected something before running. Otherwise the
            // whole drawing is used.
            PromptSelectionResult selRes = this.m_doc.Editor.SelectImplied();
            if ((selRes == null) || (selRes.Value == null) || (selRes.Value.Count == 0))
            {
                selRes = this.m_doc.Editor.SelectAll();
            }

            // Returns an empty list when the selection failed, for example when nothing is found.
            // FindClashes then stops at its count check.
            if (selRes.Status != PromptStatus.OK)
                return new List<ObjectInfo>();

            ObjectIdCollection selectedObjIds = new ObjectIdCollection(selRes.Value.GetObjectIds());

            List <ObjectInfo> validReturnObjList = new List<ObjectInfo>();

            using (Transaction tr = this.m_doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId objId in selectedObjIds)
                {
                    Entity ent;
                    ent = tr.GetObject(objId, OpenMode.ForRead) as Entity;

                    if (ent != null)
                    {
                        BlockReference blkRef = ent as BlockReference;
                        if (blkRef != null)
                        {
                            // Entities on layers that are hidden or frozen are not checked for
                            // clashes.
                            if (IsLayerHiddenOrFrozen(layerHiddenOrFrozenStatus, ent.LayerId, tr))
                            {
                                continue;
                            }

                            // An attached drawing is not a candidate itself. Its contents are
                            // walked instead, starting a new position chain at this insert.
                            if (IsExternalReference(tr, blkRef) && includeXRefs)
                            {
                                CollectExternalRefObjects(blkRef, validReturnObjList, new List<PositionInfo>());
                            }
                            else
                            {
                                // An ordinary block reference becomes one candidate. Its nested
                                // solids are expanded later in HandleBlockReference.
                                validReturnObjList.Add(new ObjectInfo(objId));
                            }
                        }
                        else if ((ent is Solid3d) || (ent is Equipment) || (ent is Pipe) || (ent is InlineAsset) || (IsStructure(ent)))
                        {
                            if (IsLayerHiddenOrFrozen(layerHiddenOrFrozenStatus, ent.LayerId, tr))
                            {
                                continue;
                            }

                            validReturnObjList.Add(new ObjectInfo(objId));
                        }
                    }
                }
            }

            return validReturnObjList;
        }

        /// <summary>
        /// Collects candidates from inside an attached drawing, recursing into nested attachments.
        /// posInfoList gains this insert's placement, and each collected object receives its own
        /// copy of the chain, from the outermost insert to the innermost.
        /// </summary>
        private void CollectExternalRefObjects(BlockReference extBlkRef, List<ObjectInfo> validObjList, List<PositionInfo> posInfoList)
        {
            // Fresh layer cache for this level. Layers of the attached drawing are separate
            // objects from the host's layers.
            Dictionary<ObjectId, bool> layerHiddenOrFrozenStatus = new Dictionary<ObjectId, bool>();

            PositionInfo pos = new PositionInfo(extBlkRef.Position, extBlkRef.Rotation, extBlkRef.Normal, extBlkRef.ScaleFactors);
            // This mutates the caller's list. The top-level call passes a new list, and recursive
            // calls pass a per-entity copy, so sibling chains are not shared.
            posInfoList.Add(pos);

            using (Transaction tr = this.m_doc.Database.TransactionManager.StartTransaction())
            {
                BlockTableRecord blkTableRec;
                blkTableRec = tr.GetObject(extBlkRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;

                if (blkTableRec != null)
                {
                    if (blkTableRec.IsFromExternalReference)
                    {
                        foreach (ObjectId extRefId in blkTableRec)
                        {
                            Entity ent;
                            ent = tr.GetObject(extRefId, OpenMode.ForRead) as Entity;

                            if (ent != null)
                            {
                                // A copy per entity, so that deeper recursion cannot change the
                                // chain that this object records.
                                List<PositionInfo> newPosInfoList = new List<PositionInfo>(posInfoList);
                                ObjectInfo objInfo = new ObjectInfo(extRefId, true);
                                objInfo.AddPositionInfo(newPosInfoList);

                                BlockReference innerBlkRef = ent as BlockReference;
                                if (innerBlkRef != null)
                                {
                                    if (IsLayerHiddenOrFrozen(layerHiddenOrFrozenStatus, ent.LayerId, tr))
                                    {
                                        continue;
                                    }

                                    if (IsExternalReference(tr, innerBlkRef))
                                    {
                                        // Nested attachment: it recurses with this entity's chain,
                                        // so the nested insert is appended after the outer ones.
                                        CollectExternalRefObjects(innerBlkRef, validObjList, newPosInfoList);
                                    }
                                    else
                                    {
                                        // A plain block inside an attached drawing becomes a
                                        // candidate that carries the attachment chain.
                                        validObjList.Add(objInfo);
                                    }
                                }
                                else if ((ent is Solid3d) || (ent is Equipment) || (ent is Pipe) || (ent is InlineAsset) || (IsStructure(ent)))
                                {
                                    if (IsLayerHiddenOrFrozen(layerHiddenOrFrozenStatus, ent.LayerId, tr))
                                    {
                                        continue;
                                    }

                                    validObjList.Add(objInfo);
                                }
                            }
                        }
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Memoizes the visibility of each layer id in the given dictionary. A repeated id is
        /// answered from the cache without opening the layer again.
        /// </summary>
        private static bool IsLayerHiddenOrFrozen(Dictionary<ObjectId, bool> layerHiddenOrFrozenStatus, ObjectId oid, Transaction tr)
        {
            if (layerHiddenOrFrozenStatus.ContainsKey(oid))
            {
                return layerHiddenOrFrozenStatus[oid];
            }

            bool isHiddenOrFrozen = AcadUtils.IsLayerHiddenOrFrozen(tr, oid);
            layerHiddenOrFrozenStatus[oid] = isHiddenOrFrozen;

            return isHiddenOrFrozen;
        }

        /// <summary>
        /// Dispatches each candidate to the handler for its type. The handlers create EntityInfo
        /// records and fill m_subentitiesList. All candidates are read in one transaction.
        /// </summary>
        private void ExplodeEntities(IEnumerable<ObjectInfo> validObjList)
        {
            // The current UCS is saved and replaced with world coordinates for the whole explode
            // pass. The finally block puts it back even if the pass is canceled or throws.
            Matrix3d acadCurUcs = this.m_doc.Editor.CurrentUserCoordinateSystem;
            this.m_doc.Editor.CurrentUserCoordinateSystem = Matrix3d.Identity;

            try
            {
                using (Transaction tr = this.m_doc.Database.TransactionManager.StartTransaction())
                {
                    foreach (ObjectInfo objInfo in validObjList)
                    {
                        // Cancel is checked once per candidate, before it is opened.
                        if (Canceled)
                        {
                            throw new CanceledException();
                        }

                        Entity ent;
                        ent = tr.GetObject(objInfo.Id, OpenMode.ForRead) as Entity;

                        if (ent != null)
                        {
                            if (ent is Solid3d)
                            {
                                HandleSolid(ent as Solid3d, objInfo);
                            }
                            else if (ent is BlockReference)
                            {
                                // Block references reach this point only if they are not attached
                                // drawings. Attachments were expanded into their contents during
                                // gathering.
                                HandleBlockReference(ent as BlockReference, objInfo);
                            }
                            else if (ent is Part)
                            {
                                if(ent is Equipment)
                                {
                                    HandleEquipment(ent as Equipment, objInfo);
                                }
                                else if(ent is Pipe)
                                {
                                    HandlePipe(ent as Pipe, objInfo);
                                }
                                else if(ent is PipeInlineAsset)
                                {
                                    // Parts are tested in a fixed order: equipment, then pipe,
                                    // then inline asset. A Part that is none of these gets no
                                    // EntityInfo and no faces.
                                    HandlePipeInlineAsset(ent as PipeInlineAsset, objInfo);
                                }
                            }
                            else if (IsStructure(ent))
                            {
                                HandleStructure(ent, objInfo);
                            }
                        }
                    }
                    tr.Commit();
                }
            }
            finally
            {
                this.m_doc.Editor.CurrentUserCoordinateSystem = acadCurUcs;
            }
        }

        /// <summary>
        /// Structure members are exploded and only the resulting solids are tessellated. Exploded
        /// pieces are disposed whether used or not. They are in the position of the member's own
        /// drawing, so only the chain of an attached drawing is passed.
        /// </summary>
        private void HandleStructure(Entity ent, ObjectInfo objInfo)
        {
            // Members are exploded rather than tessellated directly. Only the solids in the result
            // are used.
            DBObjectCollection exploded = new DBObjectCollection();
            ent.Explode(exploded);
            // The EntityInfo is created before the pieces are processed, so every face of the
            // member points to the member itself.
            EntityInfo parentEntityInfo = AddEntity(ent.ObjectId, EntityType.Structure, ent.Layer);
            foreach (DBObject obj in exploded)
            {
                if (obj is Solid3d)
                {
                    Solid3d blkSolid = (Solid3d)obj;
                    HandleBlockDefinitionSolid(parentEntityInfo, objInfo.PosList, blkSolid);
                }

                // Every exploded piece is disposed, solid or not. The faces already hold their own
                // vertex copies.
                obj.Dispose();
            }

            this.m_progressPercent += this.m_blockExplosionPercent;
            this.RaiseProgressEvent();
        }

        /// <summary>
        /// Equipment gets its body symbol placed by its own ECS. Each nozzle's symbol is placed by
        /// the equipment ECS and then by the nozzle ECS. All of these faces share one EntityInfo,
        /// so clashes between a body and its own nozzle are never reported.
        /// </summary>
        private void HandleEquipment(Equipment eq, ObjectInfo objInfo)
        {
            PositionInfo pos = new PositionInfo(eq.Ecs);
            List<PositionInfo> newPosInfoList = new List<PositionInfo>(objInfo.PosList) { pos };
            EntityInfo parentEntityInfo = AddEntity(eq.ObjectId, EntityType.Equipment, eq.Layer);

            HandleBlockDefinition(parentEntityInfo, newPosInfoList, eq.SymbolId);

            // The object's progress share is split over the body and every nozzle. With a 5-point
            // share and 3 nozzles, each step adds 1.25.
            double deltaProgress = this.m_blockExplosionPercent / (1 + eq.AllSubParts.Count);
            this.m_progressPercent += deltaProgress;
            this.RaiseProgressEvent();

            foreach (NozzleSubPart nozzle in eq.AllSubParts)
            {
                // The chain runs outer to inner: the attachment inserts, then the equipment, then
                // the nozzle. The nozzle ECS is applied first when the vertices are converted.
                List<PositionInfo> nozzlePosInfoList = new List<PositionInfo>(objInfo.PosList) { pos, new PositionInfo(nozzle.Ecs) };
                HandleBlockDefinition(parentEntityInfo, nozzlePosInfoList, nozzle.SymbolId);
                this.m_progressPercent += deltaProgress;
                this.RaiseProgressEvent();
            }
        }

        /// <summary>
        /// Adds optional insulation shells first, which are built in the asset's own drawing and so
        /// take only the chain of an attached drawing. Then it tessellates the symbol under the
        /// asset's ECS.
        /// </summary>
        private void HandlePipeInlineAsset(PipeInlineAsset pipeInlineAsset, ObjectInfo objInfo)
        {
            PositionInfo posInfo = new PositionInfo(pipeInlineAsset.Ecs);
            List<PositionInfo> newPosInfoList = new List<PositionInfo>(objInfo.PosList) { posInfo };
            EntityInfo parentEntityInfo = AddEntity(pipeInlineAsset.ObjectId, EntityType.PipeInlineAsset, pipeInlineAsset.Layer);

            // Thickness is read from the part size properties. A missing value or one that cannot
            // be parsed gives 0, and then no shell is built.
            parentEntityInfo.Insulation = this.GetInsulationPropertyValue(pipeInlineAsset);
            if (this.m_clashOptions.ConsiderInsulation && (parentEntityInfo.Insulation > 0))
            {
                IEnumerable<Entity> insulationBlks = null;
                try
                {
                    // Building the shell geometry can throw. The failure is reported with the
                    // part's row id and processing continues without insulation.
                    insulationBlks = CreatePipeInlineAssetInsulationBlock(pipeInlineAsset, parentEntityInfo.Insulation);
                }
                catch (Exception ex)
                {
                    EditorHelper.WriteMessage(string.Format("Failed to consider insulation for inline asset {0}. Error: {1}", ProjectUtils.GetPipingObjectRowId(pipeInlineAsset.Id), ex.Message));
                }

                if (insulationBlks != null)
                {
                    foreach (Entity insulationBlk in insulationBlks)
                    {
                        // The insulation entities are temporary and never added to the database.
                        // Each is tessellated and then disposed here.
                        HandleBlockDefinitionSolid(parentEntityInfo, objInfo.PosList, insulationBlk);
                        insulationBlk.Dispose();
                    }
                }
            }

            // The symbol is processed even when the insulation step failed.
            HandleBlockDefinition(parentEntityInfo, newPosInfoList, pipeInlineAsset.SymbolId);

            this.m_progressPercent += this.m_blockExplosionPercent;
            this.RaiseProgressEvent();
        }

        /// <summary>
        /// The pipe body comes from exploding the pipe, which yields solids in the pipe's own
        /// drawing, placed by the chain of an attached drawing. Insulation, when enabled and
        /// nonzero, is added as a lofted shell under the same EntityInfo.
        /// </summary>
        private void HandlePipe(Pipe pipe, ObjectInfo objInfo)
        {
            DBObjectCollection exploded = new DBObjectCollection();
            // The exploded pieces are temporary. Each one is disposed after its faces are read.
            pipe.Explode(exploded);

            EntityInfo parentEntityInfo = AddEntity(pipe.ObjectId, EntityType.Pipe, pipe.Layer);
            // The thickness is stored on the EntityInfo even when ConsiderInsulation is off.
            parentEntityInfo.Insulation = this.GetInsulationPropertyValue(pipe);

            if (this.m_clashOptions.ConsiderInsulation && (parentEntityInfo.Insulation > 0))
            {
                Entity insulationBlk = null;
                try
                {
                    // Failures are reported with the pipe's row id and do not stop the run.
                    insulationBlk = CreatePipeInsulationBlock(pipe, parentEntityInfo.Insulation);
                }
                catch (Exception ex)
                {
                    EditorHelper.WriteMessage(string.Format("Failed to consider insulation for pipe {0}. Error: {1}", ProjectUtils.GetPipingObjectRowId(pipe.Id), ex.Message));
                }

                if (insulationBlk != null)
                {
                    this.HandleBlockDefinitionSolid(parentEntityInfo, objInfo.PosList, insulationBlk);
                    insulationBlk.Dispose();
                }
            }

            foreach (DBObject obj in exploded)
            {
                if (obj is Solid3d)
                {
                    Solid3d blkSolid = (Solid3d)obj;
                    // Pipe body faces share the EntityInfo of the insulation shell. Both belong to
                    // one parent, so they are never tested against each other.
                    HandleBlockDefinitionSolid(parentEntityInfo, objInfo.PosList, blkSolid);
                }
                obj.Dispose();
            }

            this.m_progressPercent += this.m_blockExplosionPercent;
            this.RaiseProgressEvent();
        }

        /// <summary>
        /// The block's own insert transform is appended to the chain. Its definition's solids are
        /// then placed by that transform, followed by any attachment chain.
        /// </summary>
        private void HandleBlockReference(BlockReference blkRef, ObjectInfo objInfo)
        {
            PositionInfo posInfo = new PositionInfo(blkRef.Position, blkRef.Rotation, blkRef.Normal, blkRef.ScaleFactors);
            List<PositionInfo> newPosInfoList = new List<PositionInfo>(objInfo.PosList) { posInfo };
            EntityInfo parentEntityInfo = AddEntity(blkRef.ObjectId, EntityType.BlockReference, blkRef.Layer);

            // Nested blocks are handled by recursion inside HandleBlockDefinition.
            HandleBlockDefinition(parentEntityInfo, newPosInfoList, blkRef.BlockTableRecord);

            this.m_progressPercent += this.m_blockExplosionPercent;
            this.RaiseProgressEvent();
        }

        /// <summary>
        /// Walks one block definition. Solids found in it are placed by posInfoList. Each nested
        /// block reference extends a copy of the chain with its own insert transform and recurses
        /// into its definition. Definitions from attached drawings are skipped, because their
        /// contents were already gathered as separate candidates.
        /// </summary>
        private void HandleBlockDefinition(EntityInfo parentEntityInfo, List<PositionInfo> posInfoList, ObjectId blkDefId)
        {
            using (Transaction acTrans = this.m_doc.Database.TransactionManager.StartTransaction())
            {
                BlockTableRecord blkTableRec;
                blkTableRec = acTrans.GetObject(blkDefId, OpenMode.ForRead) as BlockTableRecord;

                if (blkTableRec != null)
                {
                    if (!blkTableRec.IsFromExternalReference)
                    {
                        foreach (ObjectId objId in blkTableRec)
                        {
                            // A fresh copy for each entity, so a nested insert added for one
                            // reference does not leak into the next entity.
                            List<PositionInfo> newPosInfoList = new List<PositionInfo>(posInfoList);
                            DBObject obj = acTrans.GetObject(objId, OpenMode.ForRead);

                            if (obj is BlockReference)
                            {
                                BlockReference blkRef = (BlockReference)obj;
                                Point3d blkPos = new Point3d();
                                double blkRotation = 0;
                                Vector3d blkNormal = new Vector3d();
                                double[] blkScale = new double[] { 1, 1, 1 };
                                // The insert data of the nested reference is read from its DXF
                                // record. Group 10 is the insertion point, 210 the extrusion
                                // normal, 50 the rotation, and 41–43 the scales. Values that are
                                // missing keep the defaults above: origin, zero rotation, unit
                                // scale and a zero normal.
                                ResultBuffer rb = SafeNativeMethods.EntGet(blkRef.Id);
                                // If no record is returned, the nested reference and everything
                                // under it are skipped.
                                if (rb != null)
                                {
                                    foreach (TypedValue value in rb)
                                    {
                                        switch (value.TypeCode)
                                        {
                                            case (int)DxfCode.XCoordinate:
                                                blkPos = (Point3d)value.Value;
                                                break;
                                            case (int)DxfCode.NormalX:
                                                Point3d p = (Point3d)value.Value;
                                                blkNormal = new Vector3d(p.X, p.Y, p.Z);
                                                break;
                                            case (int)DxfCode.Angle:
                                                blkRotation = (double)value.Value;
                                                break;
                                            case 41:
                                                blkScale[0] = (double)value.Value;
                                                break;
                                            case 42:
                                                blkScale[1] = (double)value.Value;
                                                break;
                                            case 43:
                                                blkScale[2] = (double)value.Value;
                                                break;
                                        }
                                    }

                                    rb.Dispose();
                                    PositionInfo blkPosInfo = new PositionInfo(blkPos, blkRotation, blkNormal, new Scale3d(blkScale));

                                    newPosInfoList.Add(blkPosInfo);
                                    // The recursion adds no progress. Only the top-level handler
                                    // advances it, once per object.
                                    HandleBlockDefinition(parentEntityInfo, newPosInfoList, blkRef.BlockTableRecord);
                                }
                            }
                            else if (obj is Solid3d)
                            {
                                Solid3d blkSolid = (Solid3d)obj;
                                // The definition's own chain is used here, not the copy. The copy
                                // only ever gains a nested reference's transform.
                                HandleBlockDefinitionSolid(parentEntityInfo, posInfoList, blkSolid);
                            }
                        }
                    }
                }
                acTrans.Commit();
            }
        }

        /// <summary>
        /// A top-level solid is already in its drawing's coordinates. Only the attachment chain, if
        /// there is one, is applied.
        /// </summary>
        private void HandleSolid(Entity solid3d, ObjectInfo objInfo)
        {
            EntityInfo parentEntityInfo = AddEntity(solid3d.ObjectId, EntityType.Solid, solid3d.Layer);
            HandleBlockDefinitionSolid(parentEntityInfo, objInfo.PosList, solid3d);

            this.m_progressPercent += this.m_blockExplosionPercent;
            this.RaiseProgressEvent();
        }

        /// <summary>
        /// Each face of the solid becomes its own SubentityInfo with its own triangles and bounding
        /// box. This lets the sweep skip faces that are far apart even when the whole solids
        /// overlap. All faces point to the same parent EntityInfo.
        /// </summary>
        private void HandleBlockDefinitionSolid(EntityInfo parentEntityInfo, List<PositionInfo> posInfoList, Entity solid3d)
        {
            // Face subentity indices are probed from 1 upward. The loop stops at the first index
            // that returns no face, and it never goes beyond 99, so a solid contributes at most 99
            // faces.
            for (int j = 1; j < 100; j++)
            {
                SubentityId subentId = new SubentityId(SubentityType.Face, j);
                FullSubentityPath subentPath = new FullSubentityPath(new ObjectId[] { solid3d.ObjectId }, subentId);
                Entity ent = solid3d.GetSubentity(subentPath);
                if (ent == null)
                {
                    break;
                }

                SubentityInfo subentInfo = new SubentityInfo(parentEntityInfo);
                ReadVerticesAndFaces(ent, subentInfo);

                // A face whose tessellation failed or came back empty is dropped. Its temporary
                // entity is still disposed below.
                if ((subentInfo.Vertices != null) && (subentInfo.Vertices.Count > 0))
                {
                    // The chain is stored outer to inner, so it is applied from the last entry
                    // back to the first. The innermost insert moves the points into its parent's
                    // space, and the outermost insert places them in world coordinates last.
                    for (int i = posInfoList.Count - 1; i >= 0; i--)
                    {
                        PositionInfo info = posInfoList[i];
                        for (int k = 0; k < subentInfo.Vertices.Count; k++)
                        {
                            subentInfo.Vertices[k] = MathUtils.ConvertPointToWCS(subentInfo.Vertices[k], info);
                        }
                    }
                    // The bounding box is computed after the transform, so the sweep compares
                    // world-space boxes.
                    ComputeMinAndMax(subentInfo);
                    AddSubentity(subentInfo);
                }
                ent.Dispose();
            }
        }

        private EntityInfo AddEntity(ObjectId objId, EntityType type, string layer)
        {
            EntityInfo info = new EntityInfo(objId, type, layer);
            this.m_entitiesList.Add(info);
            return info;
        }

        /// <summary>
        /// Inserts before the first face whose MinPoint X is strictly greater. Faces with equal X
        /// keep the order they were added in, and the list stays ascending. With X minima [1, 4, 4,
        /// 9] and a new face at 4, the new face goes at index 3. Each insert is a linear scan.
        /// </summary>
        private void AddSubentity(SubentityInfo subent)
        {
            int insertionIndex = -1;
            for (int i = 0; i < m_subentitiesList.Count; i++)
            {
                if (m_subentitiesList[i].MinPoint[0] > subent.MinPoint[0])
                {
                    insertionIndex = i;
                    break;
                }
            }

            if (insertionIndex == -1)
                insertionIndex = m_subentitiesList.Count;

            m_subentitiesList.Insert(insertionIndex, subent);
        }

        private static bool IsExternalReference(Transaction tr, BlockReference blkRef)
        {
            BlockTableRecord blkTableRec = tr.GetObject(blkRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;

            return (blkTableRec != null) && blkTableRec.IsFromExternalReference;
        }

        /// <summary>
        /// Tessellates one face with the chosen deviation. Vertices and a face list are taken from
        /// the captured shell data. On an exception the message is printed and Vertices stays null,
        /// which makes the caller drop the face.
        /// </summary>
        private void ReadVerticesAndFaces(Entity ent, SubentityInfo blkInfo)
        {
            using (CustomWorldDraw worldDraw = new CustomWorldDraw(this.m_clashOptions.Deviation))
            {
                try
                {
                    ent.WorldDraw(worldDraw);

                    blkInfo.Vertices = worldDraw.ShellData.GetPoints();
                    blkInfo.Faces = worldDraw.ShellData.GetFaces();
                }
                catch (Exception ex)
                {
                    EditorHelper.WriteMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Face lists are runs of a vertex count followed by that many vertex indices. The clash
        /// test only reads the first three indices of each run. For every quad [4, a, b, c, d], a
        /// triangle [3, a, d, c] is appended to cover the other half, so quad a, b, c, d is covered
        /// by a, b, c and a, d, c.
        /// </summary>
        private void CheckSolidFaces()
        {
            foreach (SubentityInfo subent in this.m_subentitiesList)
            {
                // The size is taken before the loop, so the triangles appended during the loop are
                // not visited again.
                int size = subent.Faces.Count;
                for (int i = 0; i < size; i++)
                {
                    if (subent.Faces[i] == 3)
                    {
                        // This skips the three indices. The loop's i++ then lands on the next
                        // count.
                        i += 3;
                    }
                    else if (subent.Faces[i] == 4)
                    {
                        subent.Faces.Add(3);
                        subent.Faces.Add(subent.Faces[i + 1]);
                        subent.Faces.Add(subent.Faces[i + 4]);
                        subent.Faces.Add(subent.Faces[i + 3]);

                        i += 4;
                    }
                    else
                    {
                        // Runs with any other count are reported but not stepped over. The loop
                        // moves forward one entry at a time from here.
                        EditorHelper.WriteMessage("Unknown polygon size: " + subent.Faces[i].ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Sweep and prune over the faces sorted by MinPoint X. For each face, the later faces are
        /// scanned until one starts beyond this face's maximum X. Pairs that miss in Y or Z are
        /// skipped. Only pairs whose boxes overlap reach the triangle test. Each pair of parent
        /// objects is reported at most once, through the first pair of faces found to intersect.
        /// </summary>
        private List<ClashInfo> CheckClashes()
        {
            List<ClashInfo> clashesList = new List<ClashInfo>();
            int pert = 0;
            int gran;
            double delta;
            // Spreads the 40 sweep points over the outer loop. With 200 faces: gran = 5 and delta
            // = 1, giving 40 steps of 1. With 1000 faces: gran = 25, capped to 10, and delta = 400
            // / 1000 = 0.4, giving 100 steps. With 20 faces: delta = 2, added after every face.
            if (m_subentitiesList.Count > this.m_clashDetectionPercent)
            {
                gran = (int)(m_subentitiesList.Count / this.m_clashDetectionPercent);
                delta = 1;
                if (gran > 10)
                {
                    gran = 10;
                    delta = this.m_clashDetectionPercent * 10 / m_subentitiesList.Count;
                }
            }
            else
            {
                delta = this.m_clashDetectionPercent / m_subentitiesList.Count;
                gran = 1;
            }
            for (int i = 0; i < m_subentitiesList.Count; i++)
            {
                SubentityInfo subent1 = m_subentitiesList[i];
                if (subent1.Out)
                {
                    continue;
                }
                for (int j = i + 1; j < m_subentitiesList.Count; j++)
                {
                    SubentityInfo subent2 = m_subentitiesList[j];
                    // Faces of the same parent object never clash with each other.
                    if (subent1.ParentEntity.Id == subent2.ParentEntity.Id)
                    {
                        continue;
                    }

                    if (this.m_clashOptions.IgnoreClashesBetweenStructuralObjects && 
                        subent1.ParentEntity.EntityType == EntityType.Structure &&
                        subent2.ParentEntity.EntityType == EntityType.Structure)
                    {
                        continue;
                    }

                    // Every later face starts at an X at least this large, so no later face can
                    // overlap in X. The inner loop stops here.
                    if (subent1.MaxPoint[0] < subent2.MinPoint[0])
                    {
                        break;
                    }
                    if (subent1.MinPoint[1] > subent2.MaxPoint[1])
                    {
                        continue;
                    }
                    if (subent2.MinPoint[1] > subent1.MaxPoint[1])
                    {
                        continue;
                    }
                    if (subent1.MinPoint[2] > subent2.MaxPoint[2])
                    {
                        continue;
                    }
                    if (subent2.MinPoint[2] > subent1.MaxPoint[2])
                    {
                        continue;
                    }
                    // Once two parents are recorded as a clash, their remaining face pairs are not
                    // tested. Either argument order matches.
                    if (IsClashAlreadyDetected(clashesList, subent1.ParentEntity.Id, subent2.ParentEntity.Id))
                    {
                        continue;
                    }

                    IntersectionInfo intersectionInfo;
                    if (CheckClashBetweenSolids(subent1, subent2, out intersectionInfo))
                    {
                        ClashInfo clashInfo = new ClashInfo();
                        clashInfo.Entity1 = subent1.ParentEntity;
                        clashInfo.Entity2 = subent2.ParentEntity;

                        Point3d zoomCenter;
                        double zoomDistance;
                        ComputeZoomCenterAndDistance(subent1, subent2, out zoomCenter, out zoomDistance);
                        clashInfo.ZoomCenter = zoomCenter;
                        clashInfo.ZoomDistance = zoomDistance;
                        clashInfo.IntersectionPoint = intersectionInfo.IntersectionPoint;

                        clashesList.Add(clashInfo);
                    }
                }
                // Marks the face as fully processed. It can only be skipped as the outer face, and
                // nothing in this loop sets Out before the face's own turn.
                subent1.Out = true;
                pert++;
                if (pert == gran)
                {
                    // Cancel is checked once per progress step, which is every gran faces.
                    if (Canceled)
                    {
                        throw new CanceledException();
                    }

                    pert = 0;
                    this.m_progressPercent += delta;
                    this.RaiseProgressEvent();
                }
            }

            return clashesList;
        }

        /// <summary>
        /// Returns on the first pair of intersecting triangles. intersectInfo holds that result. If
        /// no pair intersects, false is returned and intersectInfo is left as the last test set it.
        /// </summary>
        private bool CheckClashBetweenSolids(SubentityInfo subent1, SubentityInfo subent2, out IntersectionInfo intersectInfo)
        {
            intersectInfo = null;

            Point3d[] td1 = new Point3d[3];
            Point3d[] td2 = new Point3d[3];

            for (int i = 0; i < subent1.Faces.Count; i++)
            {
                if (subent1.Faces[i] != 3 && subent1.Faces[i] != 4)
                {
                    EditorHelper.WriteMessage("Error - unknown polygon size: " + subent1.Faces[i].ToString());
                }

                // The run at i is read as one triangle made of its first three indices. Quads were
                // given a second triangle by CheckSolidFaces.
                td1[0] = subent1.Vertices[subent1.Faces[i + 1]];
                td1[1] = subent1.Vertices[subent1.Faces[i + 2]];
                td1[2] = subent1.Vertices[subent1.Faces[i + 3]];

                // Skips the indices of this run. The loop's i++ then reaches the next count. For
                // [3, a, b, c, 4, ...], i moves from 0 to 3 and then to 4.
                i += subent1.Faces[i];

                for (int j = 0; j < subent2.Faces.Count; j++)
                {
                    td2[0] = subent2.Vertices[subent2.Faces[j + 1]];
                    td2[1] = subent2.Vertices[subent2.Faces[j + 2]];
                    td2[2] = subent2.Vertices[subent2.Faces[j + 3]];

                    j += subent2.Faces[j];

                    // The test is tried in both argument orders. A pair counts as a clash only
                    // when a test returns true and also provides intersection data.
                    bool triIntersect = MathUtils.CheckTrianglesIntersection(td1, td2, this.m_delta, out intersectInfo);
                    if (!triIntersect)
                    {
                        triIntersect = MathUtils.CheckTrianglesIntersection(td2, td1, this.m_delta, out intersectInfo);
                    }
                    
                    if (triIntersect && (intersectInfo != null))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds temporary insulation shells with radius pipe OD / 2 + thickness. A part with two
        /// axis ports gets one shell from port to port. Any other port count gets one shell from
        /// each port to the part position. Ports whose matching pipe OD is not positive are
        /// skipped.
        /// </summary>
        private static IEnumerable<Entity> CreatePipeInlineAssetInsulationBlock(PipeInlineAsset part, double insulation)
        {
            List<Entity> blkEntList = new List<Entity>();
            if (insulation == 0)
            {
                return blkEntList;
            }

            Point3d position = part.Position;
            PortCollection ports = part.GetPorts(PortType.PipeAxis);

            if (ports.Count == 2)
            {
                Port port0 = ports[0];
                Port port1 = ports[1];
                Point3d portPos0 = port0.Position;
                Point3d portPos1 = port1.Position;

                double outerDiam0 = ProjectUtils.GetMatchingPipeOD(part.PortProperties(port0.Name));
                double outerDiam1 = ProjectUtils.GetMatchingPipeOD(part.PortProperties(port1.Name));

                // Example: a 100 mm OD with 50 mm insulation gives a shell radius of 100.
                double insulationRadius0 = (outerDiam0 / 2) + insulation;
                double insulationRadius1 = (outerDiam1 / 2) + insulation;

                double radius = 0.0;
                if (part.PartSizeProperties.PropNames.Contains(CurveRadiusProperty))
                {
                    object valueCurveRadius = part.PartSizeProperties.PropValue(CurveRadiusProperty);
                    if (valueCurveRadius is double)
                    {
                        radius = (double)valueCurveRadius;
                    }
                }

                // When both ports have no usable OD, no shell is built and the list stays empty.
                if ((outerDiam0 > 0 && outerDiam1 > 0))
                {
                    // This is the bend case: the part's position lies off both ports and it has a
                    // bend radius. The straight loft is used otherwise.
                    if (position != portPos0 && position != portPos1 && radius > 0)
                    {
                        Vector3d temp = portPos0 - port1.Position;
                        double length = temp.Length;

                        // The chord between the ports gives the bend angle. With radius 100 and a
                        // chord of 141.42, asin(0.7071) is 45°, so the angle is 90°.
                        double angleBetweenPorts = 2 * Math.Asin(length / (2 * radius));

                        temp = part.XAxis;
                        Vector3d yAxis = temp.CrossProduct(part.ZAxis);
                        // The revolve axis passes through a point one bend radius from port 0,
                        // along the negative of the axis X × Z. The axis runs along the part's Z
                        // axis.
                        Point3d axisPoint = portPos0 - yAxis * radius;

                        RevolveOptions revolveOptions = new RevolveOptions();
                        RevolvedSurface revSurf = new RevolvedSurface();

                        Circle circle = new Circle(port0.Position, port0.Direction, insulationRadius0);
                        // The circle at port 0 is swept by the bend angle. Only the port 0 radius
                        // is used, so the bend keeps one cross-section.
                        revSurf.CreateRevolvedSurface(circle, axisPoint, part.ZAxis, -angleBetweenPorts, 0, revolveOptions);
                        circle.Dispose();

                        blkEntList.Add(revSurf);
                    }
                    else
                    {
                        Entity[] pathCurves = new Entity[]
                        {
                            new Circle(port0.Position, port0.Direction, insulationRadius0),
                            new Circle(port1.Position, port1.Direction, insulationRadius1),
                        };

                        Entity[] crossSections = new Entity[0];
                        LoftOptions loftOptions = new LoftOptions();
                        LoftedSurface lf = new LoftedSurface();
                        // The two port circles are lofted into a straight or tapered shell. The
                        // temporary circles are disposed once the surface exists.
                        lf.CreateLoftedSurface(pathCurves, crossSections, null, loftOptions);
                        foreach (Entity curve in pathCurves) curve.Dispose();

                        blkEntList.Add(lf);
                    }
                }
            }
            else
            {
                foreach (Port port in ports)
                {
                    double pipeOuterDiam = ProjectUtils.GetMatchingPipeOD(part.PortProperties(port.Name));
                    // A port at the part's own position would produce a loft of zero length, so it
                    // is skipped.
                    if ((pipeOuterDiam > 0) && (port.Position != part.Position))
                    {
                        double insulationRadius = (pipeOuterDiam / 2) + insulation;

                        Entity[] pathCurves = new Entity[]
                        {
                            new Circle(port.Position, port.Direction, insulationRadius),
                            new Circle(part.Position, port.Direction, insulationRadius),
                        };

                        Entity[] crossSections = new Entity[0];
                        LoftOptions loftOptions = new LoftOptions();
                        LoftedSurface lf = new LoftedSurface();
                        lf.CreateLoftedSurface(pathCurves, crossSections, null, loftOptions);
                        foreach (Entity curve in pathCurves) curve.Dispose();

                        blkEntList.Add(lf);
                    }
                }
            }
            return blkEntList;
        }

        /// <summary>
        /// Returns a loft between two circles of radius OD / 2 + thickness, one at each end of the
        /// pipe. It returns null when the OD or the thickness is zero.
        /// </summary>
        private static Entity CreatePipeInsulationBlock(Pipe pipe, double insulation)
        {
            if ((pipe.OuterDiameter == 0) || (insulation == 0)) { return null; }

            double insulationRadius = (pipe.OuterDiameter / 2) + insulation;
            Entity[] pathCurves = new Entity[]
            {
                new Circle(pipe.StartPoint, pipe.EndPoint - pipe.StartPoint, insulationRadius),
                new Circle(pipe.EndPoint,  pipe.StartPoint - pipe.EndPoint, insulationRadius),
            };

            Entity[] crossSections = new Entity[0];
            LoftOptions loftOptions = new LoftOptions();
            LoftedSurface lf = new LoftedSurface();
            lf.CreateLoftedSurface(pathCurves, crossSections, null, loftOptions);
            foreach (Entity curve in pathCurves) curve.Dispose();

            return lf;
        }

        /// <summary>
        /// Fills the axis-aligned bounding box from the vertices, one axis at a time. The caller
        /// only calls this when there is at least one vertex, because vertex 0 seeds both min and
        /// max.
        /// </summary>
        private static void ComputeMinAndMax(SubentityInfo subent)
        {
            double[] min = new double[3], max = new double[3];
            for (int i = 0; i < 3; i++)
            {
                min[i] = subent.Vertices[0][i];
                max[i] = subent.Vertices[0][i];
                foreach (Point3d point in subent.Vertices)
                {
                    if (min[i] > point[i])
                    {
                        min[i] = point[i];
                    }

                    if (max[i] < point[i])
                    {
                        max[i] = point[i];
                    }
                }
            }
            subent.MinPoint = new Point3d(min);
            subent.MaxPoint = new Point3d(max);
        }

        /// <summary>
        /// Only a string value that parses as a number is used. A missing property set, a missing
        /// property, a non-string value or an unparsable text all give 0.
        /// </summary>
        private double GetInsulationPropertyValue(Part part)
        {
            PartSizeProperties prtSizeProps = part.PartSizeProperties;
            if (prtSizeProps != null)
            {
                if (prtSizeProps.PropNames.Contains(this.InsulationThicknessPropertyName))
                {
                    object valueObj = prtSizeProps.PropValue(this.InsulationThicknessPropertyName);
                    if ((valueObj is string) && double.TryParse((string)valueObj, out double value))
                    {
                        return value;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Linear scan. A pair matches in either order, so A–B and B–A count as the same clash.
        /// </summary>
        private static bool IsClashAlreadyDetected(List<ClashInfo> clashes, ObjectId id1, ObjectId id2)
        {
            foreach (ClashInfo clash in clashes)
            {
                if (clash.Entity1.Id == id1 && clash.Entity2.Id == id2)
                    return true;
                if (clash.Entity1.Id == id2 && clash.Entity2.Id == id1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each axis, the four box extents are sorted with a small bubble sort. The center is
        /// the midpoint of the two middle values. When the boxes overlap, that is the middle of
        /// their overlap. The span from the smallest to the largest value is the extent. Example: X
        /// ranges [0, 10] and [6, 20] sort to 0, 6, 10, 20, giving a center of 8 and a span of 20.
        /// </summary>
        private static void ComputeZoomCenterAndDistance(SubentityInfo block1, SubentityInfo block2, 
            out Point3d zoomCenter, out double zoomDistance)
        {
            double[] coordinatesArray = new double[4];
            double[] dif = new double[3];
            double[] cord = new double[3];
            for (int j = 0; j < 3; j++)
            {
                coordinatesArray[0] = block1.MinPoint[j];
                coordinatesArray[1] = block2.MinPoint[j];
                coordinatesArray[2] = block1.MaxPoint[j];
                coordinatesArray[3] = block2.MaxPoint[j];
                // Four passes of adjacent swaps is more than enough to sort four values.
                for (int q = 0; q < 4; q++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        if (coordinatesArray[k] > coordinatesArray[k + 1])
                        {
                            double temp = coordinatesArray[k + 1];
                            coordinatesArray[k + 1] = coordinatesArray[k];
                            coordinatesArray[k] = temp;
                        }
                    }
                }
                cord[j] = (coordinatesArray[1] + coordinatesArray[2]) / 2;
                dif[j] = coordinatesArray[3] - coordinatesArray[0];
            }
            zoomCenter = new Point3d(cord);
            // The zoom distance is the largest span over X, Y and Z.
            if (dif[0] > dif[1])
            {
                zoomDistance = (dif[0] > dif[2]) ? dif[0] : dif[2];
                return;
            }
            zoomDistance = (dif[1] > dif[2]) ? dif[1] : dif[2];
        }

        /// <summary>
        /// Only pipes and inline assets are compared by line group. Equipment and other types are
        /// never removed by that filter.
        /// </summary>
        private static bool IsPartOfPipelineGroup(EntityInfo entityInfo)
        {
            return ((entityInfo.EntityType == EntityType.Pipe) || (entityInfo.EntityType == EntityType.PipeInlineAsset));
        }

        /// <summary>
        /// Removes a clash when both parts share a line group row id. A row id of 0 is not treated
        /// as a group, so such parts are kept. Decrementing j after RemoveAt keeps the next entry
        /// from being skipped.
        /// </summary>
        private static void RemoveClashesInsidePipelineGroup(List<ClashInfo> clashes)
        {
            for (int j = 0; j < clashes.Count; j++)
            {
                ClashInfo clashInfo = clashes[j];
                if (IsPartOfPipelineGroup(clashInfo.Entity1) && IsPartOfPipelineGroup(clashInfo.Entity2))
                {
                    int rowId1 = ProjectUtils.GetLineGroupRowId(clashInfo.Entity1.Id);
                    int rowId2 = ProjectUtils.GetLineGroupRowId(clashInfo.Entity2.Id);

                    if ((rowId1 == rowId2) && (rowId1 != 0))
                    {
                        clashes.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Recognizes structure members by the prefix of their DXF class name. A null entity is not
        /// a structure.
        /// </summary>
        private static bool IsStructure(Entity ent)
        {
            if (ent != null)
            {
                return ent.ObjectId.ObjectClass.DxfName.StartsWith("ACPPSTRUCTURE");
            }
            return false;
        }

        #endregion

        #region Class ObjectInfo

        /// <summary>
        /// One candidate for the explode pass. PosList is the chain of insert transforms from the
        /// outermost attached drawing inward. It is empty for objects that sit directly in the
        /// current drawing.
        /// </summary>
        class ObjectInfo
        {
            #region Properties

            public ObjectId Id { get; private set; }
            public List<PositionInfo> PosList { get; private set; }
            public bool IsFromExternalReference { get; private set; }

            #endregion

            #region Constructors

            public ObjectInfo(ObjectId id, bool isFromExtRef)
            {
                this.Id = id;
                this.IsFromExternalReference = isFromExtRef;
                this.PosList = new List<PositionInfo>();
            }

            public ObjectInfo(ObjectId id) : this(id, false)
            { }

            #endregion

            #region Public Functions
            /// <summary>
            /// Appends the given transforms in their order to the existing chain. It keeps the
            /// outer-to-inner order that HandleBlockDefinitionSolid relies on.
            /// </summary>
            public void AddPositionInfo(IEnumerable<PositionInfo> posInfoList)
            {
                foreach (PositionInfo posInfo in posInfoList)
                {
                    this.PosList.Add(posInfo);
                }
            }
            #endregion
        }

        #endregion
    }
}
