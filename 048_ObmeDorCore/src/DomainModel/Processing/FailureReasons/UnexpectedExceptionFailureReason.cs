/*
 * Describes an unexpected exception failure under the Unknown category, with a message taken
 * straight from resources, no context data and no formatting step.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class UnexpectedExceptionFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory  CategoryCode   => TaskFailureReasonCategory.Unknown;
    public string                     HelpCode      => "ModelProcessUnexpectedExceptionFailure";
    
    public string GetMessage(CultureSet cultures)
    {
        return FailureReasonText.ResourceManager.GetString("UnexpectedException_Message", cultures.Content);
    }
}
