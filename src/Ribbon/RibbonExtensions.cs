/*
 * Finds ribbon panels and items by tab and panel name. Revit refuses to create a tab that exists
 * and to list the panels of a tab that does not, so both cases are caught here.
 */
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    internal static class RibbonExtensions
    {
        /// <summary>
        /// Returns the named panel on the named tab, creating the tab and the panel when absent.
        /// </summary>
        public static RibbonPanel GetRibbonPanel(this UIControlledApplication application, string tabName, string panelName)
        {
            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch (Exception)
            {
                // the tab exists already
            }

            return application.GetRibbonPanels(tabName).FirstOrDefault(x => x.Name == panelName)
                ?? application.CreateRibbonPanel(tabName, panelName);
        }

        /// <summary>
        /// Returns the item of that name and type on the panel, or null when the tab, the panel or
        /// the item is absent.
        /// </summary>
        public static T GetRibbonItem<T>(this UIApplication application, string tabName, string panelName, string itemName)
            where T : RibbonItem
        {
            List<RibbonPanel> panels;
            try
            {
                panels = application.GetRibbonPanels(tabName);
            }
            catch (Exception)
            {
                return null;
            }

            RibbonPanel panel = panels.FirstOrDefault(x => x.Name == panelName);
            return panel?.GetItems().OfType<T>().FirstOrDefault(x => x.Name == itemName);
        }
    }
}
