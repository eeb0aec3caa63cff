namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// Settings of the plant clash detection: the clash window's options and the part property holding the
    /// insulation thickness.
    /// </summary>
    public class PCDSettings
    {
        public bool ConsiderInsulation { get; set; }

        public bool IgnoreClashesWithinPipelineGroup { get; set; }

        /// <summary>
        /// Chord deviation used to tessellate curved faces.
        /// </summary>
        public decimal Deviation { get; set; } = 1.1m;

        /// <summary>
        /// Name of the part size property that holds the insulation thickness.
        /// </summary>
        public string InsulationThicknessPropertyName { get; set; } = "InsulationThickness";

        /// <summary>
        /// Writes the settings to <see cref="SettingsManager.PCDSettingsFileName"/>. A failure is logged, and thrown
        /// again when <paramref name="throwOnError"/> is true.
        /// </summary>
        public void Save(bool throwOnError)
        {
            SettingsManager.Write(this, SettingsManager.PCDSettingsFileName, throwOnError);
        }
    }
}
