using System.Threading;

namespace Evleria.Quavolio.SearchPlugin.Services.Threading
{
    /// <summary>
    /// Defines the context handling
    /// </summary>
    public interface IThreadDispatcher
    {
        /// <summary>
        /// Gets the context of the ui thread
        /// </summary>
        SynchronizationContext Context { get; }

        /// <summary>
        /// Dispose the context when needed
        /// </summary>
        void Dispose();
    }
}
