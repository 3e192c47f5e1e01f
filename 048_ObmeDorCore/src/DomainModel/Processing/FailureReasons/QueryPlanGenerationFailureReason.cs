/*
 * Produces the query plan generation failure text by loading a resource template in the content
 * culture and inserting the pipeline name as argument {0}.
 */
using GarmeFen.Core.Cultures;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public class QueryPlanGenerationFailureReason : IModellerTaskFailureReason
{
    private QueryPlanGenerationFailureContext _context;

    public QueryPlanGenerationFailureReason(QueryPlanGenerationFailureContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Reported under the Unknown category; the help code is a fixed key for this failure kind.
    /// </summary>
    public TaskFailureReasonCategory  CategoryCode   => TaskFailureReasonCategory.Unknown;
    public string                     HelpCode      => "ModelProcessQueryPlanGenerationFailure";
    
    public string GetMessage(CultureSet cultures)
    {
        string messageTemplate = FailureReasonText.ResourceManager.GetString("QueryPlanGeneration_Message", cultures.Content);

        return string.Format(cultures.Formatting, messageTemplate, _context.PipelineName);
    }
}
