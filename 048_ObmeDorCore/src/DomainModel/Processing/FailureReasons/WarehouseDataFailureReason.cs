/*
 * Builds the warehouse data failure message by formatting the pipeline name into a resource
 * template; the content culture picks the template, the formatting culture formats it.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class WarehouseDataFailureReason : IModellerTaskFailureReason
{
    private WarehouseDataFailureContext _context;

    public WarehouseDataFailureReason(WarehouseDataFailureContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Filed under the Data category.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Data;
    public string                    HelpCode     => "ModelProcessWarehouseDataError";

    public string GetMessage(CultureSet cultures)
    {
        string messageTemplate = FailureReasonText.ResourceManager.GetString("WarehouseData_Message", cultures.Content);

        return string.Format(cultures.Formatting, messageTemplate, _context.PipelineName);
    }
}
