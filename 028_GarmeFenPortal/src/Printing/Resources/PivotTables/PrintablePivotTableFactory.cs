/*
 * Produces the printable form of a pivot table for one paging rectangle. It takes the current
 * print snapshot, renders it through the pivot table factory with the footnote offset and the
 * container's CSS class, and wraps the result. When no snapshot is available it returns the shared
 * empty table, so callers never receive null.
 */
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Printing.Resources.CellSets;
using Pelvazo.Olap.Query;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    internal class PrintablePivotTableFactory : IPrintablePivotTableFactory
    {
        private IResourceContentIdentifier containerIdentifier;

        private ICellSetPrintSnapshotProvider printSnapshotProvider;

        private IRenderedPivotTableFactory pivotTableFactory;

        public PrintablePivotTableFactory(IResourceContentIdentifier contentIdentifier, ICellSetPrintSnapshotProvider snapshotProvider, IRenderedPivotTableFactory pivotTableFactory)
        {
            this.containerIdentifier = contentIdentifier;
            this.printSnapshotProvider = snapshotProvider;
            this.pivotTableFactory = pivotTableFactory;
        }

        public IPrintablePivotTable Create(IPagingRectangle pagingRectangle, int footnotesOffset)
        {
            // The snapshot is fetched on every call, so each render uses whatever the provider
            // returns at that moment.
            var snapshot = this.printSnapshotProvider.Get();
            if (snapshot == null)
            {
                return EmptyPrintablePivotTable.Instance;
            }

            var renderedPivotTable = this.pivotTableFactory.Create(
                snapshot,
                pagingRectangle,
                footnotesOffset,
                containerIdentifier.Class);

            return new RenderedPrintablePivotTable(renderedPivotTable);
        }
    }
}
