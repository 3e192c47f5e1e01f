/*
 * Wraps each Serilog logger it is given in a new WampSharpLogger.
 */
using Serilog;
using WampSharp.Logging;
using Pelvazo.Attributes;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    public class WampSharpLoggerFactory : IWampSharpLoggerFactory
    {
        public IWampSharpLogger Create(ILogger logger)
        {
            return new WampSharpLogger(logger);
        }
    }
}
