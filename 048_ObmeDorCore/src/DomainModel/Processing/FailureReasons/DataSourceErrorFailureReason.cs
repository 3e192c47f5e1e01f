/*
 * Builds the localized, multi-line message shown for a data source error from a
 * DataSourceErrorFailureContext, and adds the gateway id to log contexts. Resource texts are
 * looked up in cultures.Content, while the values placed into them are formatted with
 * cultures.Formatting. Lines are joined with AppendLine before each new part, so the message never
 * ends with a newline.
 */
using System.Text;
using Serilog;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class DataSourceErrorFailureReason(DataSourceErrorFailureContext context) : IModellerTaskFailureReason, ILogEnricher
{
    private DataSourceErrorFailureContext _context = context;

    public TaskFailureReasonCategory CategoryCode { get; } = TaskFailureReasonCategory.Source;
    public string? HelpCode { get; } = "DataSourceSqlClientFailure";

    public string? GetMessage(CultureSet cultures)
    {
        var sb = new StringBuilder();
        string resourceString;

        // The first line names the error when one was captured, and otherwise falls back to naming
        // the data source.
        if (_context.ErrorMessage != null)
        {
            resourceString = FailureReasonText.ResourceManager.GetString("DataSourceError_HasError", cultures.Content)!;
            sb.AppendFormat(cultures.Formatting, resourceString, _context.ErrorMessage);
        }
        else
        {
            resourceString = FailureReasonText.ResourceManager.GetString("DataSourceError_DoesNotHaveError", cultures.Content)!;
            sb.AppendFormat(cultures.Formatting, resourceString, _context.DataSourceName);
        }

        // The gateway line appears for any non-null name, including an empty one.
        if (_context.DataGatewayName != null)
        {
            sb.AppendLine();
            resourceString = FailureReasonText.ResourceManager.GetString("Gateway", cultures.Content)!;
            sb.AppendFormat(cultures.Formatting, resourceString, _context.DataGatewayName);
        }
        sb.AppendLine();
        resourceString = FailureReasonText.ResourceManager.GetString("DataSourceError_DataSource", cultures.Content)!;
        // This line is always written and fills two format items, the data source name and the
        // package id.
        sb.AppendFormat(cultures.Formatting, resourceString, _context.DataSourceName, _context.PackageId);

        if (_context.FilePaths.Any())
        {
            sb.AppendLine();
            resourceString = FailureReasonText.ResourceManager.GetString("DataSourceError_Path", cultures.Content)!;
            // Paths are joined with the LogicalOperator_And resource text padded by spaces; if
            // that text reads "and", the paths a.csv and b.csv become "a.csv and b.csv".
            sb.AppendFormat(cultures.Formatting, resourceString, _context.FilePaths.Join(" " + FailureReasonText.ResourceManager.GetString("LogicalOperator_And", cultures.Content)! + " "));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Adds a GatewayId property to the returned logger so that entries written through it can be
    /// matched to the gateway.
    /// </summary>
    public ILogger EnrichLogContext(ILogger logger)
    {
        return logger.ForContext("GatewayId", _context.GatewayId);
    }
}
