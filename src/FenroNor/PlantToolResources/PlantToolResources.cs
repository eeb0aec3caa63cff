using System;

namespace FenroNor.PlantToolResources
{
    /// <summary>
    /// Shared state of the plant tools' resources.
    /// </summary>
    public static class PlantToolResources
    {
        #region Events

#pragma warning disable CS0067 // Listened to by the windows; nothing in this plug-in changes the language.
        /// <summary>
        /// Raised when the language of the plant tools changes, so open windows can take their texts anew.
        /// </summary>
        public static event EventHandler PlantToolsLanguageChanged;
#pragma warning restore CS0067

        #endregion
    }
}
