/*
 * Detects changes in the Revit selection and raises SelectionChanged with the selected element
 * ids. A background task re-arms the okToListen flag every 250 ms. RevitIdleHandler clears the
 * flag on entry, so Revit's Idling events cause at most one selection check per window. Each check
 * compares the new selection with the cached count, XOR hash and sorted id list, cheapest test
 * first, and raises the event only when they differ. GetCurrentSelection reads that cache, so it
 * reflects the last change that was detected, not the live selection.
 */
namespace Evleria.Quavolio.SearchPlugin.Services.RevitSelectionHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Events;

    [Export(typeof(ISelectionManager))]
    public class SelectionManager : ISelectionManager, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Throttle window: a larger value means fewer checks but later SelectionChanged events.
        /// </summary>
        private const int INTERNALLOOP_TIMEOUT_MS = 250;
        private Action _unhook;
        /// <summary>
        /// volatile because the background task writes it while the Revit idling thread reads and
        /// clears it.
        /// </summary>
        private volatile bool okToListen = false;

        private int ElCount;

        /// <summary>
        /// XOR of the ids at the last detected change, or 0 for an empty selection.
        /// </summary>
        private int curHash;

        #endregion

        #region Events

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnSelectionChanged(IEnumerable<Autodesk.Revit.DB.ElementId> elements)
        {

            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            EventHandler<SelectionChangedEventArgs> handler = SelectionChanged;

            // Raise the event by using the () operator.
            if (handler != null)
                handler(this, new SelectionChangedEventArgs(elements));
        }

        #endregion

        /// <summary>
        /// Lists all the currently selected elements ids
        /// </summary>
        private List<int> currentElements = new List<int>();

        private readonly AutoResetEvent idleLoopTerminate = new AutoResetEvent(false);

        #region Constructors
        [ImportingConstructor]
        public SelectionManager([Import("REVITUIAPP")]UIControlledApplication app)
        {
            // Register revit idling event
            app.Idling += RevitIdleHandler;

            // Unhook code
            _unhook = () =>
            {
                app.Idling -= RevitIdleHandler;
            };

            // Loop to prevent slamming Revit with selection events.
            Task.Factory.StartNew(() =>
            {
                // Initialized to enable loop on cold start
                okToListen = true;

                // WaitOne times out every 250 ms and returns false, which re-arms the flag; after
                // Dispose calls Set it returns true and the task ends.
                while (!idleLoopTerminate.WaitOne(INTERNALLOOP_TIMEOUT_MS))
                {
                    okToListen = true;
                }
            });
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources.
                idleLoopTerminate.Set();
                // _unhook is nulled after use, so a second Dispose does not detach the handler
                // again.
                if (_unhook != null)
                {
                    _unhook();
                    _unhook = null;
                }
            }
        }

        private void RevitIdleHandler(object sender, IdlingEventArgs e)
        {
            if (!okToListen) return;

            okToListen = false;

            UIApplication uiApp = sender as UIApplication;

            if (uiApp == null)
                return;

            // With no open document there is nothing to read, and the flag stays cleared until the
            // next re-arm.
            if (uiApp.ActiveUIDocument == null)
                return;

            List<Autodesk.Revit.DB.ElementId> docElements = uiApp.ActiveUIDocument.Selection.GetElementIds().ToList();

            // With the same count, the hashes are compared, and on a hash match so are the full
            // sorted lists. For example, {1, 6} and {2, 5} both XOR to 7 with count 2, so only the
            // ordered comparison tells them apart.
            if (docElements.Count() == ElCount)
            {
                int tempHash = docElements.Count() == 0 ? 0 : docElements.Select(X => X.IntegerValue).Xor();

                if (tempHash == curHash)
                {
                    // The selection is unchanged, so the cache stays as it is and no event is
                    // raised.
                    if (docElements.Select(X => X.IntegerValue).OrderedCompareEqual(currentElements))
                        return;
                }
                else
                {
                    curHash = tempHash;
                }

                // The cache is kept in ascending order because OrderedCompareEqual sorts only its
                // source side.
                this.currentElements = docElements.Select(X => X.IntegerValue).OrderBy(X => X).ToList();
            }
            else
            {
                // A different count means the selection surely changed, so the hash and cache are
                // rebuilt without comparing.
                curHash = docElements.Count() == 0 ? 0 : docElements.Select(X => X.IntegerValue).Xor();
                this.currentElements = docElements.Select(X => X.IntegerValue).OrderBy(X => X).ToList();
            }

            ElCount = docElements.Count();
            // Raised on the thread that runs the Idling handler, with the ids in the order Revit
            // returned them.
            OnSelectionChanged(docElements);

        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated. It copies the cached ids
        /// with ToList and wraps each int back into an ElementId, in ascending order.
        /// </summary>
        public IEnumerable<Autodesk.Revit.DB.ElementId> GetCurrentSelection()
        {
            List<int> selected;
            if (currentElements != null)
            {
                selected = currentElements.ToList();
                foreach (Autodesk.Revit.DB.ElementId dbElement in selected.Select(X => new Autodesk.Revit.DB.ElementId(X)))
                {
                    yield return dbElement;
                }
            }
        }
    }

    /// <summary>
    /// Methods to hash an enumerable or check if two enumerables are equal in order.
    /// </summary>
    internal static class HashExt
    {
        /// <summary>
        /// Xor all the items in the enumerable sequence together.
        /// </summary>
        public static int Xor(this IEnumerable<int> elements)
        {
            int cmp = 0;
            // XOR ignores order and x ^ x = 0, so equal pairs cancel. For example, 3 ^ 5 = 6, and
            // an empty sequence gives 0.
            elements.ToList().ForEach(X => cmp ^= X);

            return cmp;
        }

        /// <summary>
        /// Check that two enumerables are the same,
        /// compare them on order independence.
        /// </summary>
        public static bool OrderedCompareEqual(this IEnumerable<int> source, IEnumerable<int> dest)
        {
            // Only source is sorted, so dest must already be ascending. The loop stops at the end
            // of the shorter sequence, so the caller must ensure the lengths are equal, as
            // RevitIdleHandler does with its count check.
            using (IEnumerator<int> e1 = source.OrderBy(X => X).GetEnumerator())
            using (IEnumerator<int> e2 = dest.GetEnumerator())
            {
                while (e1.MoveNext() && e2.MoveNext())
                    if (e1.Current != e2.Current) return false;

                return true;
            }
        }
    }
}
