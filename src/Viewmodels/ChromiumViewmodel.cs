/*
 * View model for the browser window. It holds the ChromiumWebBrowser that ChromiumView assigns,
 * exposes commands that raise fullscreen events for the view or open developer tools, and pushes
 * selection changes into the page. Selection calls are marshalled through the IThreadDispatcher's
 * SynchronizationContext and run a script that calls the configured JavaScript function only if
 * the page defines it.
 */
using CefSharp;
using CefSharp.Wpf;

using CP = System.ComponentModel.Composition;

using Evleria.Quavolio.SearchPlugin.Services.Threading;

using Prism.Commands;

using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using Evleria.Quavolio.SearchPlugin.Configuration;
using Evleria.Quavolio.SearchPlugin.DTO;

using Newtonsoft.Json;


namespace Evleria.Quavolio.SearchPlugin.Viewmodels
{
    /// <summary>
    /// NonShared gives each import its own instance, so every window has a separate browser
    /// reference and event subscriptions.
    /// </summary>
    [Export(typeof(ChromiumViewmodel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChromiumViewmodel : ViewModelBase
    {
        public event Action ToggleFullScreen;
        public event Action ExitFullscreen;

        private readonly PluginConfiguration configuration;
        private DelegateCommand fullscreenCommand;
        private DelegateCommand leaveFullscreenCommand;
        private DelegateCommand developerConsoleCommand;
        private readonly IThreadDispatcher dispatcher;

        protected virtual void OnToggleFullScreen()
        {
            ToggleFullScreen?.Invoke();
        }

        protected virtual void OnExitFullScreen()
        {
            ExitFullscreen?.Invoke();
        }

        protected void OnToggleConsole()
        {
            // The null check skips opening tools when no underlying browser is returned.
            IBrowser b = this.Browser.GetBrowser();
            b?.ShowDevTools();
        }

        /// <summary>
        /// Checks run first on the caller's thread and again inside the dispatched callback; Send
        /// blocks the caller until the callback has run. With SelectionChangedEvent set to onSel,
        /// the script reads "if (typeof onSel !== 'undefined' &amp;&amp; typeof onSel ===
        /// 'function') { onSel(&lt;serialized element.ToJson()&gt;) }".
        /// </summary>
        public void OnSelectionChanged(SelectedElement element)
        {
            if (Browser == null) { return; }
            if (!Browser.CanExecuteJavascriptInMainFrame) { return; } // ignore when unable to execute javascript such as when first loading

            dispatcher.Context.Send(x =>
            {
                var b = Browser.WebBrowser;
                if (b == null) { return; }

                if (b.CanExecuteJavascriptInMainFrame)
                {
                    if (element != null)
                    {
                        b.EvaluateScriptAsync("if (typeof " + this.configuration.SelectionChangedEvent + " !== 'undefined' && typeof " + this.configuration.SelectionChangedEvent + " === 'function') { " + this.configuration.SelectionChangedEvent + "(" + JsonConvert.SerializeObject(element.ToJson()) + ")}");
                    }
                    else
                    {
                        // With no element, the configured page function is called with null.
                        b.EvaluateScriptAsync("if (typeof " + this.configuration.SelectionChangedEvent + " !== 'undefined' && typeof " + this.configuration.SelectionChangedEvent + " === 'function') { " + this.configuration.SelectionChangedEvent + "(null) }");
                    }
                }
            }, null);
        }

        [ImportingConstructor]
        internal ChromiumViewmodel(PluginConfiguration configuration, IThreadDispatcher dispatcher)
        {
            this.configuration = configuration;
            this.dispatcher = dispatcher;
            // Missing configured sizes fall back to 600 by 1000, replacing the base class defaults
            // of 600 by 1024.
            Width = configuration.InitialWidth ?? 600;
            Height = configuration.InitialHeight ?? 1000;
        }

        private string url;

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public ChromiumWebBrowser Browser { get; set; }

        /// <summary>
        /// Each command is created on first read and then cached; its CanExecute always returns
        /// true.
        /// </summary>
        public ICommand FullscreenCommand =>
            fullscreenCommand ?? (fullscreenCommand = new DelegateCommand(
                () => { this.OnToggleFullScreen(); },
                () => true));

        public ICommand LeaveFullscreenCommand =>
            leaveFullscreenCommand ?? (leaveFullscreenCommand = new DelegateCommand(
                () => { this.OnExitFullScreen(); },
                () => true));

        public ICommand DeveloperConsoleCommand =>
            developerConsoleCommand ?? (developerConsoleCommand = new DelegateCommand(
                () => { this.OnToggleConsole(); },
                () => true));
    }
}
