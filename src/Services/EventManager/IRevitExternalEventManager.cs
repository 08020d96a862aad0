/*
 * Queues work items; BaseLogicController uses this for selection lookups.
 */
namespace Evleria.Quavolio.SearchPlugin.Services.EventManager
{
    public interface IRevitExternalEventManager
    {
        void EnqueueItem(QueueItem item);
    }
}
