/*
 * Runs a clash search on the active drawing and keeps the user's ignored clashes between sessions.
 * The constructor loads the ignore settings from a per-user file. GetCurrentDrawingClashes then
 * creates a ClashFinder, relays its progress events and marks each clash Ignored or Valid against
 * those settings. Ignore and restore calls change the settings only in memory, keyed by drawing
 * file name and the two entity handles, until SaveClashSettings writes them back.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantClashDetection
{
    internal class ClashManager
    {
        /// <summary>
        /// Never null after the constructor, even when the settings file is missing or unreadable.
        /// </summary>
        private ClashSettings m_clashSettings;
        /// <summary>
        /// Set only while GetCurrentDrawingClashes runs, which is what lets
        /// CancelFindClashOperation reach the finder.
        /// </summary>
        private ClashFinder m_clashFinder;

        public event EventHandler<ProgressEventArgs> ClashProgressEvent;

        private static log4net.ILog Log => LogHelper.Log();
        
        public ClashManager()
        {
            LoadClashSettings();
        }
                
        /// <summary>
        /// Returns an empty list when no document is active or no project is open. Throws
        /// PcdException when the drawing is not in the current project's piping part.
        /// </summary>
        internal List<ClashInfoTag> GetCurrentDrawingClashes(ClashOptions settings) 
        {
            List<ClashInfoTag> listClashInfoTags = new List<ClashInfoTag>();

            Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            if (activeDocument == null)
            {
                return listClashInfoTags;
            }

            if (Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject == null)
            {
                return listClashInfoTags;
            }

            if( !ProjectUtils.DoesDocumentBelongToCurrentProjectPipingPart(activeDocument))
            {
                throw new PcdException(PlantToolsResources.Msg_InvalidDwg);                
            }

            try
            {
                Converter.FormatValue(null);
            }
            catch (Exception ex)
            {
            }

            m_clashFinder = new ClashFinder(settings, activeDocument);
            // Subscribing before FindClashes lets listeners see progress from the start.
            m_clashFinder.ClashProgressEvent += OnClashFinder_ClashProgressEvent;
            
            foreach (ClashInfo clashInfo in m_clashFinder.FindClashes())
            {
                ClashInfoTag clashInfoTag = new ClashInfoTag(clashInfo);

                clashInfoTag.ClashState = GetClashState(clashInfo);

                listClashInfoTags.Add(clashInfoTag);
            }


            // Unsubscribing and clearing the field releases the finder and turns a later cancel
            // call into a no-op.
            m_clashFinder.ClashProgressEvent -= OnClashFinder_ClashProgressEvent;
            m_clashFinder = null;
            
            return listClashInfoTags;
        }

        /// <summary>
        /// Only sets the finder's Canceled flag; outside a search it does nothing.
        /// </summary>
        internal void CancelFindClashOperation()
        {
            if (m_clashFinder != null)
            {
                m_clashFinder.Canceled = true;
            }
        }

        /// <summary>
        /// The order of the ids does not matter, since stored pairs match in either order. With no
        /// active document nothing is recorded, and nothing is written to disk here.
        /// </summary>
        internal void IgnoreClashBetween(ObjectId objId1, ObjectId objId2)
        {
            Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            if (activeDocument != null)
            {
                m_clashSettings.AddIgnoredClash(
                                                activeDocument.Database.Filename, 
                                                objId1.Handle.Value, 
                                                objId2.Handle.Value);
            }            
        }

        /// <summary>
        /// A pair that was never ignored, or no active document, leaves the settings unchanged.
        /// </summary>
        internal void RestoreClashBetween(ObjectId objId1, ObjectId objId2)
        {
            Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            if (activeDocument != null)
            {
                m_clashSettings.RemoveIgnoredClash(
                                                activeDocument.Database.Filename,
                                                objId1.Handle.Value,
                                                objId2.Handle.Value);
            }
        }

        /// <summary>
        /// A failure during the save is logged and does not reach the caller; the ignore choices
        /// from this session are then not stored.
        /// </summary>
        internal void SaveClashSettings()
        {            
            if (m_clashSettings != null)
            {                
                try
                {
                    string filename = GetClashSettingsFilename();
                    m_clashSettings.ToXmlFile(filename);
                }
                catch (Exception ex)
                {   
                    Log.Error("[SaveClashSettings] - settings not saved", ex);
                }                
            }            
        }

        #region Private Methods
        /// <summary>
        /// Without an active document there is no file name to look up, so the clash counts as
        /// Valid.
        /// </summary>
        private ClashState GetClashState(ClashInfo clashInfo)
        {
            Document activeDocument = Application.DocumentManager.MdiActiveDocument;
            if (activeDocument != null)
            {
                if (m_clashSettings.IsClashIgnored(
                                                    activeDocument.Database.Filename,
                                                    clashInfo.Entity1.Id.Handle.Value,
                                                    clashInfo.Entity2.Id.Handle.Value))
                {
                    return ClashState.Ignored;
                }
            }

            return ClashState.Valid;
        }

        /// <summary>
        /// A missing file, or any exception while reading it, leaves fresh empty settings, so
        /// earlier ignore choices are not applied.
        /// </summary>
        private void LoadClashSettings()
        {
            string filename = GetClashSettingsFilename();

            try
            {
                if (System.IO.File.Exists(filename))
                {
                    m_clashSettings = ClashSettings.FromXmlFile(filename);
                }
            }
            catch (Exception ex)
            {                                
            }

            if (m_clashSettings == null)
            {                
                m_clashSettings = new ClashSettings();
            }
        }

        /// <summary>
        /// One file per user under the roaming application data folder, holding entries for all
        /// drawings.
        /// </summary>
        private static string GetClashSettingsFilename()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                @"FenroNor\PlantTools\PlantClashDetection\ClashSettings.pcd");
        }

        /// <summary>
        /// Relays each report with the manager as sender; reports are dropped when nobody listens.
        /// </summary>
        private void OnClashFinder_ClashProgressEvent(object sender, ProgressEventArgs e)
        {            
            ClashProgressEvent?.Invoke(this, e);                      
        }
        #endregion
    }
}
