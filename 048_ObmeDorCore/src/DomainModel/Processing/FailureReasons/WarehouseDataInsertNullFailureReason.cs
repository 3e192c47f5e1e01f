/*
 * Data-category failure that keeps its context and builds a localized message from the pipeline
 * and column names when GetMessage is called.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class WarehouseDataInsertNullFailureReason : IModellerTaskFailureReason
{
    private WarehouseDataInsertNullFailureContext context;

    public WarehouseDataInsertNullFailureReason(WarehouseDataInsertNullFailureContext context) => this.context = context;

    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Data;

    public string HelpCode => "ModelProcessWarehouseDataErrorInsertNull";

    public string GetMessage(CultureSet cultures)
    {
        string messageFormat = FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.WarehouseDataInsertNull_Message), cultures.Content)!;
        // Placeholders receive the pipeline name as {0} and the column name as {1}, reversing the
        // record's declared order; the Formatting culture applies to how these arguments are
        // formatted.
        return string.Format(cultures.Formatting, messageFormat, context.PipelineName, context.ColumnName);
    }
}
