/*
 * Carries the settings for one clash search; a new instance has deviation 1.1 and every flag
 * false, IgnoreClashesBetweenStructuralObjects by the bool default.
 */
namespace FenroNor.PlantClashDetection
{   
    class ClashOptions
    {   
        public ClashOptions()
        {
            Deviation = 1.1;
            ConsiderInsulation = false;
            IgnoreClashesWithinPipeline = false;            
        }
        public double Deviation { get; set; }        
        public bool ConsiderInsulation { get; set; }
        public bool IgnoreClashesWithinPipeline { get; set; }
        public bool IgnoreClashesBetweenStructuralObjects { get; set; }
    }
}
