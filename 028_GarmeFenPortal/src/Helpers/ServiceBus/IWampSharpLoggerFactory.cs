/*
 * Creates an IWampSharpLogger over a Serilog ILogger.
 */
using Serilog;

namespace GarmeFen.Portal.Helpers.ServiceBus;

public interface IWampSharpLoggerFactory
{
    IWampSharpLogger Create(ILogger logger);
}
