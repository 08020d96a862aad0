using System.ComponentModel.Composition;
using CefSharp;
using Evleria.Quavolio.SearchPlugin.Controllers;
using Evleria.Quavolio.SearchPlugin.Services.Mef;

namespace Evleria.Quavolio.SearchPlugin.CefHandlers
{
    /// <summary>
    /// Handler for opening new browsers (such as a popup or a link with target set to "_blank" and such).
    /// New browser requests are opened in the popup window by the controller.
    /// </summary>
    [Export(typeof(LifeSpanHandler))]
    public class LifeSpanHandler : ILifeSpanHandler
    {
        private readonly IBaseLogicController controller;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public LifeSpanHandler()
        {
            this.controller = MefServiceLocator.Instance.GetInstance<IBaseLogicController>();
        }

        /// <summary>
        /// Handled event before a popup is shown (and popupFeatures is populated)
        /// </summary>
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            this.controller.OpenPopup(targetUrl);
            newBrowser = null;

            return true;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            return false;
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
        }
    }
}
