/*
 * Describes a processing-time-limit failure under the License category, with a localized message.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class ProcessingTimeLimitExceededFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.License;
    public string HelpCode => "ProcessingTimeLimitExceeded";


    public string GetMessage(CultureSet cultures)
    {
        // Looks up the message resource in the content culture of the given set.
        return FailureReasonText.ResourceManager.GetString(
            "ProcessingTimeLimitExceeded_Message",
            cultures.Content)!;
    }
}
