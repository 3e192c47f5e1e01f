using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Resources.Query;
using QueryText = GarmeFen.Resources.Query.QueryText;
using Pelvazo.Exceptions;
using Pelvazo.Query;

namespace GarmeFen.Resources.Olap.QueryTracking;

/// <summary>
/// This exception is used to trigger a specific behavior on some user interfaces when the query
/// is canceled by the user or the application.
/// </summary>
internal class QueryCanceledException : OlapException
{
    /// <summary>
    /// Carries a localized user message next to the fixed internal text.
    /// </summary>
    public QueryCanceledException()
        : base("Query canceled by user",
               QueryText.Error_QueryCanceledByUser) { }
}
