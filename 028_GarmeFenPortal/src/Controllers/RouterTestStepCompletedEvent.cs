/*
 * Immutable client event that reports the outcome of one router test step: an event type name, a
 * success flag and a message, all fixed at construction and exposed read-only.
 */
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controllers
{
    public class RouterTestStepCompletedEvent : IClientEvent
    {
        public RouterTestStepCompletedEvent(string eventType, bool successful, string message)
        {
            EventType = eventType;
            Successful = successful;
            Message = message;
        }

        public string EventType { get; }

        public bool Successful { get; }

        public string Message { get; }
    }
}
