/*
 * Reports a channel connection timeout as a task failure reason in the Unknown category, with a
 * fixed help code.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public class ChannelConnectionTimeoutFailureReason : IModellerTaskFailureReason
	{
		public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Unknown;

		public string HelpCode => "DataSourceChannelOpenTimedOut";

		public string GetMessage(CultureSet cultures)
		{
			// The message is looked up in the content culture and returned as is, with no
			// arguments filled in.
			return FailureReasonText.ResourceManager.GetString("ChannelConnectionTimeout_Message", cultures.Content);
		}
	}
}
