/*
 * Produces a themed, formatted pivot-table snapshot of a cell set resource. The injected evaluator
 * computes the full cell set with inline resources replaced, and the cell limiter checks the
 * result. A formatting chain built on the theme manager then formats it using the caller's
 * settings combined with flags read from the snapshot. When evaluation yields nothing, only the
 * resource name and settings are wrapped, with no limit check and no formatting.
 */
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public class PivotTableFormattedSnapshotProvider
    {
        private readonly CellSetResource                    _cellSetResource;
        private readonly IThemeManager                      _themeManager;
        private readonly IResourceInliningCellSetEvaluator  _resourceInliningCellSetEvaluator;
        private readonly IExportFileCellLimiter     _exportFileCellLimiter;

        public PivotTableFormattedSnapshotProvider( CellSetResource cellSetResource,
                IThemeManager themeManager, IResourceInliningCellSetEvaluator resourceInliningCellSetEvaluator,
                IExportFileCellLimiter exportFileCellLimiter)
        {
            _cellSetResource = cellSetResource;
            _themeManager    = themeManager;
            _resourceInliningCellSetEvaluator = resourceInliningCellSetEvaluator;
            _exportFileCellLimiter = exportFileCellLimiter;
        }

        public FormattedPivotTableSnapshot GetPivotTableSnapshot( PivotTableSettings settings )
        {
            // Evaluates the whole cell set in non-print mode, so every cell is present before the
            // limit check.
            var snapshot = _resourceInliningCellSetEvaluator.EvaluateFull();
            if( snapshot == null )
                return new FormattedPivotTableSnapshot( _cellSetResource.Name.Value, settings );

            // The limit check runs before the formatting factory is built, so it precedes any
            // formatting work.
            _exportFileCellLimiter.EnsureBelowCellLimit( snapshot );
            // The settings are flags, so the caller's options are combined with the theme and
            // snapshot flags rather than replaced.
            // (Banded rows need no flag here: 029's formatter alternates the theme's row colours itself.)
            return CreateFormattedSnapshotFactory().Create( snapshot, settings | GetSnapshotSettings(snapshot) );

        }

        /// <summary>
        /// A new factory chain is built on each call, and the same theme manager feeds both the
        /// cell-level theme components and the matrix formatter.
        /// </summary>
        private IFormattedPivotTableSnapshotFactory CreateFormattedSnapshotFactory()
                => new FormattedPivotTableSnapshotFactory( new PivotTableMatrixFormatterFactory(
                        new FormattedCellFactory( new ThemeComponentProvider( _themeManager ), new CellContentBuilder(), new XmlCellReader() ),
                        _themeManager ) );

        private static PivotTableSettings GetSnapshotSettings( CellSetSnapshot snapshot )
        {
            var cellSetResource = snapshot.ResourceInstance;

            // The appearance comes from the snapshot's resource instance, which may be null.
            // FreezePanes is the only flag derived here, and 0 adds no flags, so combining it
            // leaves the caller's settings unchanged.
            if( cellSetResource?.PivotTableAppearance != null && cellSetResource.PivotTableAppearance.FreezePanes  )
                return PivotTableSettings.FreezePanes;

            return 0;
        }
    }
}
