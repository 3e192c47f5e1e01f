/*
 * Builds the resource that a dashboard cell drills across to and saves a view state for it. Given
 * a cell id and a target resource id, it gathers the cell's filter providers from the dashboard's
 * current view states. It then has the drill target produce a resource filtered through those
 * providers, named in relation to the dashboard. Finally it creates a view state for that resource
 * under the given key and saves it.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    internal class DashboardDrillAcross : IDashboardDrillAcross
    {
        private readonly IDashboardViewState _dashboardViewState;
        private readonly IDashboardCellFilterProviderProvider _dashboardCellFilterProviderProvider;
        private readonly IResourceViewStateFactory _resourceViewStateFactory;
        private readonly IViewStateRepository _viewStateRepository;

        public DashboardDrillAcross(IDashboardViewState dashboardViewState, 
                                    IDashboardCellFilterProviderProvider dashboardCellFilterProviderProvider, 
                                    IResourceViewStateFactory resourceViewStateFactory, 
                                    IViewStateRepository viewStateRepository)
        {
            _dashboardViewState = dashboardViewState;
            _dashboardCellFilterProviderProvider = dashboardCellFilterProviderProvider;
            _resourceViewStateFactory = resourceViewStateFactory;
            _viewStateRepository = viewStateRepository;
        }

        public void PrepareDrillAcrossResource(Guid cellInstanceId, Guid drillTargetId, ViewStateKey viewStateKey)
        {
            var drillTargetReference = new ResourceReference<Resource>(drillTargetId);
            // Returns without saving anything when no cell is given or the target resource does
            // not implement IDrillTarget.
            if (cellInstanceId == Guid.Empty || !(drillTargetReference.ResourceForRead is IDrillTarget drillTarget))
            {
                return;
            }
            var filterProviders = _dashboardCellFilterProviderProvider
                .GetFilterProvidersForCellResource(_dashboardViewState.Resource, _dashboardViewState.CellViewStates, cellInstanceId).ToArray();
            // The dashboard is cast to Resource to pass its Name with the providers.
            Resource resource = drillTarget.DrillThroughOnProviders(((Resource)_dashboardViewState.Resource).Name, filterProviders);
            var viewState = _resourceViewStateFactory.Create(resource, viewStateKey);
            // Saved under the key inside viewStateKey; the view state is not returned to the
            // caller.
            _viewStateRepository.Save(viewState);
        }
    }
}
