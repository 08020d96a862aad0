/*
 * Class-level attribute that places a command on the ribbon as a push button: tab, panel and panel
 * index, order, name, label text, its two images, tooltip, visibility and enablement. It holds
 * data only; a button starts enabled and visible unless the attribute says otherwise.
 */
using System;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    /// <summary>
    /// Describes the Custom attributes for defining a push button.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ButtonAttribute : Attribute, IButtonMetaData
    {
        public ButtonAttribute(string tabName, string panelName, string name, string text)
        {
            TabName = tabName;
            PanelName = panelName;
            Name = name;
            Text = text;
        }

        public int PanelIndex { get; set; }
        public string TabName { get; set; }
        public string PanelName { get; set; }
        public string LongDescription { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Image { get; set; }
        public string LargeImage { get; set; }
        public int Order { get; set; }
        public string Tooltip { get; set; }
        public string TooltipImage { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
    }
}
