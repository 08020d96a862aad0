/*
 * Runs queued work inside Revit's API context. Callers wrap work in a QueueItem and pass it to
 * EnqueueItem, which queues it and raises an ExternalEvent. When Revit calls Execute, the manager
 * drains the queue, running each item and either signalling Completed or recording the failure
 * with SetError. While a drain is in progress, isInRevit is set and EnqueueItem runs new items at
 * once with the stored UIApplication instead of queueing them. Waiters read Result and call
 * ReThrowIfNeeded once Completed fires.
 */
namespace Evleria.Quavolio.SearchPlugin.Services.EventManager
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;
    using System.ComponentModel.Composition;
    using Autodesk.Revit.UI;
    using System.Windows.Threading;
    using System.Linq;

    public abstract class QueueItem
    {
        private Exception exception;
        private CancellationTokenSource cancellationSource;

        /// <summary>
        /// Signalled once per run, on success or on error; an AutoResetEvent releases one waiter
        /// and then resets.
        /// </summary>
        public AutoResetEvent Completed { get; set; }
        public abstract void Execute(UIApplication application);

        public CancellationToken CancellationToken { get; set; }
        
        public QueueItem()
        {
            Completed = new AutoResetEvent(false);
            cancellationSource = new CancellationTokenSource();
            CancellationToken = cancellationSource.Token;
        }

        /// <summary>
        /// Lets several items share one source, so a single Cancel reaches all of them.
        /// </summary>
        public QueueItem(CancellationTokenSource cancellationSource)
        {
            Completed = new AutoResetEvent(false);
            this.cancellationSource = cancellationSource;
            CancellationToken = cancellationSource.Token;
        }

        public void Cancel()
        {
            if (cancellationSource != null)
            {
                cancellationSource.Cancel();
            }
        }

        internal void SetError(Exception ex)
        {
            exception = ex;
            Completed.Set();
        }

        /// <summary>
        /// Called by the waiter after Completed, so the failure surfaces on its own thread instead
        /// of Revit's.
        /// </summary>
        public void ReThrowIfNeeded()
        {
            if (exception != null)
                throw  exception;
        }
    }

    public class QueueItemAction : QueueItem
    {
        public Action<UIApplication> ActionToExecute { get; set; }

        public override void Execute(UIApplication application)
        {
            // If the action throws, Completed is not set here; the manager catches the exception
            // and calls SetError, which sets it.
            ActionToExecute(application);
            Completed.Set();
        }
    }

    public class QueueItemFunction<T1> : QueueItem
    {
        public Func<UIApplication, CancellationToken, T1> FunctionToExecute { get; set; }
        public T1 Result { get; set; }

        public override void Execute(UIApplication application)
        {
            Result = FunctionToExecute(application, CancellationToken);
            Completed.Set();
        }
    }

    [Export(typeof(IRevitExternalEventManager))]
    public class RevitExternalEventManager : IExternalEventHandler, IRevitExternalEventManager
    {
        private readonly object syncLock = new object();
        private readonly ManualResetEvent isInRevit = new ManualResetEvent(false);
        private readonly Queue<QueueItem> queueItems;
        private readonly ExternalEvent currentEvent;
        private readonly Dispatcher revitDispatcher;
        private UIApplication app;
        
        protected string name;

        public AutoResetEvent NeedsExecution { get; set; }

        private int threadId;

        [ImportingConstructor]
        public RevitExternalEventManager()
        {
            // Captures the dispatcher of the thread that builds the manager; EnqueueItem later
            // invokes on it.
            revitDispatcher = Dispatcher.CurrentDispatcher;
            currentEvent = ExternalEvent.Create(this);
            name = Assembly.GetExecutingAssembly().GetName().FullName;
            queueItems = new Queue<QueueItem>();
        }

        public void EnqueueItem(QueueItem item)
        {
            lock (syncLock)
            {
                // Waits at most 1 ms. The event is set only while Execute is draining the queue.
                if (isInRevit.WaitOne(1))
                {
                    try
                    {
                        item.Execute(app);
                        item = null;
                        return;
                    }
                    catch (Exception ex)
                    {
                        item.SetError(ex);
                        item = null;
                        return;
                    }
                }

                queueItems.Enqueue(item);
                currentEvent.Raise();
            }

            // Invoke blocks this caller, no longer holding syncLock, until the dispatcher thread
            // has run the empty action, so Execute on that thread can still take the lock.
            revitDispatcher.Invoke(new Action(() => { }));
        }

        public void Execute(UIApplication app)
        {
            QueueItem toExecute = null;
            lock (syncLock)
            {
                // Dequeuing and storing app happen under the lock, so EnqueueItem can use app for
                // inline runs.
                if (queueItems.Count() > 0)
                    toExecute = queueItems.Dequeue();
                threadId = Thread.CurrentThread.ManagedThreadId;
                this.app = app;
            }

            while (toExecute != null) {
                isInRevit.Set();
                try {
                    toExecute.Execute(app);
                    toExecute = null;
                } catch (Exception ex) {
                    toExecute.SetError(ex);
                    toExecute = null;
                }
                lock (syncLock) {                    
                    if(queueItems.Count() > 0)
                        toExecute = queueItems.Dequeue();
                }
            }
            // Cleared so that later EnqueueItem calls queue and raise the event again instead of
            // running inline.
            isInRevit.Reset();
        }

        public string GetName()
        {
            return name;
        }
    }
}
