/*
 * Keeps, for each category type, a cached list of properties fetched from a project accessor, so
 * every category's list is requested at most once per cache instance, and declares four ordered
 * move values.
 */
using System.Collections.Generic;
using System.Web.Security;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Interfaces;
using DevExpress.XtraEditors;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    public partial class CategorySettingsEditor : XtraForm
    {
        private class CategorizedProperties
        {
            private readonly IProjectCategorizedPropertyAccessor _prjCategorizedPropsAccessor;
            /// <summary>
            /// Filled only by the indexer and never cleared, so a list fetched once is returned for
            /// every later read of that key.
            /// </summary>
            Dictionary<CategoryConfig.CategoryType, List<CategorizedProperty>> _properties;
            /// <summary>
            /// Passed unchanged to every fetch, so one instance caches lists for a single value of
            /// this flag.
            /// </summary>
            private readonly bool _isFileNameExpr;

            public CategorizedProperties(IProjectCategorizedPropertyAccessor prjCategorizedPropsAccessor, bool isFileNameExpr)
            {
                _prjCategorizedPropsAccessor = prjCategorizedPropsAccessor;
                _properties = new Dictionary<CategoryConfig.CategoryType, List<CategorizedProperty>>();
                _isFileNameExpr = isFileNameExpr;
            }

            public List<CategorizedProperty> this[CategoryConfig.CategoryType key]
            {
                get
                {
                    if (_properties.ContainsKey(key))
                    { return _properties[key]; }

                    // First read of this key, so the accessor is queried now.
                    var lst =_prjCategorizedPropsAccessor.GetProperties(key, _isFileNameExpr);

                    // Stored even if the accessor returned null, because ContainsKey then succeeds
                    // and the key is not fetched again.
                    _properties[key] = lst;

                    return lst;
                }
            }
        }
        /// <summary>
        /// No explicit values, so Top through Bottom take 0 to 3 in declaration order.
        /// </summary>
        private enum CategoryMove
        {
            Top,
            Up,
            Down,
            Bottom
        }

    }
}
