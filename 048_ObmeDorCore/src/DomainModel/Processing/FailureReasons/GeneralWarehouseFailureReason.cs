using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents a failure factory for creating a general warehouse failure reason.
/// </summary>
[SingleInstance<IModellerTaskFailureReasonFactory<GeneralWarehouseFailureContext>>]
public class GeneralWarehouseFailureReasonFactory :
    IModellerTaskFailureReasonFactory<GeneralWarehouseFailureContext>
{
    /// <inheritdoc/>
    public IModellerTaskFailureReason Create(GeneralWarehouseFailureContext context)
    {
        // A new reason is created for each failure, while the factory itself is registered as a
        // single instance for this context type.
        return new GeneralWarehouseFailureReason(context);
    }
}

/// <summary>
///     Represents a failure reason for general warehouse failure during model processing.
/// </summary>
public class GeneralWarehouseFailureReason : 
    IModellerTaskFailureReason
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="GeneralWarehouseFailureReason"/> class.
    /// </summary>
    /// <param name="context">The failure context.</param>
    public GeneralWarehouseFailureReason(GeneralWarehouseFailureContext context)
    {
        // The context supplies only the pipeline name shown in the message.
        this.context = context;
    }

    /// <summary>
    ///     Gets the failure category for general warehouse failure during processing.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Unknown;

    /// <summary>
    ///     Gets the help code for general warehouse failure reason.
    /// </summary>
    public string HelpCode => "ModelProcessGeneralWarehouseFailure";

    /// <summary>
    ///     Gets a localized error message for general warehouse failure.
    /// </summary>
    /// <param name="cultures">The Cultures to use.</param>
    /// <returns></returns>
    public string GetMessage(CultureSet cultures)
    {
        // The template text is looked up in the content culture and must take the pipeline name as
        // its only argument.
        var template = FailureReasonText.ResourceManager.GetString("GeneralWarehouse_Message", cultures.Content);
        return string.Format(cultures.Formatting, template, context.PipelineName);
    }

    private GeneralWarehouseFailureContext context;
}
