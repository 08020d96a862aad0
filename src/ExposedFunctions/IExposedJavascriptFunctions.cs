/*
 * Methods exposed to page JavaScript. Each reports its outcome through the resolve or reject
 * callback instead of returning a value, in the manner of a promise.
 */
using CefSharp;

namespace Evleria.Quavolio.SearchPlugin.ExposedFunctions
{
    internal interface IExposedJavascriptFunctions
    {
        void GetSelectedElement(IJavascriptCallback resolve, IJavascriptCallback reject);

        void GetLanguage(IJavascriptCallback resolve, IJavascriptCallback reject);

        void SetLanguage(string locale, IJavascriptCallback resolve, IJavascriptCallback reject);

        void OpenUrl(string url, IJavascriptCallback resolve, IJavascriptCallback reject);
    }
}
