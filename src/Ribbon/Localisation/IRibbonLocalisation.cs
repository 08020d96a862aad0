namespace Evleria.Quavolio.SearchPlugin.Ribbon.Localisation
{
    /// <summary>
    /// Interface for localizing the different text used in the plugin
    /// </summary>
    internal interface IRibbonLocalisation
    {
        void Translate();
    }
}
