using System;

namespace FenroNor.BelvoVia.Project
{
  /// <summary>
  /// Arguments of <see cref="BelvoVia.PETGuidEvent"/>.
  /// </summary>
  public class PETGuidEventArgs : EventArgs
  {
  }
}
