/*
 * Builds the localized message for a query-identifiers-limit failure: the context supplies the
 * pipeline name, which is formatted into a resource template.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class QueryIdentifiersLimitExceededFailureReason : IModellerTaskFailureReason
{
    private QueryIdentifiersLimitExceededFailureContext _context;

    public QueryIdentifiersLimitExceededFailureReason(QueryIdentifiersLimitExceededFailureContext context)
    {
        _context = context;
    }

    public TaskFailureReasonCategory  CategoryCode   => TaskFailureReasonCategory.Unknown;
    public string                     HelpCode      => "ModelProcessQueryIdentifiersLimitExceededFailure";
    
    public string GetMessage(CultureSet cultures)
    {
        // The content culture picks the template, while the formatting culture governs how the
        // pipeline name is inserted at placeholder {0}.
        string messageTemplate = FailureReasonText.ResourceManager.GetString("QueryIdentifiersLimitExceeded_Message", cultures.Content);

        return string.Format(cultures.Formatting, messageTemplate, _context.PipelineName);
    }
}
