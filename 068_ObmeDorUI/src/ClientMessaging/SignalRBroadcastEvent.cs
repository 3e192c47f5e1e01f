/*
 * A bus event carrying a dispatch id and a JSON payload; its log content records only the dispatch
 * id.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Logging;
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.ClientMessaging;

public class SignalRBroadcastEvent : ISignalRBroadcastEvent
{
	/// <summary>
	/// Lets callers construct it without setting the required properties, which then stay null
	/// until assigned.
	/// </summary>
	[SetsRequiredMembers]
	public SignalRBroadcastEvent()
	{
	}

	public required string JsonMessage { get; set; }
	public required string DispatchId { get; set; }

	public LogContent GetLogContent()
	{
		var logContent = new LogContent(nameof(SignalRBroadcastEvent));

		logContent.Add("DispatchId", DispatchId);

		return logContent;
	}
}
