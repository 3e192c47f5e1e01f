/*
 * Produces the localized message for a data source timeout, and adds the gateway id to log
 * contexts. The first line names the data source and the timeout, and an optional second line
 * names the gateway.
 */
using System.Text;
using Serilog;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class DataSourceTimeoutFailureReason(DataSourceTimeoutFailureContext context) : IModellerTaskFailureReason, ILogEnricher
{
    private DataSourceTimeoutFailureContext _context = context;

    public TaskFailureReasonCategory CategoryCode { get; } = TaskFailureReasonCategory.Source;
    public string? HelpCode { get; } = "DataSourceTimeout";

    public string GetMessage(CultureSet cultures)
    {
        var sb = new StringBuilder();

        var resourceString = FailureReasonText.ResourceManager.GetString("DataSourceTimeout_Message", cultures.Content)!;
        // ProxyTimeout is a TimeSpan, so how it appears depends on cultures.Formatting and on the
        // format item in the resource string.
        sb.AppendFormat(cultures.Formatting, resourceString, _context.DataSourceName, _context.ProxyTimeout);

        // For a null or empty gateway name the line is skipped, which leaves a one-line message
        // with no trailing newline.
        if (!_context.DataGatewayName.IsNullOrEmpty())
        {
            sb.AppendLine();
            resourceString = FailureReasonText.ResourceManager.GetString("Gateway", cultures.Content)!;
            sb.AppendFormat(cultures.Formatting, resourceString, _context.DataGatewayName);
        }

        return sb.ToString();
    }

    public ILogger EnrichLogContext(ILogger logger)
    {
        return logger.ForContext("GatewayId", _context.GatewayId);
    }
}
