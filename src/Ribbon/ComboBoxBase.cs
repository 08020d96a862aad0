/*
 * Defaults for ribbon combo boxes: a placeholder option list and drop-down and selection handlers
 * that do nothing.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI.Events;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    abstract class ComboBoxBase
    {
        /// <summary>
        /// Builds a new one-item list on each call, so callers may change it freely.
        /// </summary>
        public static List<string> Options()
        {
            return new List<string>() { "NoOptionsSet" };
        }

        public static void DropDownOpened(object sender, ComboBoxDropDownOpenedEventArgs e)
        {

        }

        public static void DropDownClosed(object sender, ComboBoxDropDownClosedEventArgs e)
        {

        }

        public static void CurrentChanged(object sender, ComboBoxCurrentChangedEventArgs e)
        {

        }
    }
}
