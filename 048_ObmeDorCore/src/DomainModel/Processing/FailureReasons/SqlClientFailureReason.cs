/*
 * Formats a data-category failure as a localized header naming the pipeline, followed by a line
 * that holds the error number and the error text.
 */
using System.Text;
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class SqlClientFailureReason(SqlClientFailureContext context) : IModellerTaskFailureReason
{
    private SqlClientFailureContext _context = context;

    public TaskFailureReasonCategory CategoryCode { get; } = TaskFailureReasonCategory.Data;
    public string HelpCode { get; } = "ModelProcessSqlClientError";

    public string GetMessage(CultureSet cultures)
    {
        StringBuilder sb = new StringBuilder();

        var resourceString = FailureReasonText.ResourceManager.GetString("SqlClient_Header", cultures.Content);

        sb.AppendFormat(cultures.Formatting, resourceString, _context.PipelineName);
        sb.AppendLine();
        // This line is not localized. For example, ErrorNumber 42 with ErrorMessage "x" gives
        // "[42] x".
        sb.Append($"[{_context.ErrorNumber}] {_context.ErrorMessage}");

        return sb.ToString();
    }
}
