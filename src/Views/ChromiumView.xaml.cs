/*
 * Attaches the XAML browser control to a ChromiumViewmodel once one becomes the DataContext. It
 * installs CefSharp handlers, a request context with a persistent cache and a JavaScript object
 * named "revit", copies page title changes to the view model, and answers the view model's
 * fullscreen events by restyling the hosting window.
 */
using CefSharp;

using Evleria.Quavolio.SearchPlugin.CefHandlers;
using Evleria.Quavolio.SearchPlugin.ExposedFunctions;
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Evleria.Quavolio.SearchPlugin.Viewmodels;

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Evleria.Quavolio.SearchPlugin.Views
{
    /// <summary>
    /// Interaction logic for ChromiumView.xaml
    /// </summary>
    public partial class ChromiumView : UserControl
    {
        private readonly IExposedJavascriptFunctions javascript;

        public ChromiumView()
        {
            InitializeComponent();
            // Resolved once per view, so the same exposed-functions instance is registered with
            // the browser during wiring.
            javascript = MefServiceLocator.Instance.GetInstance<IExposedJavascriptFunctions>();
            DataContextChanged += ChromiumView_DataContextChanged;
        }

        private void ChromiumView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the current view model keeps the fullscreen handlers, so one that is replaced
            // or cleared no longer holds this view or restyles its window.
            if (e.OldValue is ChromiumViewmodel old)
            {
                old.ExitFullscreen -= Cv_ExitFullscreen;
                old.ToggleFullScreen -= Cv_ToggleFullScreen;
            }

            if (DataContext is ChromiumViewmodel vm)
            {
                // Cache, cookies and preferences go to one folder under local application data, so
                // they are kept across windows and host restarts.
                var contextSettings = new RequestContextSettings
                {
                    CachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Quavolio", "Cache"),
                    PersistSessionCookies = true,
                    PersistUserPreferences = true,
                };

                vm.Browser = Chromium;
                vm.ExitFullscreen += Cv_ExitFullscreen;
                vm.ToggleFullScreen += Cv_ToggleFullScreen;

                // Skips wiring when this control is already wired, for this view model or an
                // earlier one, which would otherwise subscribe the title twice and register the
                // "revit" object again.
                if (Chromium.JavascriptObjectRepository.IsBound("revit"))
                {
                    return;
                }

                vm.Browser.DisplayHandler = new DisplayHandler();
                vm.Browser.DownloadHandler = new DownloadHandler();
                vm.Browser.MenuHandler = new MenuHandler();
                vm.Browser.LifeSpanHandler = MefServiceLocator.Instance.GetInstance<LifeSpanHandler>();
                vm.Browser.TitleChanged += UpdateTitle;
                // An existing request context is kept; only a browser without one receives the
                // cache settings above.
                if (vm.Browser.RequestContext == null)
                {
                    vm.Browser.RequestContext = new RequestContext(contextSettings);
                }

                // The third argument true registers the object for asynchronous binding, so page
                // script calls its methods as promises.
                vm.Browser.JavascriptObjectRepository.Register("revit", javascript, true, new BindingOptions());
            }
        }

        private void UpdateTitle(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is ChromiumViewmodel vm)
            {
                // e.NewValue is the page's new title, which becomes the view model's Title.
                vm.Title = e.NewValue.ToString();
            }
        }

        private void Cv_ToggleFullScreen()
        {
            // Maximized serves as the fullscreen marker: a window the user maximized by hand
            // counts as fullscreen, so the first toggle restores it with a border instead of going
            // borderless.
            Window parent = Window.GetWindow(Chromium);
            if (parent.WindowState == WindowState.Maximized)
            {
                parent.WindowStyle = WindowStyle.SingleBorderWindow;
                parent.WindowState = WindowState.Normal;
            }
            else
            {
                parent.WindowStyle = WindowStyle.None;
                parent.WindowState = WindowState.Maximized;
            }
        }

        private void Cv_ExitFullscreen()
        {
            Window parent = Window.GetWindow(Chromium);
            parent.WindowStyle = WindowStyle.SingleBorderWindow;
            parent.WindowState = WindowState.Normal;
        }
    }
}
