/*
 * Failure context holding the connection id and gateway id for a lost Wamp session.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public sealed record WampSessionLostExceptionFailureContext(
		Guid ConnectionId,
		DataGatewayId GatewayId)
	: ITaskFailureContext;
}
