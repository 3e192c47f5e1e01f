/*
 * Runs the standard cell-set diagnostics, then prunes sign flips that point at Analysis Services
 * members missing from the connected cube.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class AnalysisDiagnosticQueryEvaluator : CellSetDiagnosticQueryEvaluator
{
    public AnalysisDiagnosticQueryEvaluator(IDiagnosticQueryEvaluator evaluator) : base(evaluator)
    {
    }

    /// <summary>
    /// The base diagnostics run first, and the cube-existence cleanup operates on the query they
    /// leave behind.
    /// </summary>
    protected override void RunDiagnostics(AnalysisQuery modifiedQuery, ICubeConnectionInfo connection)
    {
        base.RunDiagnostics(modifiedQuery, connection);

        CleanUpSignFlippedMembers(modifiedQuery, connection);
    }

    private static void CleanUpSignFlippedMembers(AnalysisQuery modifiedQuery, ICubeConnectionInfo connection)
    {
        // The cube definition is resolved from the connection so that member unique names can be
        // checked against it.
        var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);

        // Sign flips from any other object source are kept whether or not they exist in the cube.
        modifiedQuery.SignFlips.RemoveWhere(m => m.ObjectSource == ObjectSource.AnalysisServices &&
                                                 !cubeDef.ExistsInCube(m.UniqueName));
    }
}
