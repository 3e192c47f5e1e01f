/*
 * Reports a lost gateway connection as a task failure reason in the Gateway category. The context
 * passed to the constructor supplies the gateway's name for the localized message and its id for
 * log entries.
 */
using GarmeFen.Core.Cultures;
using Pelvazo.Logging;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public class GatewayConnectionLostFailureReason : IModellerTaskFailureReason, ILogEnricher
	{
		private GatewayConnectionLostFailureContext _failurePoint;

		public GatewayConnectionLostFailureReason(GatewayConnectionLostFailureContext context)
		{
			_failurePoint = context;
		}

		public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Gateway;

		public string HelpCode => "ModelProcessNoGatewayConnection";

		public string GetMessage(CultureSet cultures)
		{
			var cultureString = FailureReasonText.ResourceManager.GetString("GatewayConnectionLost_Message", cultures.Content);
			// The resource text is a format string whose only argument is the gateway name, and it
			// is formatted with the formatting culture rather than the content culture.
			return string.Format(cultures.Formatting, format: cultureString, arg0: _failurePoint.DataGatewayName);
		}

		public Serilog.ILogger EnrichLogContext(Serilog.ILogger logger)
		{
			return logger
				.ForContext("GatewayId", _failurePoint.GatewayId);
		}
	}
}
