using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents the failure context for StagezapGateway connection errors
/// </summary>
/// <param name="DataGatewayName">The name of the data gateway involved in the failure.</param>
/// <param name="GatewayId">The id of the gateway involved in the failure.</param>
public sealed record NoGatewayConnectionFailureContext(
    string DataGatewayName,
    DataGatewayId GatewayId) :
    ITaskFailureContext
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="NoGatewayConnectionFailureContext"/> class from a pipeline
    /// </summary>
    /// <param name="pipeline"></param>
    /// <returns></returns>
    public static NoGatewayConnectionFailureContext FromPipeline(IPipeline pipeline) =>
        new(
            DataGatewayName: pipeline.DataGatewayName(),
            GatewayId: pipeline.DataGatewayId()
        );
}
