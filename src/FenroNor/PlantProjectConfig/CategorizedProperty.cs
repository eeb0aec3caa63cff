namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// A project property of a category (named by the category settings editor).
    /// </summary>
    public class CategorizedProperty
    {
    }
}
