/*
 * Service bus event carrying a database configuration and a string naming the source machine.
 */
using GarmeFen.Core.Persistence;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Persistence
{
    public interface IConfigureDatabaseEvent : IBusEvent
    {
        DatabaseConfiguration DatabaseConfiguration { get; }
        string SourceMachine { get; }
    }
}
