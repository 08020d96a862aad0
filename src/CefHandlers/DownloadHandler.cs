using System;
using System.ComponentModel.Composition;
using System.Windows;
using CefSharp;

namespace Evleria.Quavolio.SearchPlugin.CefHandlers
{
    /// <summary>
    /// Handler for the downloading events
    /// </summary>
    [Export(typeof(IDownloadHandler))]
    public class DownloadHandler : IDownloadHandler
    {
        /// <summary>
        /// Event called when a download is about to start.
        /// </summary>
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            this.OnBeforeDownloadFired?.Invoke(this, downloadItem);
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    callback.Continue(downloadItem.SuggestedFileName, true);
                }
            }
        }

        /// <summary>
        /// Event executed when the downloading process runs
        /// </summary>
        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            this.OnDownloadUpdatedFired?.Invoke(this, downloadItem);
        }

        /// <summary>
        /// Event that fire before a download starts
        /// </summary>
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;

        /// <summary>
        /// Event that fire when the download process runs
        /// </summary>
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;
    }
}
