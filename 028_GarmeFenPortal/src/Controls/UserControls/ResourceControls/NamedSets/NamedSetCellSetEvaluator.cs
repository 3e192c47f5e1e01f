/*
 * Evaluates a named-set cell set. The view query comes from the base evaluator, then its X axis is
 * capped at the configured named-set cell limit. Query copies carry only the base query
 * properties, and the reported dimensions are always 1 by 1.
 */
using GarmeFen.Core.Settings;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    public class NamedSetCellSetEvaluator : CellSetEvaluator
    {
        public NamedSetCellSetEvaluator(NamedSetCellSet resource) : base(resource, new CellSetDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator()), null)
        {
        }
        protected override AnalysisQuery BuildViewQuery(bool includeAxisCounts)
        {
            // The base query is always built without axis counts, whatever the caller passes.
            AnalysisQuery query = base.BuildViewQuery(false);

            // This is the same setting the cell set constructor uses for its vertical page size.
            LimitAxis(query, ResourceInstance.Connection, AxisIndex.XAxis, ApplicationSettings.Current.NamedSetCellLimit);

            return query;
        }

        protected override AnalysisQuery CopyQuery()
        {
            // The copy starts empty, so only the properties the base copies carry over.
            var query = new AnalysisQuery();
            base.CopyQueryPropertiesTo(query);
            return query;
        }

        /// <summary>
        /// Evaluates the query dimensions.
        /// </summary>
        /// <returns>A <see cref="Size"/>.
        /// </returns>
        public override Size EvaluateQueryDimensions()
        {
            // The size is fixed and does not depend on the query's contents.
            return new Size(1, 1);
        }
    }
}
