/*
 * Model-category failure that keeps its context and, when asked, fills a localized template with
 * the pipeline name and the validation message.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class DataValidationFailureReason : IModellerTaskFailureReason
{
    private DataValidationFailureContext context;

    public DataValidationFailureReason(DataValidationFailureContext context) => this.context = context;

    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Model;

    public string HelpCode => "ModelProcessDataValidation";

    public string GetMessage(CultureSet cultures)
    {
        string messageFormat = FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.DataValidation_Message), cultures.Content)!;
        // The Content culture picks the template's language and the Formatting culture governs how
        // arguments are formatted; for example, pipeline "Sales" fills {0} and message "bad date"
        // fills {1}.
        return string.Format(cultures.Formatting, messageFormat, context.PipelineName, context.DataValidationMessage);
    }
}
