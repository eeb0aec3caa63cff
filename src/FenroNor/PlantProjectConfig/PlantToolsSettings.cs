namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// Settings shared by the plant tools.
    /// </summary>
    public class PlantToolsSettings
    {
        /// <summary>
        /// Whether the update service is asked for the module versions.
        /// </summary>
        public bool AutomaticUpdateCheck { get; set; }

        /// <summary>
        /// Writes the settings to <see cref="SettingsManager.PlantToolsSettingsFileName"/>. A failure is logged, and
        /// thrown again when <paramref name="throwOnError"/> is true.
        /// </summary>
        public void Save(bool throwOnError)
        {
            SettingsManager.Write(this, SettingsManager.PlantToolsSettingsFileName, throwOnError);
        }
    }
}
