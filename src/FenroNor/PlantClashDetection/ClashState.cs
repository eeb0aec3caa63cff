namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// A clash is Valid until the user ignores it; ignored clashes are kept per drawing in
    /// ClashSettings.
    /// </summary>
    internal enum ClashState
    {
        Valid,
        Ignored
    }
}
