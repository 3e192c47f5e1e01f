using GarmeFen.Presentation.PivotTables;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

/// <summary>
/// Defines services for taking a snapshot of a pivot table and applying data formatting as it would be displayed to users in-browser.
/// </summary>
public interface IPivotTableFormattedSnapshotProvider
{
    /// <summary>
    /// Takes a snapshot of a pivot table with the specified settings and applies data formatting as it would be displayed to users in-browser.
    /// </summary>
    /// <param name="settings">The settings to use to query tabular data.</param>
    /// <returns>A snapshot of a pivot table with formatting applied.</returns>
    FormattedPivotTableSnapshot GetPivotTableSnapshot(PivotTableSettings settings);
}
