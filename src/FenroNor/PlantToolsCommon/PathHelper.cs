using System;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Helpers for folders and file paths.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Creates the folder, with its parents, when it does not exist.
        /// </summary>
        public static void AssurePathExist(string dir)
        {
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// True when both paths name the same file: compared in full form and case-insensitively, as on Windows. Two
        /// nulls (or blanks) are equal, a null and a path are not.
        /// </summary>
        public static bool AreFilePathsEqual(string a, string b)
        {
            if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
            {
                return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            }
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
        }
    }
}
