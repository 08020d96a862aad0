using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Evleria.Quavolio.SearchPlugin.Services.RevitSelectionHandlers
{
    /// <summary>
    /// Manages the revit selection events
    /// </summary>
    internal interface ISelectionManager
    {
        /// <summary>
        /// Raised when the selection state of elements changes
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Get the list of ids of the currently selected elements
        /// </summary>
        /// <returns>The Ids</returns>
        IEnumerable<ElementId> GetCurrentSelection();
    }
}
