/*
 * Pairs one found clash with its state, which ClashManager sets to Valid or Ignored.
 */
namespace FenroNor.PlantClashDetection
{
    class ClashInfoTag
    {
        public ClashInfoTag(ClashInfo clashInfo)
        {
            ClashInfo = clashInfo;
        }

        public ClashInfo ClashInfo { get; private set; }

        public ClashState ClashState { get; set; }
    }
}
