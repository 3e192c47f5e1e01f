/*
 * Builds the view model for one dashboard cell in three steps. It copies the slicer,
 * query-parameter and view-state-key data from the view state, then takes background and
 * foreground colors from the cell's own theme manager. Only when the cell has a resource does it
 * add that resource's identity, escaped path, drill links and persistence flags.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Models;

public class DashboardCellViewModelFactory(
    IDashboardCellResourceLinksProvider resourceLinksProvider,
    IDashboardCellThemeManagerFactory cellThemeManagerFactory,
    IUserResourceService resourceService,
    IResourcePathFactory resourcePathFactory
) : IDashboardCellViewModelFactory
{
    private IDashboardCellResourceLinksProvider _resourceLinksProvider = resourceLinksProvider;
    private IDashboardCellThemeManagerFactory _cellThemeManagerFactory = cellThemeManagerFactory;
    private IUserResourceService _resourceService = resourceService;
    private IResourcePathFactory _resourcePathFactory = resourcePathFactory;

    public DashboardCellViewModel Create(
        Guid cellId,
        IDashboardCellInfo cellInfo,
        DashboardCellViewState viewState
    )
    {
        var model = new DashboardCellViewModel()
        {
            HasCellSlicers = viewState.HasCellSlicers,
            HasQueryParameters = viewState.HasQueryParameters,
            CellViewStateKey = (string)viewState.ViewStateKey,
            ResourceViewStateKey = (string)viewState.ResourceViewState.ViewStateKey,
            CellInstanceId = cellId
        };

        IThemeManager cellTheme = _cellThemeManagerFactory.ForCell(cellId);
        model.BackgroundColor = cellTheme[
            ThemeComponents.CommonComponents.Dashboards.Cell.BackgroundColor
        ];
        model.ForegroundColor = cellTheme[ThemeComponents.CommonComponents.Base.ForegroundColor];

        // With no resource, the resource fields keep their defaults and both IsEmbedded and
        // IsPersisted stay false.
        var resource = cellInfo.Resource;
        if (resource != null)
        {
            model.ResourceId = resource.Id;
            model.ResourceTypeName = resource.ResourceTypeName;
            model.ResourcePath = _resourcePathFactory.Create(resource.Properties).EscapedPath;
            // The links come from a deferred query, so their filtering runs when the view
            // enumerates them, not here.
            model.ResourceLinks = _resourceLinksProvider.Get(cellInfo);

            // A resource that the user resource service reports as existing is persisted; any
            // other cell resource is treated as embedded, so exactly one of the two flags is true
            // here.
            var isPersisted = _resourceService.ResourceExists(resource.Id);
            model.IsEmbedded = !isPersisted;
            model.IsPersisted = isPersisted;
        }

        return model;
    }
}
