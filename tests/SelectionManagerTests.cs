/*
 * Exercises the selection manager, composed through Host against an in-memory Revit application,
 * by changing the active document's selection and then idling the application. The constructor
 * records the integer ids of every SelectionChanged event, so each test asserts the exact sequence
 * of reported selections.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evleria.Quavolio.SearchPlugin.Services.RevitSelectionHandlers;
using Xunit;

namespace Evleria.Quavolio.SearchPlugin.Tests
{
    public class SelectionManagerTests
    {
        private readonly UIApplication revit = new UIApplication { ActiveUIDocument = new UIDocument(new Document()) };
        private readonly UIControlledApplication application;
        private readonly SelectionManager manager;
        private readonly List<int[]> changes = new List<int[]>();

        public SelectionManagerTests()
        {
            this.application = new UIControlledApplication(this.revit);
            this.manager = (SelectionManager)Host.Compose(this.application, typeof(SelectionManager)).GetExportedValue<ISelectionManager>();
            // ToArray takes the ids when the event is raised, so each entry keeps the selection as
            // it was then.
            this.manager.SelectionChanged += (s, e) => this.changes.Add(e.Elements.Select(x => x.IntegerValue).ToArray());
        }

        /// <summary>
        /// Selects in Revit, then lets Revit idle once the manager's throttle has passed.
        /// </summary>
        private void Select(params int[] ids)
        {
            // With no active document the null-conditional skips setting ids, and only the Idle
            // call runs.
            this.revit.ActiveUIDocument?.Selection.SetElementIds(ids.Select(x => new ElementId(x)).ToList());
            Thread.Sleep(400);
            this.application.Idle();
        }

        [Fact]
        public void RaisesSelectionChangedOnlyWhenTheSelectionChanges()
        {
            this.Select(1, 6);
            // Repeating 1, 6 must add no entry, as the expected list shows.
            this.Select(1, 6);
            this.Select(2, 5);

            Assert.Equal(new[] { new[] { 1, 6 }, new[] { 2, 5 } }, this.changes);
        }

        [Fact]
        public void ReadsNothingWithoutAnActiveDocument()
        {
            this.revit.ActiveUIDocument = null;

            this.Select();

            Assert.Empty(this.changes);
        }

        [Fact]
        public void StopsListeningAfterDispose()
        {
            // Disposing before selecting means the later Idle must raise nothing.
            this.manager.Dispose();

            this.Select(3);

            Assert.Empty(this.changes);
        }
    }
}
