/*
 * Stores which clashes the user chose to ignore, grouped per drawing, and reads and writes that
 * store as XML. ClashSettings holds one DrawingClashSettings per drawing file, found by path
 * comparison, and each of those holds HandlePair entries whose two handles match in either order.
 * Adding creates a drawing entry on first use and never stores a pair twice; removing from or
 * querying an unknown drawing changes nothing or returns false. Read and write failures are logged
 * and rethrown, while failures closing the streams are only logged.
 */
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// One ignored entity pair, stored as two handle values in XML attributes; the empty
    /// constructor is what XmlSerializer uses when reading.
    /// </summary>
    public class HandlePair
    {
        public HandlePair() { }

        public HandlePair(long handle1, long handle2)
        {
            Handle1 = handle1;
            Handle2 = handle2;
        }

        [XmlAttribute]
        public long Handle1 { get; set; }

        [XmlAttribute]
        public long Handle2 { get; set; }
    }

    public class DrawingClashSettings
    {
        List<HandlePair> m_ignoredClashes = new List<HandlePair>();

        public DrawingClashSettings() { }

        public string DrawingFileName { get; set; }

        /// <summary>
        /// Assigning null stores an empty list instead, so the methods below never meet a null
        /// list.
        /// </summary>
        public List<HandlePair> IgnoredClashes 
        {
            get
            {
                return m_ignoredClashes;
            }
            set
            {
                if (value == null)
                {
                    m_ignoredClashes = new List<HandlePair>();
                }
                else
                {
                    m_ignoredClashes = value;
                }
            }
        }

        /// <summary>
        /// Adds the pair only when neither order is stored yet; adding (20, 10) after (10, 20)
        /// changes nothing.
        /// </summary>
        internal void AddIgnoredClash(long handle1, long handle2)
        {
            int index = GetClashIndex(handle1, handle2);
            if (index == -1)
            {
                HandlePair handlePair = new HandlePair(handle1, handle2);
                m_ignoredClashes.Add(handlePair);
            }
        }

        /// <summary>
        /// Removes the first stored pair that matches in either order; an unknown pair is ignored.
        /// </summary>
        internal void RemoveIgnoredClash(long handle1, long handle2)
        {
            int index = GetClashIndex(handle1, handle2);
            if (index >= 0)
            {
                m_ignoredClashes.RemoveAt(index);
            }
        }

        internal bool IsClashIgnored(long handle1, long handle2)
        {
            int index = GetClashIndex(handle1, handle2);
            return index != -1;
        }

        #region Private Methods
        /// <summary>
        /// Linear scan returning the index of the first pair equal to (handle1, handle2) or to
        /// (handle2, handle1), or -1. With (10, 20) stored at index 0, both (10, 20) and (20, 10)
        /// give 0.
        /// </summary>
        private int GetClashIndex(long handle1, long handle2) 
        {
            for (int i = 0; i < m_ignoredClashes.Count; i++)
            {
                HandlePair handlePair = m_ignoredClashes[i];

                if ( (handlePair.Handle1 == handle1 && handlePair.Handle2 == handle2)  ||
                     (handlePair.Handle1 == handle2 && handlePair.Handle2 == handle1)   )
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion
    }

    public class ClashSettings
    {
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// One entry per drawing file; the setter accepts null, which the DrawingClashes getter
        /// replaces with an empty list on the next read.
        /// </summary>
        List<DrawingClashSettings> m_dwgClashes = new List<DrawingClashSettings>();        
        
        public ClashSettings() { }

        public List<DrawingClashSettings> DrawingClashes 
        {
            get
            {
                if (m_dwgClashes == null)
                {
                    m_dwgClashes = new List<DrawingClashSettings>();
                }
                return m_dwgClashes;
            }
            set
            {
                m_dwgClashes = value;
            }
        }
        
        /// <summary>
        /// Reads with the system default encoding, matching ToXmlFile; any open or parse failure is
        /// logged and rethrown, so the caller still sees it.
        /// </summary>
        public static ClashSettings FromXmlFile(string fileName)
        {            
            FileStream fileStream = null;
            StreamReader streamreader = null;

            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamreader = new StreamReader(fileStream, System.Text.Encoding.Default);
                XmlSerializer serializer = new XmlSerializer(typeof(ClashSettings));
                return (serializer.Deserialize(streamreader) as ClashSettings);
            }
            catch (Exception ex)
            {
                Log.Error("[FromXmlFile] - exception", ex);
                throw;
            }
            finally
            {
                // A failure while closing is only logged, so it cannot replace the result or the
                // exception already in flight.
                try
                {
                    if (streamreader != null) streamreader.Close();
                    if (fileStream != null) fileStream.Close();
                }
                catch (Exception ex)
                {
                    Log.Error("[FromXmlFile] - caught away exception", ex);                    
                }
            }            
        }
        
        /// <summary>
        /// Writes the whole settings object, creating the target folder first when needed.
        /// </summary>
        public void ToXmlFile(String fileName)
        {            
            FileStream fileStream = null;
            StreamWriter streamWriter = null;

            try
            {
                PathHelper.AssurePathExist( Path.GetDirectoryName(fileName) );

                // Truncating an existing file keeps bytes of a longer earlier version from
                // trailing the new XML.
                FileMode fileMode = File.Exists(fileName) ? FileMode.Truncate : FileMode.Create;
                fileStream = new FileStream(fileName, fileMode, FileAccess.Write);

                streamWriter = new StreamWriter(fileStream, System.Text.Encoding.Default);

                XmlSerializer serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(streamWriter, this);
            }
            catch (System.Exception ex)
            {
                Log.Error("[ToXmlFile] - exception", ex);
                throw;
            }
            finally
            {
                try
                {
                    if (streamWriter != null) streamWriter.Close();
                    if (fileStream != null) fileStream.Close();
                }
                catch (System.Exception ex)
                {
                    Log.Error("[ToXmlFile] - caught away exception", ex);                    
                }                
            }           
        }

        /// <summary>
        /// Finds or creates the entry for this drawing and adds the pair to it; an entry created
        /// here keeps its file name exactly as passed.
        /// </summary>
        internal void AddIgnoredClash(string filename, long handle1, long handle2)
        {            
            // GetDrawingSettings reads through DrawingClashes, which makes sure m_dwgClashes is
            // not null before the Add below uses the field directly.
            DrawingClashSettings drawingSettings = GetDrawingSettings(filename);
            if (drawingSettings == null)
            {
                drawingSettings = new DrawingClashSettings()
                {
                    DrawingFileName = filename
                };
                m_dwgClashes.Add(drawingSettings);
            }
            drawingSettings.AddIgnoredClash(handle1, handle2);
        }

        internal void RemoveIgnoredClash(string filename, long handle1, long handle2)
        {
            DrawingClashSettings drawingSettings = GetDrawingSettings(filename);
            if (drawingSettings != null)
            {
                drawingSettings.RemoveIgnoredClash(handle1, handle2);
            }
        }

        internal bool IsClashIgnored(string filename, long handle1, long handle2)
        {
            DrawingClashSettings drawingSettings = GetDrawingSettings(filename);
            if (drawingSettings != null)
            {
                return drawingSettings.IsClashIgnored(handle1, handle2);
            }
            return false;
        }

        #region Private Methods
        /// <summary>
        /// Drawings match by PathHelper.AreFilePathsEqual rather than by string equality; the first
        /// matching entry wins and null means none.
        /// </summary>
        private DrawingClashSettings GetDrawingSettings(string filename)
        {
            foreach (DrawingClashSettings drawingSettings in this.DrawingClashes)
            {
                if ( PathHelper.AreFilePathsEqual(drawingSettings.DrawingFileName, filename) )
                {
                    return drawingSettings;
                }
            }
            return null;
        }
        #endregion

    }
}
