/*
 * Declares returning a Serilog logger that is enriched from the one it is given.
 */
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public interface ILogEnricher
    {
        ILogger EnrichLogContext(ILogger logger);
    }
}
