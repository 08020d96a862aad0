/*
 * Runs a dedicated STA thread with its own WPF dispatcher loop and exposes that loop's
 * SynchronizationContext, so callers can run work there with Send or Post. Dispose shuts the loop
 * down and waits for the thread to end.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Autodesk.Revit.UI;

namespace Evleria.Quavolio.SearchPlugin.Services.Threading
{
    [Export(typeof(IThreadDispatcher))]
    public class ThreadDispatcher : IThreadDispatcher, IDisposable
    {
        private Thread dispatchedThread;
        private SynchronizationContext context;

        [ImportingConstructor]
        public ThreadDispatcher()
        {
            // Work on this thread runs with the en-US culture, and the STA apartment matches what
            // WPF controls require.
            ManualResetEvent started = new ManualResetEvent(false);
            this.dispatchedThread = new Thread(x =>
            {
                // The dispatcher exists before the constructor returns, so Context and Dispose
                // always find it.
                _ = Dispatcher.CurrentDispatcher;
                started.Set();
                Dispatcher.Run();
            })
            {
                CurrentCulture = new CultureInfo("en-US")
            };
            this.dispatchedThread.SetApartmentState(ApartmentState.STA);
            this.dispatchedThread.Start();
            started.WaitOne();
        }

        public SynchronizationContext Context
        {
            get
            {
                if (this.context != null)
                    return this.context;

                // On first read, a callback is queued on the dispatcher that captures its
                // SynchronizationContext and signals the event, and the caller blocks until then;
                // later reads return the cached context.
                Dispatcher dispatcher = Dispatcher.FromThread(this.dispatchedThread);
                AutoResetEvent autoResetEvent = new AutoResetEvent(false);
                dispatcher.BeginInvoke(new Action<Object>((x) =>
                {
                    AutoResetEvent are = x as AutoResetEvent;
                    this.Context = SynchronizationContext.Current;
                    are.Set();
                }), autoResetEvent);
                autoResetEvent.WaitOne();
                return this.context;
            }
            set { this.context = value; }
        }
        public void Dispose()
        {
            if (this.dispatchedThread != null)
            {
                Dispatcher dispatcher = Dispatcher.FromThread(this.dispatchedThread);
                dispatcher.InvokeShutdown();
                // Join waits for Dispatcher.Run to return after shutdown; nulling the thread makes
                // a second Dispose do nothing.
                this.dispatchedThread.Join();
                this.dispatchedThread = null;
            }
        }
    }
}
