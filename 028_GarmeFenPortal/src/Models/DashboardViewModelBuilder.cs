/*
 * Assembles the top-level dashboard view model from the shared dashboard view state. Each cell is
 * built through the cell builder, the background cell's colors come from its own per-cell theme
 * manager, sizing comes from the dashboard's theme manager, and the inline-slicer and theming
 * flags are derived from the resource and its overrides. Create keeps no state beyond the injected
 * collaborators.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using CommonComponents = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Models;

public class DashboardViewModelBuilder : IDashboardViewModelBuilder
{
    private DashboardViewState dashboardViewState;
    private IDashboardCellViewModelBuilder cellViewModelBuilder;
    private IDashboardCellThemeManagerFactory cellThemeManagerFactory;
    private IThemeManager dashboardThemeManager;

    public DashboardViewModelBuilder
    (
        DashboardViewState dashboardViewState
        , IDashboardCellViewModelBuilder cellViewModelBuilder
        , IDashboardCellThemeManagerFactory cellThemeManagerFactory
        , IThemeManager dashboardThemeManager
    )
    {
        this.dashboardViewState = dashboardViewState;
        this.cellViewModelBuilder = cellViewModelBuilder;
        this.cellThemeManagerFactory = cellThemeManagerFactory;
        this.dashboardThemeManager = dashboardThemeManager;
    }

    public DashboardViewModel Create()
    {
        // The background cell is themed through the per-cell factory, so its colors can differ
        // from the dashboard theme that drives Sizing.
        var backgroundThemeManager = cellThemeManagerFactory.ForCell(Dashboard.Layout.BackgroundCell.InstanceId);
        // ShowSlicersInline needs both the resource setting and at least one query parameter;
        // IsThemed is true when either the local theme or the view state's theme overrides are not
        // empty.
        var viewModel = new DashboardViewModel((string)dashboardViewState.ViewStateKey)
        {
            Id = ((Resource)Dashboard).Id,
            Cells = GenerateCells(),
            Layout = Dashboard.Layout,
            Sizing = new DashboardThemeSizing(dashboardThemeManager),
            BackgroundCellColors = new CellColors
            {
                BackgroundColor = backgroundThemeManager.GetComponent(CommonComponents.Dashboards.Cell.BackgroundColor),
                ForegroundColor = backgroundThemeManager.GetComponent(CommonComponents.Base.ForegroundColor),
                SwatchColors = Enumerable.Empty<ComponentValueInfo>()
            },
            ShowSlicersInline = Dashboard.ShowSlicersInline && HasQueryParameters,
            IsThemed = !dashboardViewState.Resource.LocalTheme.IsEmpty || !dashboardViewState.ThemeOverrides.IsEmpty
        };
        return viewModel;
    }

    /// <summary>
    /// True when the global slicer has any slice group, or when any inline top-level query part
    /// holds a parameterized template instance; the || skips the second search once the first
    /// succeeds.
    /// </summary>
    private bool HasQueryParameters => dashboardViewState.Resource.GlobalSlicer.ResourceForWrite.SliceGroups.Any() ||
        InlineSlicerQueryParts.FindParameterizedTemplateInstances().Any();

    private IEnumerable<IQueryPart> InlineSlicerQueryParts => Dashboard.ConnectionKeyedTopLevelQueryParts.QueryParts();

    /// <summary>
    /// Generates the cell view model. Using a Dictionary because the JavaScript knockout mapping code
    /// converts dictionary keys to strings, regardless of what the actual type is. This gets around that problem.
    /// </summary>
    private Dictionary<string, DashboardCellViewModel> GenerateCells() => Dashboard.CellInformation.Keys
        .ToDictionary(instanceId => instanceId.ToString(), cellViewModelBuilder.Create);

    /// <summary>
    /// Shorthand for the view state's resource, read on each access rather than cached.
    /// </summary>
    private Dashboard Dashboard => dashboardViewState.Resource;
}
