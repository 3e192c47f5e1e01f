/*
 * Declares the client events to send when a resource is saved or deleted.
 */
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Resources
{
    public interface ISendCustomEvents
    {
        IClientEvent SavedEvent();
        IClientEvent DeletedEvent();
    }
}
