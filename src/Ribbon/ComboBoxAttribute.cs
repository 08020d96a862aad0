/*
 * Class-level attribute carrying a ribbon combo box's placement and display settings: tab, panel
 * and panel index, order, name, description, tooltip and its image, visibility, enablement and
 * options. It holds data only, and unset properties keep their zero, null or false defaults.
 */
using System;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    /// <summary>
    /// Describes the Custom attributes for defining a Combobox button.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ComboBoxAttribute : Attribute, IRibbonMetaData
    {
        public int PanelIndex { get; set; }
        public string TabName { get; set; }
        public string PanelName { get; set; }
        public string LongDescription { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public string Tooltip { get; set; }
        public string TooltipImage { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public string Options { get; set; }
    }
}
