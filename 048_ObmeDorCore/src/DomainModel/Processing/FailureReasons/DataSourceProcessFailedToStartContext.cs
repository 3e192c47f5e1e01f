using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Captures the data related to the failure of the connection mechanism, when starting of the connection failed, where the connection mechanism is a bridge of <see cref="DataGatewayName"/>
/// </summary>
public sealed record DataSourceProcessFailedToStartContext(string DataGatewayName, DataGatewayId GatewayId, string FailureMode) : ITaskFailureContext;
