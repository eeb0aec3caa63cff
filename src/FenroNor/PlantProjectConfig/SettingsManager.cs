using System;
using System.IO;
using System.Xml.Serialization;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// The plant tools settings, read once per process from XML files in the user's application data folder, beside
    /// the clash settings (ClashSettings.pcd). A missing or unreadable file gives the defaults.
    /// </summary>
    public class SettingsManager
    {
        #region Fields

        private static readonly Lazy<SettingsManager> _instance = new Lazy<SettingsManager>(() => new SettingsManager());

        #endregion

        private SettingsManager()
        {
            PCDSettings = Read<PCDSettings>(PCDSettingsFileName);
            PlantToolsSettings = Read<PlantToolsSettings>(PlantToolsSettingsFileName);
        }

        #region Properties

        public static SettingsManager Instance => _instance.Value;

        public PCDSettings PCDSettings { get; }

        public PlantToolsSettings PlantToolsSettings { get; }

        /// <summary>
        /// %APPDATA%\FenroNor\PlantTools\PlantClashDetection
        /// </summary>
        public static string SettingsFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FenroNor", "PlantTools", "PlantClashDetection");

        public static string PCDSettingsFileName => Path.Combine(SettingsFolder, "PCDSettings.xml");

        public static string PlantToolsSettingsFileName => Path.Combine(SettingsFolder, "PlantToolsSettings.xml");

        #endregion

        #region Methods

        private static T Read<T>(string fileName) where T : class, new()
        {
            try
            {
                if (File.Exists(fileName))
                {
                    using (var reader = new StreamReader(fileName))
                    {
                        return new XmlSerializer(typeof(T)).Deserialize(reader) as T ?? new T();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log().Error("[Read] - unreadable settings file, defaults used: " + fileName, ex);
            }
            return new T();
        }

        /// <summary>
        /// Writes the settings to the file, creating its folder. A failure is logged, and thrown again when
        /// <paramref name="throwOnError"/> is true.
        /// </summary>
        internal static void Write<T>(T settings, string fileName, bool throwOnError)
        {
            try
            {
                PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));
                using (var writer = new StreamWriter(fileName, false))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, settings);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log().Error("[Write] - settings not saved: " + fileName, ex);
                if (throwOnError) throw;
            }
        }

        #endregion
    }
}
