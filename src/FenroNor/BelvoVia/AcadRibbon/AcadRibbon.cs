using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Windows;

namespace FenroNor.BelvoVia.AcadRibbon
{
  /// <summary>
  /// Builds an AutoCAD ribbon tab from a <see cref="MenuMacroRibbonTab"/> tree and switches its buttons on and off.
  /// Plant tools derive their ribbon class from it.
  /// </summary>
  public class AcadRibbon
  {
    #region Fields

    /// <summary>
    /// Every button RibbonInit has built; RibbonEnable and RibbonDisable switch these.
    /// </summary>
    private static readonly List<RibbonButton> _buttons = new List<RibbonButton>();

    private static readonly ICommand _commandHandler = new CommandHandler();

    #endregion Fields

    #region Methods

    /// <summary>
    /// Finds the tab by its id or adds it, then finds or adds its panels, rows and buttons, so a second call adds no
    /// second copy. Texts come from the resource manager under each item's name, else the item's text. A new button
    /// takes the item's enabled state; an existing one keeps its state.
    /// </summary>
    public static void RibbonInit(RibbonControl ribbonControl, MenuMacroRibbonTab menuTab, ResourceManager resourceManager, CultureInfo culture)
    {
      if (ribbonControl == null || menuTab == null) return;

      RibbonTab tab = ribbonControl.FindTab(menuTab.Id);
      if (tab == null)
      {
        tab = new RibbonTab { Id = menuTab.Id, Name = menuTab.Name };
        ribbonControl.Tabs.Add(tab);
      }
      tab.Title = GetText(menuTab, resourceManager, culture);

      foreach (MenuMacro menuPanel in menuTab.Items)
      {
        RibbonPanel panel = tab.Panels.Find(p => p.Source?.Id == menuPanel.Id);
        if (panel == null)
        {
          panel = new RibbonPanel { Source = new RibbonPanelSource { Id = menuPanel.Id, Name = menuPanel.Name } };
          tab.Panels.Add(panel);
        }
        panel.Source.Title = GetText(menuPanel, resourceManager, culture);
        AddItems(panel.Source.Items, menuPanel.Items, resourceManager, culture);
      }
    }

    /// <summary>
    /// Enables the buttons whose name is in the list; null enables all.
    /// </summary>
    public static void RibbonEnable(List<string> names)
    {
      SetEnabled(names, true);
    }

    /// <summary>
    /// Disables the buttons whose name is in the list; null disables all.
    /// </summary>
    public static void RibbonDisable(List<string> names)
    {
      SetEnabled(names, false);
    }

    private static void SetEnabled(List<string> names, bool enabled)
    {
      foreach (RibbonButton button in _buttons)
      {
        if (names == null || names.Contains(button.Name)) button.IsEnabled = enabled;
      }
    }

    /// <summary>
    /// Finds or adds the rows and buttons of a panel or row, recursively.
    /// </summary>
    private static void AddItems(List<RibbonItem> ribbonItems, List<MenuMacro> menuItems, ResourceManager resourceManager, CultureInfo culture)
    {
      foreach (MenuMacro menuItem in menuItems)
      {
        RibbonItem item = ribbonItems.Find(i => i.Id == menuItem.Id);
        if (item == null)
        {
          item = CreateItem(menuItem);
          if (item == null) continue;
          ribbonItems.Add(item);
        }
        item.Text = GetText(menuItem, resourceManager, culture);
        if (item is RibbonRowPanel row) AddItems(row.Items, menuItem.Items, resourceManager, culture);
      }
    }

    /// <summary>
    /// A row or button for the item; null for any other kind, which has no place inside a panel.
    /// </summary>
    private static RibbonItem CreateItem(MenuMacro menuItem)
    {
      if (menuItem is MenuMacroRibbonRow) return new RibbonRowPanel { Id = menuItem.Id, Name = menuItem.Name };
      if (!(menuItem is MenuMacroRibbonButton menuButton)) return null;

      var button = new RibbonButton
      {
        Id = menuButton.Id,
        Name = menuButton.Name,
        ShowText = true,
        IsEnabled = menuButton.Enabled,
        CommandParameter = menuButton.Command,
        CommandHandler = _commandHandler
      };
      if (menuButton.Style == RibbonButtonStyle.LargeTextVertical)
      {
        button.Size = RibbonItemSize.Large;
        button.Orientation = Orientation.Vertical;
      }
      _buttons.Add(button);
      return button;
    }

    /// <summary>
    /// The text under the item's name in the resources, else the item's own text.
    /// </summary>
    private static string GetText(MenuMacro item, ResourceManager resourceManager, CultureInfo culture)
    {
      string text = null;
      try
      {
        if (resourceManager != null && item.Name != null) text = resourceManager.GetString(item.Name, culture);
      }
      catch (MissingManifestResourceException)
      {
      }
      return text ?? item.Text;
    }

    #endregion Methods

    #region Command handler

    /// <summary>
    /// Sends a clicked button's command, with a trailing space, to the active drawing.
    /// </summary>
    private class CommandHandler : ICommand
    {
      public event EventHandler CanExecuteChanged { add { } remove { } }

      public bool CanExecute(object parameter) => true;

      public void Execute(object parameter)
      {
        if (parameter is RibbonButton button && button.CommandParameter is string command)
        {
          Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute(command + " ", true, false, false);
        }
      }
    }

    #endregion Command handler
  }
}
