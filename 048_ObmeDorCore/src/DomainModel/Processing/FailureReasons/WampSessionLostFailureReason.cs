using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	/// <summary>
	/// The session to the data gateway was lost while a data source was read (written like the
	/// sibling gateway reasons; the message is the text class's WampSessionLost_Message).
	/// </summary>
	public class WampSessionLostFailureReason : IModellerTaskFailureReason
	{
		private readonly WampSessionLostExceptionFailureContext _context;

		public WampSessionLostFailureReason(WampSessionLostExceptionFailureContext context)
		{
			_context = context;
		}

		public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Gateway;

		public string HelpCode => "WampSessionLost";

		public string GetMessage(CultureSet cultures)
		{
			return FailureReasonText.ResourceManager.GetString("WampSessionLost_Message", cultures.Content);
		}
	}
}
