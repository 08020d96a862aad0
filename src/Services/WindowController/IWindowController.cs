using System.Windows;
using Evleria.Quavolio.SearchPlugin.Viewmodels;

namespace Evleria.Quavolio.SearchPlugin.Services.WindowController
{
    /// <summary>
    /// Handles an Window object
    /// </summary>
    public interface IWindowController
    {
        /// <summary>
        /// Show the actual window (basically with the HTML Editor or a Popup)
        /// </summary>
        /// <param name="vm">The viewmodel for the mvvm pattern</param>
        /// <returns>the window object</returns>
        Window ShowWindow(ViewModelBase vm);
    }
}
