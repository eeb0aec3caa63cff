using System.Collections.Generic;

using FenroNor.PlantProjectConfig.Configs;

namespace FenroNor.PlantProjectConfig.Interfaces
{
    /// <summary>
    /// Gives the project properties of a category (named by the category settings editor).
    /// </summary>
    public interface IProjectCategorizedPropertyAccessor
    {
        List<CategorizedProperty> GetProperties(CategoryConfig.CategoryType type, bool isFileNameExpr);
    }
}
