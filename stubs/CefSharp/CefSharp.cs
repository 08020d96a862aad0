/*
 * Stand-in for the CefSharp browser (CefSharp, CefSharp.Enums and CefSharp.Structs), which is not
 * served here. It holds only the types and members the add-in uses: the handler interfaces its
 * classes implement and the browser, frame, menu, download and popup types they are handed. The
 * browser itself is a renderer and is not rebuilt, so nothing here loads or draws a page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.Enums;
using CefSharp.Structs;

namespace CefSharp
{
    public enum CefMenuCommand
    {
        NotFound = -1,
        Back = 100,
        Forward,
        Reload,
        ReloadNoCache,
        StopLoad,
        /// <summary>
        /// From Undo on, the members take the next implicit numbers, so Undo is 105, SelectAll 110
        /// and AddToDictionary 114 here. CEF numbers Undo 110, SelectAll 116, Find 130 and
        /// AddToDictionary 206. Matching by name works alike, but the numeric values differ from
        /// CefSharp's.
        /// </summary>
        Undo,
        Redo,
        Cut,
        Copy,
        Paste,
        SelectAll,
        Find,
        Print,
        ViewSource,
        AddToDictionary
    }

    /// <summary>
    /// CefSharp's CefEventFlags also has modifier-key and mouse-button flags. This stub has only
    /// None.
    /// </summary>
    [Flags]
    public enum CefEventFlags
    {
        None = 0
    }

    public enum WindowOpenDisposition
    {
        Unknown
    }

    public interface IWebBrowser
    {
        bool CanExecuteJavascriptInMainFrame { get; }

        Task EvaluateScriptAsync(string script);
    }

    public interface IBrowser
    {
        IFrame FocusedFrame { get; }

        IBrowserHost GetHost();

        void GoBack();

        void GoForward();

        void Reload(bool ignoreCache = false);

        void StopLoad();

        void ShowDevTools();
    }

    public interface IBrowserHost
    {
        void ShowDevTools();

        void CloseDevTools();

        void Print();

        void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext);

        void AddWordToDictionary(string word);
    }

    public interface IFrame
    {
        void Undo();

        void Redo();

        void Cut();

        void Copy();

        void Paste();

        void SelectAll();

        void ViewSource();
    }

    public interface IJavascriptCallback
    {
        bool IsDisposed { get; }

        Task ExecuteAsync(params object[] parms);
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync, BindingOptions options);

        bool IsBound(string name);
    }

    public class BindingOptions
    {
    }

    public class RequestContextSettings
    {
        public string CachePath { get; set; }

        public bool PersistSessionCookies { get; set; }

        public bool PersistUserPreferences { get; set; }
    }

    public class RequestContext
    {
        public RequestContext(RequestContextSettings settings)
        {
            this.Settings = settings;
        }

        public RequestContextSettings Settings { get; }
    }

    public interface IContextMenuParams
    {
        string SelectionText { get; }

        string MisspelledWord { get; }
    }

    public interface IMenuModel
    {
        int Count { get; }

        string GetLabelAt(int index);

        CefMenuCommand GetCommandIdAt(int index);

        bool IsEnabledAt(int index);
    }

    public interface IRunContextMenuCallback
    {
        bool IsDisposed { get; }

        void Cancel();
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public class AddressChangedEventArgs : EventArgs
    {
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
    }

    public class StatusMessageEventArgs : EventArgs
    {
    }

    public class TitleChangedEventArgs : EventArgs
    {
    }

    public interface IDisplayHandler
    {
        void OnAddressChanged(IWebBrowser browserControl, AddressChangedEventArgs addressChangedArgs);

        bool OnAutoResize(IWebBrowser browserControl, IBrowser browser, Size newSize);

        void OnTitleChanged(IWebBrowser browserControl, TitleChangedEventArgs titleChangedArgs);

        void OnFaviconUrlChange(IWebBrowser browserControl, IBrowser browser, IList<string> urls);

        void OnFullscreenModeChange(IWebBrowser browserControl, IBrowser browser, bool fullscreen);

        void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress);

        bool OnTooltipChanged(IWebBrowser browserControl, ref string text);

        void OnStatusMessage(IWebBrowser browserControl, StatusMessageEventArgs statusMessageArgs);

        bool OnConsoleMessage(IWebBrowser browserControl, ConsoleMessageEventArgs consoleMessageArgs);

        bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CursorType type, CursorInfo customCursorInfo);
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);

        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);

        bool DoClose(IWebBrowser browserControl, IBrowser browser);

        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
    }
}

namespace CefSharp.Enums
{
    public enum CursorType
    {
        Pointer
    }
}

namespace CefSharp.Structs
{
    public struct CursorInfo
    {
    }

    public struct Size
    {
    }
}
