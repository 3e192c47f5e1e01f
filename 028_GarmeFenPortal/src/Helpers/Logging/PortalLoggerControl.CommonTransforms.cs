using Serilog;

namespace GarmeFen.Portal.Helpers.Logging;

public partial class PortalLoggerControl
{
    /// <summary>
    /// The enrichment every logger of the portal shares: the log context and the portal's own properties (run id,
    /// machine, product, user, request, resource and organization; BIEnricher), from the application instance id and
    /// request context this control was made with.
    /// </summary>
    private LoggerConfiguration CommonTransforms()
    {
        return new LoggerConfiguration()
               .Enrich.FromLogContext()
               .Enrich.With(new BIEnricher(applicationInstanceId, requestContext));
    }
}
