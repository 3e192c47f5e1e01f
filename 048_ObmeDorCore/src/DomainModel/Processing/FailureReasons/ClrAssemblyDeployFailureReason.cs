/*
 * Describes an environment-category task failure whose message is one fixed localized text with no
 * placeholders, chosen by the caller's content culture.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class ClrAssemblyDeployFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Environment;

    public string HelpCode => "ModelProcessClrAssemblyDeployFailure";

    public string GetMessage(CultureSet cultures) => FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.ClrAssemblyDeploy_Message), cultures.Content)!;
}
