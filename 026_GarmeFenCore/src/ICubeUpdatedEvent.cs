using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core
{
    /// <summary>
    /// Bus event: a cube's database on a server was processed.
    /// </summary>
    public interface ICubeUpdatedEvent : IBusEvent
    {
        string Server { get; }
        string Database { get; }
    }
}
