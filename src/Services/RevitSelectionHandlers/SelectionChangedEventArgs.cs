/*
 * Event data carrying the element ids of a selection change as a read-only list copied at
 * construction.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Evleria.Quavolio.SearchPlugin.Services.RevitSelectionHandlers
{
    public class SelectionChangedEventArgs : EventArgs
    {
        private readonly List<ElementId> elements;

        public SelectionChangedEventArgs(IEnumerable<ElementId> elements)
        {
            // Null input gives an empty list, so handlers need no null check; ToList copies the
            // source, so later changes to it do not show here.
            if (elements == null)
            {
                this.elements = new List<ElementId>();
            }
            else
            {
                this.elements = elements.ToList();
            }
        }

        public IReadOnlyList<ElementId> Elements => elements;
    }
}
