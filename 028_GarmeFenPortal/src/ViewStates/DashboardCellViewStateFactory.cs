/*
 * Chooses the view state for a dashboard cell. A cell with no resource gets an EmptyCellViewState,
 * and any other cell is handed to the general resource view state factory with the same key.
 */
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class DashboardCellViewStateFactory : IDashboardCellViewStateFactory
    {
        private readonly IResourceViewStateFactory resourceViewStateFactory;

        public DashboardCellViewStateFactory(IResourceViewStateFactory resourceViewStateFactory)
        {
            this.resourceViewStateFactory = resourceViewStateFactory;
        }

        public IResourceViewState Create(DashboardCellInfo cellInfo, ViewStateKey viewStateKey)
        {
            return cellInfo.Resource == null 
                ? new EmptyCellViewState(viewStateKey) 
                : resourceViewStateFactory.Create(cellInfo.Resource, viewStateKey);
        }
    }
}
