/*
 * Failure reason for invalid warehouse credentials, classed as Environment with a fixed help code.
 * Its message fills the localized template with the pipeline name.
 */
using GarmeFen.Core.Cultures;
using System;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
	public class InvalidWarehouseCredentialsReason : IModellerTaskFailureReason<InvalidWarehouseCredentialsContext>
	{
		InvalidWarehouseCredentialsContext exn;

		public InvalidWarehouseCredentialsReason(InvalidWarehouseCredentialsContext context)
		{
			exn = context;
		}

		public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Environment;

		public string HelpCode => "InvalidWarehouseCredentials";

		public String GetMessage(CultureSet cultures)
		{
			// The template comes from the content culture, while String.Format below applies the
			// formatting culture.
			String messageFormat = FailureReasonText.ResourceManager.GetString("InvalidWarehouseCredentials_Message", cultures.Content);

			return String.Format(cultures.Formatting, messageFormat, exn.PipelineName);
		}
	}
}
