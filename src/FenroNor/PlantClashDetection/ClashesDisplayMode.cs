namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Filter of the clash list. All is the default, so a new window lists every clash.
    /// </summary>
    internal enum ClashesDisplayMode
    {
        All = 0,
        Valid,
        Ignored
    }
}
