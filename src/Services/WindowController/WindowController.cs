/*
 * Shows a view model in a new window from the "CONTENTWINDOW" factory, owned by the Revit main
 * window and centred on it. It wires the view model's CloseRequested event to close that window,
 * and for browser view models it disposes the browser first.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Interop;

using Autodesk.Revit.UI;

using Evleria.Quavolio.SearchPlugin.Viewmodels;
using Evleria.Quavolio.SearchPlugin.Views;

using CP = System.ComponentModel.Composition;

namespace Evleria.Quavolio.SearchPlugin.Services.WindowController
{
    [Export(typeof(IWindowController))]
    public class WindowController : IWindowController
    {
        private readonly UIControlledApplication app;
        private readonly Func<Window> activeWindowGenerator;

        [ImportingConstructor]
        public WindowController
            (
            [Import("REVITUIAPP")] UIControlledApplication app,
            [Import("CONTENTWINDOW")] Func<Window> contentWindow
            )
        {
            this.app = app;
            this.activeWindowGenerator = contentWindow;
        }

        public Window ShowWindow(ViewModelBase vm)
        {
            Window activeWindow = this.activeWindowGenerator.Invoke();
            // WindowInteropHelper sets the Win32 owner handle so the WPF window stays above the
            // Revit main window and minimizes with it; the helper object itself is not kept.
            _ = new WindowInteropHelper(activeWindow) { Owner = app.MainWindowHandle };

            // add a close event to all view models, when set
            if (vm is ChromiumViewmodel browserVm)
            {
                // By close time Browser has been set by ChromiumView, which happens when
                // DataContext is assigned below.
                vm.CloseRequested += (s, e) =>
                                     {
                                         browserVm.Browser.Dispose();
                                         activeWindow.Close();
                                     };
            }
            else
            {
                vm.CloseRequested += (s, e) => { activeWindow.Close(); };
            }


            activeWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Assigning DataContext before Show lets ContentWindow take its size and lets
            // ChromiumView wire the browser before the window first appears.
            activeWindow.DataContext = vm;
            activeWindow.Show();

            return activeWindow;
        }
    }
}
