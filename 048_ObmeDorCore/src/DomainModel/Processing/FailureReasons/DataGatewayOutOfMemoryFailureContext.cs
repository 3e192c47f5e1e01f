using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Contextual information about a <see cref="DataGatewayOutOfMemoryFailureReason"/>.
/// </summary>
/// <param name="DataGatewayName">Name of the <see cref="DataGatewayId">gateway</see> which ran out of memory.</param>
/// <param name="GatewayId">ID of the <see cref="DataGatewayId">gateway</see> which ran out of memory.</param>
public sealed record DataGatewayOutOfMemoryFailureContext( string DataGatewayName, DataGatewayId GatewayId ) : ITaskFailureContext{
}
