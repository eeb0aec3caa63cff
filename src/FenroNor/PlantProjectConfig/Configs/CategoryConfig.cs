namespace FenroNor.PlantProjectConfig.Configs
{
    /// <summary>
    /// Configuration of a property category (named by the category settings editor).
    /// </summary>
    public class CategoryConfig
    {
        public enum CategoryType
        {
            Project,
            Drawing
        }
    }
}
