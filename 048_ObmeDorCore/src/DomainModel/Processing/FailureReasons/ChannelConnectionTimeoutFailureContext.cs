/*
 * Carries no data; it only marks a channel connection timeout as a failure context.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public sealed record ChannelConnectionTimeoutFailureContext() : ITaskFailureContext;
}
