using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents a failure factory for creating a connection error failure reason.
/// </summary>
[SingleInstance<IModellerTaskFailureReasonFactory<NoGatewayConnectionFailureContext>>]
public class NoGatewayConnectionFailureReasonFactory :
    IModellerTaskFailureReasonFactory<NoGatewayConnectionFailureContext>
{
    /// <inheritdoc/>
    public IModellerTaskFailureReason Create(NoGatewayConnectionFailureContext context)
    {
        // The factory is a single instance, but every failure gets a separate reason over its own
        // context.
        return new NoGatewayConnectionFailureReason(context);
    }
}

/// <summary>
///     Represents a failure reason for connection errors between Stagezap.Client.Gateway and Stagezap service.
/// </summary>
public class NoGatewayConnectionFailureReason : 
    IModellerTaskFailureReason,
    ILogEnricher
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="NoGatewayConnectionFailureReason"/> class.
    /// </summary>
    /// <param name="context">The failure context.</param>
    public NoGatewayConnectionFailureReason(NoGatewayConnectionFailureContext context)
    {
        // The context supplies both the display name for the message and the gateway id for
        // logging.
        this.context = context;
    }

    /// <summary>
    ///     Gets the failure category for connection errors during processing.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Gateway;

    /// <summary>
    ///     Gets the help code for connection error failure reason.
    /// </summary>
    public string HelpCode => "ModelProcessNoGatewayConnection";

    /// <summary>
    ///     Gets a localized error message for connection error failure.
    /// </summary>
    /// <param name="cultures">The Cultures to use.</param>
    /// <returns></returns>
    public string GetMessage(CultureSet cultures)
    {
        // An empty or null gateway name selects a message with no placeholder, so it is returned
        // without formatting.
        if (context.DataGatewayName.IsNullOrEmpty())
        {
            // No data gateway name case
            return FailureReasonText.ResourceManager.GetString("NoGatewayConnection_NoDataGatewayName", cultures.Content);
        }

        // With data gateway name case
        var template = FailureReasonText.ResourceManager.GetString("NoGatewayConnection_HasDataGatewayName", cultures.Content);
        // The named template takes the gateway name as its only argument.
        return string.Format(cultures.Formatting, template, context.DataGatewayName);
    }

    /// <inheritdoc/>
    public ILogger EnrichLogContext(ILogger logger) => logger.ForContext("GatewayId", context.GatewayId);

    private NoGatewayConnectionFailureContext context;
}
