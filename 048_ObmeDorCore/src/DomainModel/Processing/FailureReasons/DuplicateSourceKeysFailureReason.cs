/*
 * Model-category failure whose localized message uses one of two templates, depending on whether
 * the context names the duplicated value.
 */
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class DuplicateSourceKeysFailureReason : IModellerTaskFailureReason
{
    /// <summary>
    /// The whole context is held so the text is built only when GetMessage runs, in whatever
    /// culture is passed then.
    /// </summary>
    private DuplicateSourceKeysFailureContext context;

    public DuplicateSourceKeysFailureReason(DuplicateSourceKeysFailureContext context) => this.context = context;

    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Model;

    public string HelpCode => "ModelProcessDuplicateSourceKeys";

    public string GetMessage(CultureSet cultures)
    {
        // An empty DuplicateValue selects the one-argument template, for example pipeline "Sales"
        // only; a value such as "K42" selects the template whose {1} receives it.
        if (context.DuplicateValue.IsNullOrEmpty())
        {
            string nonduplicateMessageFormat = FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.DuplicateSourceKeys_DoesNotHaveDuplicateValue_Message), cultures.Content)!;
            return string.Format(cultures.Formatting, nonduplicateMessageFormat, context.PipelineName);
        }
        else
        {
            string duplicateMessageFormat = FailureReasonText.ResourceManager.GetString(nameof(FailureReasonText.DuplicateSourceKeys_HasDuplicateValue_Message), cultures.Content)!;
            return string.Format(cultures.Formatting, duplicateMessageFormat, context.PipelineName, context.DuplicateValue);
        }
    }
}
