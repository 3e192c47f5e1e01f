/*
 * Layers result wrappers over a snapshot: NonSummaryResults only when waterfall charts are
 * disabled, then always NumericResults, and pairs the result with the original snapshot.
 */
namespace GarmeFen.Resources.CellSets
{
    public class FilteredCellSetSnapshotFactory : IFilteredCellSetSnapshotFactory
    {
        public ICellSetSnapshot Create(ICellSetSnapshot snapshot)
        {
            ICellSetResults results = snapshot;

            if (!ResourceSwitch.WaterfallCharts.Enabled)
            {
                results = new NonSummaryResults(snapshot);
            }

            results = new NumericResults(results);

            return new FilteredCellSetResultsSnapshot(snapshot, results);
        }
    }
}
