/*
 * Describes an environment-category failure whose GetMessage returns one localized text, looked up
 * by resource name in the caller's content culture, with no formatting arguments.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class ClrAssemblyLoadPermissionFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Environment;

    public string HelpCode => "ModelProcessClrAssemblyLoadPermission";

    public string GetMessage(CultureSet cultures) => FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.ClrAssemblyLoadPermission_Message), cultures.Content)!;
}
