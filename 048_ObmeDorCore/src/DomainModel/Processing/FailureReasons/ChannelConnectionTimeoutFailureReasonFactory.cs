/*
 * Turns a channel connection timeout context into its failure reason, and every call returns a new
 * reason of the same kind.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<ChannelConnectionTimeoutFailureContext>)])]
public class ChannelConnectionTimeoutFailureReasonFactory : IModellerTaskFailureReasonFactory<ChannelConnectionTimeoutFailureContext>
{
  /// <inheritdoc />
  public IModellerTaskFailureReason Create( ChannelConnectionTimeoutFailureContext context )
  {
    // The context is never read, so any context, even null, yields the same reason.
    return new ChannelConnectionTimeoutFailureReason();
  }
}
