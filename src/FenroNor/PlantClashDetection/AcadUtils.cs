/*
 * Static helpers act on the active AutoCAD document. They highlight entity pairs or sets, zoom to
 * a cubic window around a point, read and toggle layer visibility, and save, restore and delete
 * named layer states. Highlight and UnhighlightObjects share m_highlightedObjects, which remembers
 * the ids lit by Highlight so that a later call can clear the previous set before lighting the
 * next. Most methods return quietly when no document is active. Methods that write layers lock the
 * document first, and Zoom queues a ZOOM command string instead of changing the view itself.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Specialized;
using System.Globalization;
using PlantToolsAcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantClashDetection
{
    public static class AcadUtils
    {
        #region Fields
        
        /// <summary>
        /// Only Highlight adds to this list, and it is emptied only when a call passes
        /// unhighlightPrevObjs as true. Calls with false keep adding ids, and the next true call
        /// clears them all together.
        /// </summary>
        private static readonly ObjectIdCollection m_highlightedObjects = new ObjectIdCollection();
        
        #endregion

        #region Static Methods

        /// <summary>
        /// The two ids go into one collection in order, so a clash pair follows the same tracking
        /// and unhighlight rules as any set.
        /// </summary>
        public static void Highlight(ObjectId obj1, ObjectId obj2, bool unhighlightPrevObjs)
        {
            ObjectIdCollection objs = new ObjectIdCollection();
            
            objs.Add(obj1);
            objs.Add(obj2);

            Highlight(objs, unhighlightPrevObjs);
        }

        /// <summary>
        /// Erased ids are skipped. Other errors are swallowed so a stale id cannot stop the caller,
        /// but the ids after the failing one stay highlighted.
        /// </summary>
        public static void UnhighlightObjects(ObjectIdCollection objIdCol)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;

            if (doc == null)
            {
                return;
            }

            try
            {
                using (var trans = doc.Database.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId itmId in objIdCol)
                    {
                        // Opened without erased objects, so an erased entity would make GetObject
                        // throw and end the loop through the catch; it is skipped first.
                        if (itmId.IsErased)
                        {
                            continue;
                        }

                        Entity ent = trans.GetObject(itmId, OpenMode.ForRead, false) as Entity;

                        if (ent != null)
                        {
                            ent.Unhighlight();
                        }
                    }

                    trans.Commit();
                }
            }
            catch (Exception)
            {
                ;
            }
        }
        public static void Highlight(ObjectIdCollection objIdCol, bool unhighlightPrevObjs)
        {
            // An empty collection returns before the previous set is touched, so whatever is lit
            // stays lit even when unhighlightPrevObjs is true.
            if (objIdCol.Count == 0)
            {
                return;
            }

            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;

            if (doc == null)
            {
                return;
            }

            if (unhighlightPrevObjs == true)
            {
                // UnhighlightObjects swallows its errors, so the list is cleared even when some of
                // those ids could not be unhighlighted.
                UnhighlightObjects(m_highlightedObjects);

                m_highlightedObjects.Clear();
            }

            using (var trans = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId itmId in objIdCol)
                {
                    // Only ids that open as entities are lit and recorded, so m_highlightedObjects
                    // holds entities only.
                    Entity ent = trans.GetObject(itmId, OpenMode.ForRead) as Entity;

                    if (ent != null)
                    {
                        ent.Highlight();

                        m_highlightedObjects.Add(itmId);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the caller's open transaction. An id that does not open as a layer record gives
        /// false.
        /// </summary>
        public static bool IsLayerHiddenOrFrozen(Transaction tr, ObjectId layerId)
        {
            var layer = tr.GetObject(layerId, OpenMode.ForRead, false) as LayerTableRecord;

            return layer != null && (layer.IsHidden || layer.IsFrozen);
        }

        /// <summary>
        /// Opens its own transaction on the database the id belongs to, not on the active
        /// document's database. A non-layer id gives false.
        /// </summary>
        public static bool IsLayerHiddenOrFrozen(ObjectId layerId)
        {
            using (var tr = layerId.Database.TransactionManager.StartTransaction())
            {
                var layer = tr.GetObject(layerId, OpenMode.ForRead, false) as LayerTableRecord;
                
                if (layer != null)
                {
                    return layer.IsHidden || layer.IsFrozen;
                }
            }

            return false;
        }

        public static void Zoom(Point3d zoomCenter, double zoomDistance)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;

            if (doc == null)
            {
                return;
            }

            // The center goes through FromWorldToUserCS before the window is built, so the offsets
            // are applied in the coordinates that the typed ZOOM points are read in.
            Point3d ucsZoomCenter = SafeNativeMethods.FromWorldToUserCS(zoomCenter);

            // The window is a cube with edge zoomDistance, centered on the point. For center
            // (10,20,0) and distance 4 the corners are (8,18,-2) and (12,22,2).
            Point3d zoomBoundaryMin = ucsZoomCenter - new Vector3d(zoomDistance / 2, zoomDistance / 2, zoomDistance / 2);
            Point3d zoomBoundaryMax = ucsZoomCenter + new Vector3d(zoomDistance / 2, zoomDistance / 2, zoomDistance / 2);

            // Numbers are formatted with the invariant culture, so a comma decimal separator cannot
            // break the point syntax; the trailing space ends the command.
            string cmd = string.Format(CultureInfo.InvariantCulture, "_.ZOOM _W {0},{1},{2} {3},{4},{5} ", zoomBoundaryMin.X, zoomBoundaryMin.Y, zoomBoundaryMin.Z,
                                                                             zoomBoundaryMax.X, zoomBoundaryMax.Y, zoomBoundaryMax.Z);

            // SendStringToExecute queues the command to run when AutoCAD is idle, so the view has
            // not changed yet when this method returns. The flags activate the document and keep
            // the command from echoing.
            doc.SendStringToExecute(cmd, true, false, false);
        }

        /// <summary>
        /// Returns null when no document is active or when the id does not open as an entity.
        /// </summary>
        public static string GetLayer(ObjectId objId)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;

            if (doc == null)
            {
                return null;
            }

            using (var trans = doc.Database.TransactionManager.StartTransaction())
            {
                Entity ent = trans.GetObject(objId, OpenMode.ForRead, false) as Entity;

                if (ent != null)
                {
                    return ent.Layer;
                }
            }

            return null;
        }

        /// <summary>
        /// Turns on each layer named in layerNames and turns off all others, so an empty collection
        /// turns every layer off. StringCollection.Contains compares names case-sensitively. For
        /// layers 0, Pipe and Steel with names {Pipe}, Pipe ends on and the other two off.
        /// </summary>
        public static void ShowOnlyLayers(StringCollection layerNames)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;

            if (doc == null)
            {
                return;
            }

            using (doc.LockDocument())
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    LayerTable lt = tr.GetObject(doc.Database.LayerTableId, OpenMode.ForRead) as LayerTable;

                    if (lt != null)
                    {
                        foreach (ObjectId ltrId in lt)
                        {
                            LayerTableRecord ltr = tr.GetObject(ltrId, OpenMode.ForRead) as LayerTableRecord;

                            if (ltr != null)
                            {
                                var shouldBeOff = !layerNames.Contains(ltr.Name);

                                // A record is upgraded to write only when its state must change,
                                // so layers already in the right state are never opened for write.
                                if (ltr.IsOff != shouldBeOff)
                                {
                                    ltr.UpgradeOpen();
                                    ltr.IsOff = shouldBeOff;
                                }
                            }
                        }
                    }

                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Only the on/off state of each layer is captured. An existing state of the same name is
        /// kept, so a second call keeps the first snapshot.
        /// </summary>
        public static void SaveLayerState(string stateName)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;
            if (null != doc)
            {
                using (doc.LockDocument())
                {
                    if (false == doc.Database.LayerStateManager.HasLayerState(stateName))
                    {
                        doc.Database.LayerStateManager.SaveLayerState(stateName, LayerStateMasks.On, ObjectId.Null);
                    }
                }
            }
        }

        /// <summary>
        /// Only the on/off part of the state is restored. An unknown name does nothing.
        /// </summary>
        public static void RestoreLayerState(string stateName)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;
            if (null != doc)
            {
                using (doc.LockDocument())
                {
                    if (doc.Database.LayerStateManager.HasLayerState(stateName))
                    {
                        doc.Database.LayerStateManager.RestoreLayerState(stateName, ObjectId.Null,
                                                                         1,
                                                                         LayerStateMasks.On);
                    }
                }
            }
        }

        public static void DeleteLayerState(string stateName)
        {
            var doc = PlantToolsAcApp.DocumentManager.MdiActiveDocument;
            if (null != doc)
            {
                using (doc.LockDocument())
                {
                    if (doc.Database.LayerStateManager.HasLayerState(stateName))
                    {
                        doc.Database.LayerStateManager.DeleteLayerState(stateName);
                    }
                }
            }
        }

        #endregion
    }
}
