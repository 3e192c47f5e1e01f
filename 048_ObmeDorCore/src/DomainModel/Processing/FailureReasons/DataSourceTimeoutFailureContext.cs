/*
 * Records the gateway, data source name and proxy timeout for a data source that timed out.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;
public sealed record DataSourceTimeoutFailureContext(string? DataGatewayName, DataGatewayId GatewayId, string DataSourceName, TimeSpan ProxyTimeout) : ITaskFailureContext
{
    /// <summary>
    /// Creates an instance of <see cref="DataSourceTimeoutFailureContext"/> from a <see cref="IPipeline"/>
    /// </summary>
    public static DataSourceTimeoutFailureContext FromPipeline(IPipeline pipeline, TimeSpan proxyTimeout)
    {
        // Each of the three pipeline lookups resolves the data source again. When the loader is
        // not a table or query loader, the gateway name and the source name come back null.
        var result = new DataSourceTimeoutFailureContext(pipeline.DataGatewayName(), pipeline.DataGatewayId(), pipeline.DataSourceName(), proxyTimeout);
        return result;
    }
}
