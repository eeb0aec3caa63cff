using System.Collections.Generic;
using System.Drawing;

namespace FenroNor.BelvoVia.AcadRibbon
{
  /// <summary>
  /// How a ribbon button shows its image and text.
  /// </summary>
  public enum RibbonButtonStyle
  {
    /// <summary>Large button, text below the image.</summary>
    LargeTextVertical
  }

  /// <summary>
  /// One item of a ribbon tree that <see cref="AcadRibbon.RibbonInit"/> builds. Id identifies the ribbon item, Name is
  /// the key of its text in the resource manager (and the name RibbonEnable/RibbonDisable match), Text the text used
  /// when the resources have none.
  /// </summary>
  public abstract class MenuMacro
  {
    protected MenuMacro(string id, string text, string name, bool enabled)
    {
      Id = id;
      Text = text;
      Name = name;
      Enabled = enabled;
    }

    public string Id { get; }
    public string Text { get; }
    public string Name { get; }
    public bool Enabled { get; }

    /// <summary>
    /// Child items: the panels of a tab, the rows of a panel, the buttons of a row.
    /// </summary>
    public List<MenuMacro> Items { get; set; } = new List<MenuMacro>();
  }

  public class MenuMacroRibbonTab : MenuMacro
  {
    public MenuMacroRibbonTab(string id, string text, string name, bool enabled) : base(id, text, name, enabled) { }
  }

  public class MenuMacroRibbonPanel : MenuMacro
  {
    public MenuMacroRibbonPanel(string id, string text, string name, bool enabled) : base(id, text, name, enabled) { }
  }

  public class MenuMacroRibbonRow : MenuMacro
  {
    public MenuMacroRibbonRow(string id, string name, bool enabled) : base(id, null, name, enabled) { }
  }

  public class MenuMacroRibbonButton : MenuMacro
  {
    public MenuMacroRibbonButton(string id, string text, string command, Image image, string name, RibbonButtonStyle style, bool enabled)
      : base(id, text, name, enabled)
    {
      Command = command;
      Image = image;
      Style = style;
    }

    /// <summary>
    /// Command line sent to the active drawing when the button is clicked.
    /// </summary>
    public string Command { get; }
    public Image Image { get; }
    public RibbonButtonStyle Style { get; }
  }
}
