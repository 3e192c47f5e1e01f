using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.Models;

/// <inheritdoc cref="Dashboard"/>
public class DashboardViewModel : ResourceViewModel
{
    /// <summary>
    /// Cells are keyed by the cell instance ID as a string, matching the client mapping.
    /// </summary>
    public Guid Id;
    public Dictionary<string, DashboardCellViewModel> Cells;
    public DashboardLayout Layout;

    /// <summary>
    /// A set of properties for dealing with theming dashboard cell sizes, ensuring scrollbars
    /// appear when necessary.
    /// </summary>
    public DashboardThemeSizing Sizing;

    /// <summary>
    /// The dashboard background cell color, defaulted to the theme of the top-level dashboard,
    /// even if the background is another embedded dashboard that may have a different theme.
    /// </summary>
    public CellColors BackgroundCellColors;

    /// <summary>
    /// Is this <see cref="Dashboard"/> themed?
    /// </summary>
    public bool IsThemed;

    /// <summary>
    /// Should slicers be shown inline with the view? This is true if the resource has any entry components, AND
    /// it has a ShowSlicersInline property set to true.
    /// </summary>
    public bool ShowSlicersInline;

    /// <summary>
    /// The view state key ties this model back to the server-side dashboard view state.
    /// </summary>
    public DashboardViewModel(string viewStateKey) : base(viewStateKey)
    {
    }
}
