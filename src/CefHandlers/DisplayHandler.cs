using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using CefSharp;
using CefSharp.Enums;
using CefSharp.Structs;
using CefSharp.Wpf;

namespace Evleria.Quavolio.SearchPlugin.CefHandlers
{
    /// <summary>
    /// Handler that use to display the CefSharp on the UI
    /// </summary>
    [Export(typeof(IDisplayHandler))]
    public class DisplayHandler : IDisplayHandler
    {
        /// <summary>
        /// This event can be called when a webpage make any change that effect on the full Screen
        /// such as play a video in a Youtube page and open a fullscreen mode. It will auto resize the web size to the current screen size.
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="fullscreen"></param>
        public void OnFullscreenModeChange(IWebBrowser browserControl, IBrowser browser, bool fullscreen)
        {
            var chromium = (ChromiumWebBrowser)browserControl;
            chromium.Dispatcher.BeginInvoke(new Action(() =>
            {
                Window window;
                if (fullscreen)
                {
                    window = Window.GetWindow(chromium);
                    window.WindowStyle = WindowStyle.None;
                    window.WindowState = WindowState.Maximized;
                }
                else
                {
                    window = Window.GetWindow(chromium);
                    window.WindowStyle = WindowStyle.SingleBorderWindow;
                    window.WindowState = WindowState.Normal;
                }
            }));
        }

        public void OnAddressChanged(IWebBrowser browserControl, AddressChangedEventArgs addressChangedArgs)
        {
        }

        public bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CursorType type, CursorInfo customCursorInfo)
        {
            return false;
        }

        public bool OnConsoleMessage(IWebBrowser browserControl, ConsoleMessageEventArgs consoleMessageArgs)
        {
            return false;
        }

        public void OnFaviconUrlChange(IWebBrowser browserControl, IBrowser browser, IList<string> urls)
        {
        }

        public bool OnAutoResize(IWebBrowser browserControl, IBrowser browser, CefSharp.Structs.Size newSize)
        {
            return false;
        }

        public void OnStatusMessage(IWebBrowser browserControl, StatusMessageEventArgs statusMessageArgs)
        {
        }

        public bool OnTooltipChanged(IWebBrowser browserControl, string text)
        {
            return false;
        }

        public void OnTitleChanged(IWebBrowser browserControl, TitleChangedEventArgs titleChangedArgs)
        {
        }

        public bool OnTooltipChanged(IWebBrowser browserControl, ref string text)
        {
            return false;
        }

        public void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress)
        {
        }
    }
}
