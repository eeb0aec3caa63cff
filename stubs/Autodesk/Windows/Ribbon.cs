// Stand-in for AutoCAD's ribbon (AdWindows.dll, namespace Autodesk.Windows): a non-visual ribbon whose
// tabs, panels, rows and buttons keep what the plug-in puts in them. Only the members the plug-in and
// its tests use; RibbonButton.PerformClick is the stand-in's own way to click a button.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Windows
{
    /// <summary>AutoCAD's ribbon, created on first access.</summary>
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>The tab with this Id, or null.</summary>
        public RibbonTab FindTab(string id) => Tabs.Find(t => t.Id == id);
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();

        /// <summary>The item with this Id in any panel or row of the tab, or null.</summary>
        public RibbonItem FindItem(string id)
        {
            foreach (RibbonPanel panel in Panels)
            {
                RibbonItem item = panel.Source == null ? null : Find(panel.Source.Items, id);
                if (item != null) return item;
            }
            return null;
        }

        private static RibbonItem Find(List<RibbonItem> items, string id)
        {
            foreach (RibbonItem item in items)
            {
                if (item.Id == id) return item;
                RibbonItem inner = item is RibbonRowPanel row ? Find(row.Items, id) : null;
                if (inner != null) return inner;
            }
            return null;
        }
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public enum RibbonItemSize { Standard, Large }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public RibbonItemSize Size { get; set; }
        public bool IsEnabled { get; set; } = true;
    }

    public class RibbonRowPanel : RibbonItem
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonButton : RibbonItem
    {
        public Orientation Orientation { get; set; }
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }

        /// <summary>
        /// Stand-in only: clicks the button as a user would. A disabled button, or one whose handler
        /// refuses, does nothing. Returns whether the handler ran (it gets the button as parameter).
        /// </summary>
        public bool PerformClick()
        {
            if (!IsEnabled || CommandHandler == null || !CommandHandler.CanExecute(this)) return false;
            CommandHandler.Execute(this);
            return true;
        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>Stand-in for WPF's Orientation (PresentationFramework), the type of RibbonButton.Orientation.</summary>
    public enum Orientation { Horizontal, Vertical }
}
