/*
 * Builds a FormattedPivotTableSnapshot from a cell set resource, a theme manager and pivot table
 * settings.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using GarmeFen.Presentation.PivotTables;

namespace GarmeFen.Portal.Helpers.Attachments;

public interface IFormattedPivotTableSnapshotProvider
{
    FormattedPivotTableSnapshot Create(
        CellSetResource cellSetResource, IThemeManager themeManager, PivotTableSettings settings);
}
