/*
 * Stand-in for CefSharp's WPF browser control, which is not served here. It keeps what the add-in
 * hands it (address, handlers, request context, bound objects) but renders nothing: it has no
 * underlying browser, so GetBrowser gives null and no script can run in it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IJavascriptObjectRepository, IDisposable
    {
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(nameof(Address), typeof(string), typeof(ChromiumWebBrowser));

        private readonly Dictionary<string, object> boundObjects = new Dictionary<string, object>();

        public event DependencyPropertyChangedEventHandler TitleChanged;

        public string Address
        {
            get => (string)this.GetValue(AddressProperty);
            set => this.SetValue(AddressProperty, value);
        }

        public IDisplayHandler DisplayHandler { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public RequestContext RequestContext { get; set; }

        public IJavascriptObjectRepository JavascriptObjectRepository => this;

        public IWebBrowser WebBrowser => this;

        public bool CanExecuteJavascriptInMainFrame => false;

        public IBrowser GetBrowser() => null;

        public Task EvaluateScriptAsync(string script) => Task.CompletedTask;

        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            this.boundObjects[name] = objectToBind;
        }

        public bool IsBound(string name) => this.boundObjects.ContainsKey(name);

        public void Dispose()
        {
            this.boundObjects.Clear();
        }
    }
}
