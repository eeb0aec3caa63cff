using System;
using System.Collections.Generic;

namespace FenroNor.BelvoVia.Project
{
  /// <summary>
  /// Arguments of <see cref="BelvoVia.FilesInMiscEvent"/>: files added to, or removed from, the miscellaneous files.
  /// </summary>
  public class FilesInMiscEventArgs : EventArgs
  {
    public FilesInMiscEventArgs(string fileName, bool remove) : this(new List<string> { fileName }, remove)
    {
    }

    public FilesInMiscEventArgs(List<string> fileNames, bool remove)
    {
      FileNames = new List<string>(fileNames);
      Remove = remove;
    }

    public List<string> FileNames { get; }

    /// <summary>
    /// True when the files are removed, false when they are added.
    /// </summary>
    public bool Remove { get; }
  }
}
