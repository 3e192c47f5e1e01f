/*
 * Adds custom columns to drill-through results: the populator fills the cell set using the
 * connection's cube definition, and the base class then applies its own fixing to that populated
 * set.
 */
using GarmeFen.Resources.Query;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;

namespace GarmeFen.Resources.CellSets
{
    internal class DrillThroughDiagnosticQueryEvaluator : CellSetDiagnosticQueryEvaluator
    {
        /// <summary>
        /// Assigned once in the constructor and used on every FixCellSet call.
        /// </summary>
        private IDrillThroughCustomColumnPopulator _customColumnPopulator;

        public DrillThroughDiagnosticQueryEvaluator(
            IDiagnosticQueryEvaluator evaluator, IDrillThroughCustomColumnPopulator customColumnPopulator): 
                base(evaluator)
        {
            this._customColumnPopulator = customColumnPopulator;
        }
        protected override IPelvazoCellSet FixCellSet(AnalysisQuery modifiedQuery, ICubeConnectionInfo connection, IPelvazoCellSet cellSet)
        {
            var customColProvider = this._customColumnPopulator.PopulateCellSetWithCustomColumns(modifiedQuery, cellSet, CubeDefinitionFactory.GetCubeDef(connection));
            // The base step receives the populated set, not the original cellSet.
            return base.FixCellSet(modifiedQuery, connection, customColProvider);
        }
    }
}
