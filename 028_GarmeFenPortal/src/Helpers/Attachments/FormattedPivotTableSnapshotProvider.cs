/*
 * Builds a formatted pivot-table snapshot from a cell-set resource under a given theme and
 * settings. A fresh evaluator chain is built on each call, layered innermost to outermost as
 * inline-resource, resource-inlining and connection-checking evaluators, each bound to the same
 * resource. The outermost evaluator feeds the snapshot provider, which also receives the export
 * cell limiter.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [SingleInstance(As = new[] {typeof(IFormattedPivotTableSnapshotProvider)})]
    public class FormattedPivotTableSnapshotProvider : IFormattedPivotTableSnapshotProvider
    {
        private readonly IExportFileCellLimiter exportFileCellLimiter;

        public FormattedPivotTableSnapshotProvider(IExportFileCellLimiter exportFileCellLimiter)
        {
            this.exportFileCellLimiter = exportFileCellLimiter;
        }

        public FormattedPivotTableSnapshot Create(CellSetResource cellSetResource, IThemeManager themeManager, PivotTableSettings settings)
        {
            var formattedSnapshotProvider = new PivotTableFormattedSnapshotProvider(
                cellSetResource,
                themeManager,
                new ConnectionCheckingCellSetEvaluator(
                    cellSetResource,
                    new ResourceInliningCellSetEvaluator(
                        cellSetResource,
                        new InlineResourceEvaluator(
                            cellSetResource,
                            themeManager))),
                exportFileCellLimiter);
            // The settings flags are applied only here, at snapshot time, not when the chain is
            // built.
            return formattedSnapshotProvider.GetPivotTableSnapshot(settings);
        }
    }
}
