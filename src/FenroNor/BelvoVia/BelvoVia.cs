/*
 * Holds static helpers shared by the plant tools: two static events that let code announce a PET
 * guid or a change to the misc file list, and a factory that adds a preconfigured column to a PnP
 * class table. The events can only be raised from inside this class, through the Raise methods.
 * Each Raise method drops null, blank or empty input without raising anything, and passes a null
 * sender because no instance exists. Column creation adds the column to the table first and then
 * sets its attributes by name, so the caller gets back a column already registered on the table.
 */
using Autodesk.Windows;

using System;
using System.Collections.Generic;

using Autodesk.ProcessPower.DataObjects;

using FenroNor.PlantToolLogger;
using FenroNor.BelvoVia.Project;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.BelvoVia
{
  /// <summary>
  /// This class is an map class over the plant tools. All generic functions for the plant tools are stored in this class and some generic things, what handles the integration of the plant tool with the Autocad environment.
  /// </summary>
  public static class BelvoVia
  {
    #region Properties

    /// <summary>
    /// Expression-bodied, so LogHelper.Log() is called again on every access rather than cached.
    /// </summary>
    private static log4net.ILog Log => LogHelper.Log();
    #endregion Properties

    #region Event handling

    #region EventHandler declaration

    public delegate void PETGuidEventHandler(object sender, PETGuidEventArgs param);
    public delegate void FilesInMiscEventHandler(object sender, FilesInMiscEventArgs param);

    #endregion EventHandler declaration

    public static event PETGuidEventHandler PETGuidEvent;
    public static event FilesInMiscEventHandler FilesInMiscEvent;

    /// <summary>
    /// A null argument is ignored, and with no subscribers the null-conditional call does nothing.
    /// </summary>
    public static void RaisePETGuidEvent(PETGuidEventArgs param)
    {
      if (param != null) PETGuidEvent?.Invoke(null, param);
    }

    /// <summary>
    /// The false flag passed to FilesInMiscEventArgs marks an add. The Remove overloads pass true
    /// for the same event and argument type, so subscribers can tell the two apart only by that
    /// flag. Null or whitespace names raise nothing.
    /// </summary>
    public static void RaiseAddFilesInMiscEvent(string fileName)
    {
      if (!string.IsNullOrWhiteSpace(fileName))
        FilesInMiscEvent?.Invoke(null, new FilesInMiscEventArgs(fileName, false));
    }

    /// <summary>
    /// List overload: a single event carries all the names. A null or empty list raises nothing,
    /// and the entries inside the list are not checked for blank values.
    /// </summary>
    public static void RaiseAddFilesInMiscEvent(List<string> fileNames)
    {
      if(fileNames != null && fileNames.Count > 0)
        FilesInMiscEvent?.Invoke(null, new FilesInMiscEventArgs(fileNames, false));
    }

    /// <summary>
    /// Same event as the add overloads, with the flag set to true to mark a removal.
    /// </summary>
    public static void RaiseRemoveFilesFromMiscEvent(string fileName)
    {
      if (!string.IsNullOrWhiteSpace(fileName))
        FilesInMiscEvent?.Invoke(null, new FilesInMiscEventArgs(fileName, true));
    }

    public static void RaiseRemoveFilesFromMiscEvent(List<string> fileNames)
    {
      if (fileNames != null && fileNames.Count > 0)
        FilesInMiscEvent?.Invoke(null, new FilesInMiscEventArgs(fileNames, true));
    }

    #endregion Event handling      
        
    #region Methods
    /// <summary>
    /// This function creates the special columns of the BelvoVia which have a special property(no name definition in excel)
    /// </summary>
    public static PnPColumn CreateSpecialColumn(PnPTable classPnpTable, string columnName)
    {
      PnPColumn pnpColumn = null;
      // Each known name gets a fixed type, size and set of attributes. For example,
      // "PT_ObjectType" becomes a 25-length hidden, read-only, non-removable string column with a
      // localized display name. "PSD_IsSegmentBreaker" becomes a 10-length hidden boolean column.
      // Any other name, say "Foo", becomes a 255-length read-only string column that stays
      // visible, gets no ISREMOVABLE attribute and logs a warning.
      switch(columnName)
      {
        case "PT_ObjectType":
          pnpColumn = new PnPColumn(columnName, typeof(string), 25);
          // SetColumnAttribute addresses the column by name, so each case adds the column to the
          // table before setting any attributes on it.
          classPnpTable.Columns.Add(pnpColumn);
          // The display text comes from the resource class, so it follows the current resource
          // culture; the other cases use the raw column name.
          classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", PlantToolsResources.PT_ObjectTypeProperty_DisplayText);
          classPnpTable.SetColumnAttribute(columnName, "ISHIDDEN", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "ISREMOVABLE", "FALSE");
          classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPStringType");
          break;
        case "PSD_IsSegmentBreaker":
          pnpColumn = new PnPColumn(columnName, typeof(bool), 10);
          classPnpTable.Columns.Add(pnpColumn);
          classPnpTable.SetColumnAttribute(columnName, "DESCRIPTION", "System property which can not be removed");
          classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", columnName);
          classPnpTable.SetColumnAttribute(columnName, "ISHIDDEN", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "ISREMOVABLE", "FALSE");
          classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPBooleanType");
          break;
        default:
          // Unknown names still get a column, so every branch assigns pnpColumn and the caller
          // never receives null.
          pnpColumn = new PnPColumn(columnName, typeof(string), 255);
          classPnpTable.Columns.Add(pnpColumn);
          classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", columnName);
          classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
          classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPStringType");
            Log.Warn("Special column definition <" + columnName + "> not found. Column added with default properties");
          break;
      }
      return pnpColumn;
    }

    #endregion Methods
  }    
}
