/*
 * Builds the color provider for chart cells by creating a provider over the cell set snapshot and
 * wrapping it in a pivot-table formatting provider. The wrapper also gets the appearance's pivot
 * table settings. The theme manager given to the constructor is shared by both providers.
 */
using System;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.Charts
{
    public class ChartColorProviderFactory : IChartColorProviderFactory
    {
        private readonly IThemeManager _themeManager;

        public ChartColorProviderFactory(IThemeManager themeManager)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            _themeManager = themeManager;
        }

        public ICellSetColorProvider CreateCellSetColorProvider(
            ICellSetAppearance appearance,
            ICellSetSnapshot snapshot)
        {
            // The snapshot provider is the inner layer here, and appearance must not be null
            // because its PivotTableAppearance is read.
            return new PivotTableFormattingColorProvider(
                CreateSnapshotColorProvider(snapshot),
                appearance.PivotTableAppearance,
                _themeManager);
        }

        private CellSetSnapshotColorProvider CreateSnapshotColorProvider(ICellSetSnapshot snapshot)
        {
            return new CellSetSnapshotColorProvider(snapshot, _themeManager);
        }
    }
}
