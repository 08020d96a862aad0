/*
 * Opens and tracks the plugin's browser windows and sends the Revit selection to them. Run picks
 * the start url from the locale that matches the user's language, and OpenPopup takes the same
 * path under the key "Popup". OpenBrowser runs synchronously on the dispatcher context. It creates
 * one window per key the first time, and afterwards it only replaces that window's view model and
 * activates it. Each selection change becomes a function queued through the external event
 * manager. A background task waits for that function and passes its result to every open window's
 * ChromiumViewmodel on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Evleria.Quavolio.SearchPlugin.Configuration;
using Evleria.Quavolio.SearchPlugin.DTO;
using Evleria.Quavolio.SearchPlugin.Models;
using Evleria.Quavolio.SearchPlugin.Services.EventManager;
using Evleria.Quavolio.SearchPlugin.Services.Mef;
using Evleria.Quavolio.SearchPlugin.Services.RevitSelectionHandlers;
using Evleria.Quavolio.SearchPlugin.Services.Threading;
using Evleria.Quavolio.SearchPlugin.Services.WindowController;
using Evleria.Quavolio.SearchPlugin.Viewmodels;
using Autodesk.Revit.UI;

namespace Evleria.Quavolio.SearchPlugin.Controllers
{
    [Export(typeof(IBaseLogicController))]
    internal class BaseLogicController : IBaseLogicController
    {
        private readonly UIControlledApplication app;
        private readonly PluginConfiguration configuration;
        private readonly IRevitExternalEventManager eventManager;
        private readonly IWindowController windowController;
        private readonly ISelectionManager selectionManager;
        private readonly IThreadDispatcher dispatcher;

        /// <summary>
        /// Keyed by "Tools" or "Popup", this holds at most one window per key. It is read and
        /// changed only on the dispatcher context.
        /// </summary>
        private readonly Dictionary<string, Window> activeWindows = new Dictionary<string, Window>();

        /// <summary>
        /// The user32 SetForegroundWindow call is used to give focus back to the Revit main window
        /// once the last plugin window closes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.DLL", EntryPoint = "SetForegroundWindow")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [ImportingConstructor]
        public BaseLogicController(
            [Import("REVITUIAPP")]
            UIControlledApplication app,
            PluginConfiguration configuration,
            IWindowController windowController,
            IRevitExternalEventManager eventManager,
            ISelectionManager selectionManager,
            IThreadDispatcher dispatcher)
        {
            this.app = app;
            this.configuration = configuration;
            this.windowController = windowController;
            this.eventManager = eventManager;
            this.selectionManager = selectionManager;
            // The controller receives selection changes from construction on.
            this.selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
            this.dispatcher = dispatcher;
        }

        private void SelectionManager_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ElementId selection = null;
            // Only a single selected element is looked up. For example, with 0 or 3 elements
            // selected, selection stays null and the windows receive a null result.
            if (e.Elements != null && e.Elements.Count() == 1)
            {
                selection = e.Elements.FirstOrDefault();
            }

            SetSelectedElement(selection);
        }

        private void SetSelectedElement(ElementId selection)
        {
            // The function runs later with the UIApplication supplied by the event manager. A null
            // selection returns null without touching the document.
            var act = new QueueItemFunction<SelectedElement>()
            {
                FunctionToExecute = (app, cancelationToken) =>
                {
                    if (selection == null)
                    {
                        return null;
                    }

                    var selectedElement = app.ActiveUIDocument?.Document.GetElement(selection);

                    var materialList = new List<string>();
                    // Passing false to GetMaterialIds leaves paint materials out, and each
                    // remaining material id is resolved to its Name.
                    foreach (var materialId in selectedElement.GetMaterialIds(false))
                    {
                        materialList.Add(app.ActiveUIDocument.Document.GetElement(materialId).Name);
                    }

                    return selectedElement.CreateDtoForSelection(materialList);
                }
            };
            eventManager.EnqueueItem(act);

            // A background task waits for the queued function so this handler does not block.
            // ReThrowIfNeeded rethrows a failure from the function inside the task, which skips
            // the window updates.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Wait for the function to be executed
                act.Completed.WaitOne(System.Threading.Timeout.Infinite);
                act.ReThrowIfNeeded();
                // The windows are listed on the dispatcher thread, which alone adds and removes
                // them.
                Window[] windows = null;
                // The window list is copied on the dispatcher thread so that the loop below is not
                // affected when a window closes.
                dispatcher.Context.Send(_ => windows = activeWindows.Values.ToArray(), null);
                foreach (var window in windows)
                {
                    dispatcher.Context.Send(
                        _ =>
                        {
                            if (window.DataContext is ChromiumViewmodel vm)
                            {
                                vm.OnSelectionChanged(act.Result);
                            }
                        },
                        null);
                }
            });
        }

        public void Run()
        {
            var userSettings = MefServiceLocator.Instance.GetInstance<UserSettings>();
            // A language with no configured locale opens the start page of the first locale.
            var initialUrl = (this.configuration.Locales.FirstOrDefault(y => y.Locale.Equals(userSettings.LanguageCode, StringComparison.OrdinalIgnoreCase)) ?? this.configuration.Locales.First()).Url;
            
            // A second Run reuses the open "Tools" window and navigates it by giving it a fresh
            // view model. The Locale match ignores case, and First throws when Locales is empty.
            OpenBrowser("Tools", initialUrl);
        }

        public void OpenPopup(string url)
        {
            OpenBrowser("Popup", url);
        }

        private void OpenBrowser(string key, string url)
        {
            dispatcher.Context.Send(
                _ =>
                {
                    PluginApplication.Init();
                    var vm = MefServiceLocator.Instance.GetInstance<ChromiumViewmodel>();
                    vm.Url = url;
                    // A window is created only for the first request with a given key. Later
                    // requests fall through to the refresh below.
                    if (!activeWindows.ContainsKey(key))
                    {
                        activeWindows.Add(key, this.windowController.ShowWindow(vm));
                        // Removing the key lets the next OpenBrowser create a new window. When the
                        // last window closes and Revit's main window handle is known, focus
                        // returns to Revit.
                        activeWindows[key].Closed += (s, e) =>
                        {
                            activeWindows.Remove(key);

                            if (activeWindows.Count == 0 && app.MainWindowHandle != IntPtr.Zero)
                            {
                                SetForegroundWindow(app.MainWindowHandle);
                            }
                        };
                    }

                    // Refresh
                    activeWindows[key].DataContext = vm;
                    // Activate brings the existing or new window to the front.
                    activeWindows[key].Activate();
                },
                null);
        }
    }
}
