/*
 * Runs a cell-set query through an injected diagnostic evaluator, passing it two deferred steps.
 * One step generates MDX for the modified query and page, executes it, and populates the result's
 * members. The other refreshes the modified query's dimensionality and diagnoses it. FixCellSet
 * and RunDiagnostics are virtual, so subclasses can replace either step.
 */
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Query;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;

namespace GarmeFen.Resources.CellSets
{
    public class CellSetDiagnosticQueryEvaluator : ICellSetDiagnosticQueryEvaluator
    {
        private readonly IDiagnosticQueryEvaluator evaluator;

        public CellSetDiagnosticQueryEvaluator(IDiagnosticQueryEvaluator evaluator)
        {
            this.evaluator = evaluator;
        }

        public IPelvazoCellSet Evaluate(AnalysisQuery originalQuery, AnalysisQuery modifiedQuery, IPagingRectangle page, IMdxGenerator mdxGenerator, ICubeConnectionInfo connection, CubeQueryDetails cubeQueryDetails)
        {
            // Nothing is executed or diagnosed here; the evaluator, which also receives the
            // original query, decides when and whether each lambda runs.
            return evaluator.Evaluate(originalQuery, connection,
                      () => { return ExecuteQuery(modifiedQuery, page, mdxGenerator, connection, cubeQueryDetails); },
                      () => { RunDiagnostics(modifiedQuery, connection); });
        }

        private IPelvazoCellSet ExecuteQuery(AnalysisQuery modifiedQuery, IPagingRectangle page, IMdxGenerator mdxGenerator, ICubeConnectionInfo connection, CubeQueryDetails cubeQueryDetails)
        {
            try
            {
                var mdx = mdxGenerator.GenerateMdx(modifiedQuery, page);
                // A new data manager is created from the connection on every call, and the literal
                // passed with the MDX names this method.
                var cellSet = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection).Execute(mdx, cubeQueryDetails, "CellSetDiagnosticQueryEvaluator.ExecuteQuery");

                return FixCellSet(modifiedQuery, connection, cellSet);
            }
            catch (TooManyTuplesException) when (modifiedQuery.Axes.Any(a => a.IsAxisFilterApplied) && modifiedQuery.ContainsContextRequiringTemplate)
            {
                if (modifiedQuery.Axes.Any(a => a.IsAxisFilterApplied) && modifiedQuery.ContainsContextRequiringTemplate)
                {
                    // The catch filter admits a tuple-limit error only when some axis has a filter
                    // applied and the query contains template-requiring context; such errors are
                    // replaced by one built with true, and all others propagate unchanged.
                    throw new TooManyTuplesException(true);
                }
                else
                {
                    throw;
                }
            }
        }

        protected virtual IPelvazoCellSet FixCellSet(AnalysisQuery modifiedQuery, ICubeConnectionInfo connection, IPelvazoCellSet cellSet)
        {
            // The return value of PopulateResults is ignored, so the caller gets back the same
            // cell-set instance that was passed in.
            modifiedQuery
             .QueryMemberPopulator(connection)
             .PopulateResults(cellSet);

            return cellSet;
        }

        protected virtual void RunDiagnostics(AnalysisQuery modifiedQuery, ICubeConnectionInfo connection)
        {
            modifiedQuery.RefreshDimensionalityAndDiagnose(connection);
        }
    }
}
