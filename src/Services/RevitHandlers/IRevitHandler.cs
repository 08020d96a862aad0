/*
 * Revit-side counterpart of the exposed JavaScript functions: it fetches the selected element
 * asynchronously, reads and writes the language, and opens a url.
 */
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Evleria.Quavolio.SearchPlugin.DTO;

namespace Evleria.Quavolio.SearchPlugin.Services.RevitHandlers
{
    /// <summary>
    /// Service for communicating with Revit
    /// </summary>
    internal interface IRevitHandler
    {
        Task<SelectedElement> GetSelectedElement();

        void SetLanguage(string locale);

        string GetLanguage();

        void OpenURL(string url);
    }
}
