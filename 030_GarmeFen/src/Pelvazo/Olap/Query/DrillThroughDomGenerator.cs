using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// The MDX generator of a drill-through query: a cellset generator whose axis summaries are
    /// wrapped for drill-through (its rows are limited to the query's MaxRows). Written from its
    /// callers, DrillThroughAnalysisQuery and DrillThroughAxisSummaryTemplateWrapper, in the shape
    /// of AnalysisDomGenerator beside it.
    /// </summary>
    public class DrillThroughDomGenerator : CellSetDomGenerator
    {
        public DrillThroughDomGenerator(ICubeDefinition cubeDef, DrillThroughAnalysisQuery drillThroughAnalysisQuery, ICubeConnectionInfo connection)
            : base(cubeDef, drillThroughAnalysisQuery, connection)
        {
        }

        public DrillThroughAnalysisQuery DrillThroughAnalysisQuery => (DrillThroughAnalysisQuery)AnalysisQuery;

        /// <summary>Each summary template on the rows axis adds one summary row, which the row limit leaves room for.</summary>
        protected override AxisSummaryTemplateWrapper CreateAxisSummaryTemplateWrapper() =>
            new DrillThroughAxisSummaryTemplateWrapper(this, (uint)(AnalysisQuery.RowsAxis?.TemplateInstances.Count(QueryPart.IsSummaryTemplate) ?? 0));
    }
}
