namespace FenroNor.PlantClashDetection
{
    /// <summary>
    /// Kind of a checked object. It decides how the object is tessellated and how EntityInfo
    /// labels it.
    /// </summary>
    internal enum EntityType
    {
        Pipe,
        PipeInlineAsset,
        Equipment,
        Structure,
        BlockReference,
        Solid
    }
}
