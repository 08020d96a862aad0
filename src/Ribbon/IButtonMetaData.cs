/*
 * Adds a ribbon button's text and small and large image names.
 */
namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    internal interface IButtonMetaData : IRibbonMetaData
    {
        string Text { get; }

        string Image { get; }

        string LargeImage { get; }
    }
}
