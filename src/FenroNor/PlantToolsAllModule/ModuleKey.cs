namespace FenroNor.PlantToolsAllModule
{
    /// <summary>
    /// The plant tools modules.
    /// </summary>
    public enum ModuleKey
    {
        /// <summary>Plant clash detection.</summary>
        MODULE_PCD
    }
}
