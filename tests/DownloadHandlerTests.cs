/*
 * Drives DownloadHandler.OnBeforeDownload with a recording callback: a live callback must be
 * continued under the item's suggested name with the save dialog shown and then disposed, and a
 * disposed one must be left untouched.
 */
using CefSharp;
using Evleria.Quavolio.SearchPlugin.CefHandlers;
using Xunit;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    public class DownloadHandlerTests
    {
        private class BeforeDownloadCallback : IBeforeDownloadCallback
        {
            public bool IsDisposed { get; set; }

            /// <summary>
            /// Null until Continue runs, so a test can tell a callback that was never continued
            /// from any argument pair.
            /// </summary>
            public (string Path, bool ShowDialog)? Continued { get; private set; }

            public void Continue(string downloadPath, bool showDialog) => this.Continued = (downloadPath, showDialog);

            public void Dispose() => this.IsDisposed = true;
        }

        [Fact]
        public void ContinuesUnderTheSuggestedNameWithTheSaveDialog()
        {
            BeforeDownloadCallback callback = new BeforeDownloadCallback();

            // Both browser arguments are null, so the outcome can only come from the download item
            // and the callback.
            new DownloadHandler().OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "plan.pdf" }, callback);

            Assert.Equal(("plan.pdf", true), callback.Continued);
            Assert.True(callback.IsDisposed);
        }

        [Fact]
        public void LeavesADisposedCallbackAlone()
        {
            BeforeDownloadCallback callback = new BeforeDownloadCallback { IsDisposed = true };

            new DownloadHandler().OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "plan.pdf" }, callback);

            Assert.Null(callback.Continued);
        }
    }
}
