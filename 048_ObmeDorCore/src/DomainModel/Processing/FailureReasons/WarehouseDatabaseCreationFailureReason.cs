/*
 * Reports a warehouse database creation failure under the Environment category, returning the
 * resource message for the content culture unchanged since there is nothing to format.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class WarehouseDatabaseCreationFailureReason : IModellerTaskFailureReason
{
    public TaskFailureReasonCategory  CategoryCode   => TaskFailureReasonCategory.Environment;
    public string                     HelpCode      => "ModelProcessWarehouseDatabaseCreationFailure";
    
    public string GetMessage(CultureSet cultures)
    {
        return FailureReasonText.ResourceManager.GetString("WarehouseDatabaseCreation_Message", cultures.Content);
    }
}
