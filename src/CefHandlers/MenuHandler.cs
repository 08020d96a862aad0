/*
 * Replaces CefSharp's built-in context menu with a WPF ContextMenu built from the Chromium menu
 * model. RunContextMenu copies each model entry's label, command id and enabled flag into tuples
 * on the calling thread. It then switches to the browser's dispatcher, builds menu items and
 * separators, and assigns the menu to the control. Closing the menu cancels the Chromium callback,
 * and a later dismissal clears the control's ContextMenu. OnContextMenuCommand handles only the
 * two dev-tools ids when Chromium dispatches a command itself; any other id returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using Prism.Commands;

namespace Evleria.Quavolio.SearchPlugin.CefHandlers
{
    /// <summary>
    /// Handler for the menu on right click
    /// </summary>
    [Export(typeof(IContextMenuHandler))]
    public class MenuHandler : IContextMenuHandler
    {
        /// <summary>
        /// These ids are compared with commandId below and are also used as case labels in the WPF
        /// item switch. They must differ from every CefMenuCommand value handled there, because C#
        /// rejects duplicate case labels.
        /// </summary>
        private const CefMenuCommand ShowDevToolsCommand = (CefMenuCommand)26501;
        private const CefMenuCommand CloseDevToolsCommand = (CefMenuCommand)26502;

        /// <summary>
        /// Event that fire before a menu is opened.
        /// </summary>
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
        }

        /// <summary>
        /// Event that fire when a in the Menu has been click.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // Returning true tells CefSharp the command has been handled, while the false at the
            // end leaves any other id to Chromium's default handling.
            if (commandId == ShowDevToolsCommand)
            {
                browser.GetHost().ShowDevTools();
                return true;
            }

            if (commandId == CloseDevToolsCommand)
            {
                browser.GetHost().CloseDevTools();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Event that fire when conext menu was dimissed
        /// </summary>
        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
            // The cast throws if the control is not the WPF ChromiumWebBrowser. Invoke is
            // synchronous, so the control no longer holds the menu set in RunContextMenu by the
            // time this method returns.
            var chromiumWebBrowser = (ChromiumWebBrowser)browserControl;
            chromiumWebBrowser.Dispatcher.Invoke(() => chromiumWebBrowser.ContextMenu = null);
        }

        /// <summary>
        /// Event that process the context menu operations.
        /// </summary>
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            var chromiumWebBrowser = (ChromiumWebBrowser)browserControl;

            // The model is read here, before the thread switch. ToList is needed because
            // GetMenuItems is lazy and would otherwise read the model later, inside the dispatcher
            // lambda.
            var menuItems = GetMenuItems(model).ToList();
            // Invoke blocks until the menu is built and assigned, so the true returned at the end
            // is only reported after the menu exists.
            chromiumWebBrowser.Dispatcher.Invoke(new Action(() =>
            {
                // Setting IsOpen in the initializer opens the menu right away, without waiting for
                // WPF's own right-click handling on the control.
                var menu = new ContextMenu()
                {
                    IsOpen = true
                };

                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe, which makes it run once per menu. No item calls the callback's
                // Continue; commands act on the browser directly, so the callback is cancelled on
                // every close, whether or not an item was chosen.
                RoutedEventHandler handler = null;
                handler = (s, e) =>
                {
                    menu.Closed -= handler;
                    if (!callback.IsDisposed)
                    {
                        callback.Cancel();
                    }
                };

                menu.Closed += handler;
                foreach (var item in menuItems)
                {
                    // For example, a model entry ("", NotFound, false) becomes a Separator, while
                    // ("&Back", Back, true) becomes an enabled item.
                    if (item.Item2 == CefMenuCommand.NotFound && string.IsNullOrWhiteSpace(item.Item1))
                    {
                        menu.Items.Add(new Separator());
                    }
                    else
                    {
                        // Replacing & with _ turns Chromium's mnemonic marker into WPF's
                        // access-key marker, so "&Copy" becomes "_Copy".
                        menu.Items.Add(new MenuItem
                        {
                            Header = item.Item1.Replace("&", "_"),
                            IsEnabled = item.Item3,
                            Command = new DelegateCommand(() =>
                            {
                                // The switch runs when the item is clicked, using the browser and
                                // parameters captured from this RunContextMenu call. Each item
                                // captures its own tuple, because foreach gives every iteration a
                                // fresh variable. An id with no case here does nothing when its
                                // item is clicked.
                                switch (item.Item2)
                                {
                                    //Back                      
                                    case CefMenuCommand.Back:
                                        browser.GoBack();
                                        break;
                                    //Forward
                                    case CefMenuCommand.Forward:
                                        browser.GoForward();
                                        break;
                                    //Cut
                                    case CefMenuCommand.Cut:
                                        browser.FocusedFrame.Cut();
                                        break;
                                    //Copy
                                    case CefMenuCommand.Copy:
                                        browser.FocusedFrame.Copy();
                                        break;
                                    //Paste
                                    case CefMenuCommand.Paste:
                                        browser.FocusedFrame.Paste();
                                        break;
                                    //Print
                                    case CefMenuCommand.Print:
                                        browser.GetHost().Print();
                                        break;
                                    //ViewSource
                                    case CefMenuCommand.ViewSource:
                                        browser.FocusedFrame.ViewSource();
                                        break;
                                    //Undo
                                    case CefMenuCommand.Undo:
                                        browser.FocusedFrame.Undo();
                                        break;
                                    //Stop
                                    case CefMenuCommand.StopLoad:
                                        browser.StopLoad();
                                        break;
                                    //SelectAll
                                    case CefMenuCommand.SelectAll:
                                        browser.FocusedFrame.SelectAll();
                                        break;
                                    //Redo
                                    case CefMenuCommand.Redo:
                                        browser.FocusedFrame.Redo();
                                        break;
                                    case CefMenuCommand.Find:
                                        // This searches for the page text that was selected when
                                        // the menu opened. It searches forward and ignores case,
                                        // and it starts a new search rather than a find-next.
                                        browser.GetHost().Find(0, parameters.SelectionText, true, false, false);
                                        break;
                                    case CefMenuCommand.Reload:
                                        browser.Reload();
                                        break;
                                    case CefMenuCommand.ReloadNoCache:
                                        // Passing true reloads while ignoring the cache.
                                        browser.Reload(true);
                                        break;
                                    case CefMenuCommand.AddToDictionary:
                                        // The word added is the one Chromium reported as
                                        // misspelled under the cursor.
                                        browser.GetHost().AddWordToDictionary(parameters.MisspelledWord);
                                        break;
                                    //Show dev tools                             
                                    case ShowDevToolsCommand:
                                        browser.GetHost().ShowDevTools();
                                        break;
                                    //Close dev tools
                                    case CloseDevToolsCommand:
                                        browser.GetHost().CloseDevTools();
                                        break;
                                }
                            })
                        });
                    }
                }

                chromiumWebBrowser.ContextMenu = menu;
            }));

            // Returning true tells CefSharp that this handler shows the menu itself, so Chromium
            // does not show its own.
            return true;
        }

        private static IEnumerable<Tuple<string, CefMenuCommand, bool>> GetMenuItems(IMenuModel model)
        {
            // The method reads the model index by index while it is enumerated. An empty model
            // yields nothing, so an empty ContextMenu is opened.
            for (var i = 0; i < model.Count; i++)
            {
                var label = model.GetLabelAt(i);
                var id = model.GetCommandIdAt(i);
                var enabled = model.IsEnabledAt(i);
                yield return new Tuple<string, CefMenuCommand, bool>(label, id, enabled);
            }
        }
    }
}
