/*
 * Data-category failure that formats a localized template with the pipeline and column names taken
 * from its context.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class NullValueInNonNullColumnFailureReason : IModellerTaskFailureReason
{
    private NullValueInNonNullColumnFailureContext context;

    public NullValueInNonNullColumnFailureReason(NullValueInNonNullColumnFailureContext context) => this.context = context;

    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Data;

    public string HelpCode => "ModelProcessValidateResultNullValueInWarehouseKeyColumn";

    public string GetMessage(CultureSet cultures)
    {
        string messageFormat = FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.NullValueInNonNullColumn_Message), cultures.Content)!;
        // Arguments go in pipeline-then-column order, although the record declares ColumnName
        // first; for column "Id" in pipeline "Sales", {0} is "Sales" and {1} is "Id".
        return string.Format(cultures.Formatting, messageFormat, context.PipelineName, context.ColumnName);
    }
}
