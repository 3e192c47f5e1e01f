using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents a failure reason for duplicate warehouse keys found during model processing.
/// </summary>
public class DuplicateWarehouseKeysFailureReason : 
    IModellerTaskFailureReason
{
    #region Construction
    /// <summary>
    ///     Initializes a new instance of the <see cref="DuplicateWarehouseKeysFailureReason"/> class.
    /// </summary>
    /// <param name="context">The failure context.</param>
    public DuplicateWarehouseKeysFailureReason(DuplicateWarehouseKeysFailureContext context)
    {
        // The context is kept as given and read only when the message is built, so the pipeline
        // name and duplicate value appear as they are at that time.
        this.context = context;
    }
    #endregion

    #region Public Methods / Operators
    /// <summary>
    ///     Gets the failure category for duplicate warehouse keys during processing.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Model;

    /// <summary>
    ///     Gets the help code for duplicate warehouse keys failure reason.
    /// </summary>
    public string HelpCode => "ModelProcessDuplicateWarehouseKeys";

    /// <summary>
    ///     Gets a localized error message for duplicate warehouse keys.
    /// </summary>
    /// <param name="cultures">The Cultures to use.</param>
    /// <returns></returns>
    public string GetMessage(CultureSet cultures)
    {
        string message;
        // A null or empty duplicate value selects a template with a single placeholder for the
        // pipeline name; a known value selects the template that also takes the value.
        if (context.DuplicateValue.IsNullOrEmpty())
        {
            // No duplicate value case
            message = FailureReasonText.ResourceManager.GetString("DuplicateWarehouseKeys_DoesNotHaveDuplicateValue_Message", cultures.Content);
            // The content culture picks the resource text, while the formatting culture controls
            // how arguments are formatted into it.
            return string.Format(cultures.Formatting, message, context.PipelineName);
        }

        // With duplicate value case
        var template = FailureReasonText.ResourceManager.GetString("DuplicateWarehouseKeys_HasDuplicateValue_Message", cultures.Content);
        return string.Format(cultures.Formatting, template, context.PipelineName, context.DuplicateValue);
    }
    #endregion

    #region Private Variables
    private DuplicateWarehouseKeysFailureContext context;
    #endregion
}
