/*
 * Placement and display data for a ribbon item: tab, panel, order, tooltips, visibility and
 * enabled state.
 */
namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    internal interface IRibbonMetaData
    {
        int PanelIndex { get; }

        string TabName { get; }

        string PanelName { get; }

        string LongDescription { get; }

        string Name { get; }

        string Tooltip { get; }

        string TooltipImage { get; }

        int Order { get; }

        bool Visible { get; }

        bool Enabled { get; }
    }
}
