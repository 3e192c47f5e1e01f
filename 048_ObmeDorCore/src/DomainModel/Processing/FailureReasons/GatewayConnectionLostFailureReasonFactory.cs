using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Factory for creating instances of <see cref="IModellerTaskFailureReason"/>
/// used when a <see cref="DataGatewayId">gateway connection</see> is lost by a
/// channel.
/// </summary>
[SingleInstance(As =[ typeof( IModellerTaskFailureReasonFactory<GatewayConnectionLostFailureContext> ) ])]
public class GatewayConnectionLostFailureReasonFactory : IModellerTaskFailureReasonFactory<GatewayConnectionLostFailureContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( GatewayConnectionLostFailureContext context )
    => new GatewayConnectionLostFailureReason(context);
}

/// <summary>
/// Contextual information about a <see cref="GatewayConnectionLostFailureReason"/>.
/// </summary>
/// <param name="DataGatewayName">Name of the <see cref="DataGatewayId">gateway</see> the channel was
/// using when it failed.</param>
/// <param name="GatewayId">ID of the <see cref="DataGatewayId">gateway</see> the channel was
/// using when it failed.</param>
public sealed record GatewayConnectionLostFailureContext( string DataGatewayName, DataGatewayId GatewayId = null ) : ITaskFailureContext
{
  /// <summary>
  /// Creates a new failure context instance from a pipeline that was impacted by a gateway connection loss.
  /// </summary>
  /// <param name="pipeline">The impacted <see cref="IPipeline"/>.</param>
  /// <returns>A new <see cref="GatewayConnectionLostFailureContext"/> instance with values derived from the
  /// pipeline.</returns>
  /// <exception cref="DataGatewayUnknownException">
  /// Thrown when no data gateway name can be determined for <paramref name="pipeline"/>.
  /// </exception>
  public static GatewayConnectionLostFailureContext FromPipeline( IPipeline pipeline )
  {
    // A pipeline with no gateway name cannot produce this context; it throws rather than building
    // a reason with a missing name.
    var gatewayName = pipeline.DataGatewayName()
      ?? throw new DataGatewayUnknownException(pipeline.Name);

    // The ID may be null, which the record allows through its default, so consumers must tolerate
    // a missing gateway ID.
    var gatewayId = pipeline.DataGatewayId();

    return new GatewayConnectionLostFailureContext(gatewayName, gatewayId);
  }
}
