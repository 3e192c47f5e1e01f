/*
 * Evaluates cell sets for an Analysis resource, using a diagnostic evaluator specific to analyses.
 */
using GarmeFen.Resources.Query;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class AnalysisCellSetEvaluator(Analysis resource) : CellSetEvaluator(resource, new AnalysisDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator()))
{
    /// <summary>
    /// Stale sign flips are pruned before the base builds the query, so the view query never refers
    /// to a query part that has been removed.
    /// </summary>
    protected internal override AnalysisQuery BuildViewQuery(bool includeAxisCounts)
    {
        CleanUpSignFlippedCalculations();

        return base.BuildViewQuery(includeAxisCounts);
    }

    private void CleanUpSignFlippedCalculations()
    {
        // Only sign flips that are query members whose source part can no longer be found are
        // dropped.
        ResourceInstance.Query.SignFlips.RemoveWhere(m => m is QueryMember qm && ResourceInstance.Query.FindQueryPart(qm.SourceQueryPartId) == null);
    }

    protected override AnalysisQuery CopyQuery()
    {
        var copy = new AnalysisQuery();

        base.CopyQueryPropertiesTo(copy);

        return copy;
    }
}
