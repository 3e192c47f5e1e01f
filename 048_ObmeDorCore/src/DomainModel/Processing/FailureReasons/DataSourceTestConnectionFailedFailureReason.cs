using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents a failure factory for creating a data source test connection failed failure reason.
/// </summary>
[SingleInstance<IModellerTaskFailureReasonFactory<DataSourceTestConnectionFailedFailureContext>>]
public class DataSourceTestConnectionFailedFailureReasonFactory :
    IModellerTaskFailureReasonFactory<DataSourceTestConnectionFailedFailureContext>
{
    /// <inheritdoc/>
    public IModellerTaskFailureReason Create(DataSourceTestConnectionFailedFailureContext context)
    {
        // Each failure gets its own reason wrapping the given context; the factory holds no state
        // of its own.
        return new DataSourceTestConnectionFailedFailureReason(context);
    }
}

/// <summary>
///     Represents a failure reason for when a data source test connection fails during model processing.
/// </summary>
public class DataSourceTestConnectionFailedFailureReason : 
    IModellerTaskFailureReason
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="DataSourceTestConnectionFailedFailureReason"/> class.
    /// </summary>
    /// <param name="context">The failure context.</param>
    public DataSourceTestConnectionFailedFailureReason(DataSourceTestConnectionFailedFailureContext context)
    {
        // Only the data source name is read from the context, and only when the message is built.
        this.context = context;
    }

    /// <summary>
    ///     Gets the failure category for data source test connection failed during processing.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Source;

    /// <summary>
    ///     Gets the help code for data source test connection failed failure reason.
    /// </summary>
    public string HelpCode => "ModelProcessDataSourceIsOffline";

    /// <summary>
    ///     Gets a localized error message for data source test connection failure.
    /// </summary>
    /// <param name="cultures">The Cultures to use.</param>
    /// <returns></returns>
    public string GetMessage(CultureSet cultures)
    {
        // The template is looked up in the content culture and takes the data source name as its
        // only placeholder.
        var formatMessage = FailureReasonText.ResourceManager.GetString("DataSourceTestConnectionFailed_Message", cultures.Content);
        // Formatting culture applies to the argument, not to the choice of message language.
        return string.Format(cultures.Formatting, formatMessage, context.DataSourceName);
    }

    private DataSourceTestConnectionFailedFailureContext context;
}
