/*
 * Loads a dashboard's view model as JSON and prepares drill-across from one of its cells. Load
 * first saves each cell's view state, and the resource view state inside it, to the view-state
 * repository. It then applies the query-string filter and builds the model.
 */
using System;
using System.Web.Mvc;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;
using DashboardViewState = GarmeFen.Portal.ViewStates.DashboardViewState;
using IDashboardViewModelBuilder = GarmeFen.Portal.Models.IDashboardViewModelBuilder;

namespace GarmeFen.Portal.Controllers
{
	[ResourceController]
	public class DashboardController : Controller
	{
		private readonly IDashboardViewModelBuilder _dashboardViewModelBuilder;
		private readonly IDashboardDrillAcross _dashboardDrillAcross;
		private readonly DashboardViewState _viewState;
		private readonly IViewStateRepository _viewStateRepository;
		private readonly IQueryStringFilterer _queryStringFilterer;

		public DashboardController(IDashboardViewModelBuilder dashboardViewModelBuilder, IDashboardDrillAcross dashboardDrillAcross,
			DashboardViewState viewState, IViewStateRepository viewStateRepository, IQueryStringFilterer queryStringFilterer)
		{
			_dashboardViewModelBuilder = dashboardViewModelBuilder;
			_dashboardDrillAcross = dashboardDrillAcross;
			_viewState = viewState;
			_viewStateRepository = viewStateRepository;
			_queryStringFilterer = queryStringFilterer;
		}

		[PelvazoRoute(AllowViewer = true, OrganizationRoute = true)]
		[CreateNewViewState]
		public ActionResult Load(string filter)
		{
			SaveCellViewStates();
			_queryStringFilterer.SetFilter(filter);
			// AllowGet is needed because MVC's Json result rejects GET requests by default.
			return Json(_dashboardViewModelBuilder.Create(), JsonRequestBehavior.AllowGet);
		}

		private void SaveCellViewStates()
		{
			// Each cell costs two saves, the cell view state and the resource view state it holds;
			// a dashboard with no cells saves nothing.
			foreach (var cellViewState in _viewState.CellViewStates.Values)
			{
				_viewStateRepository.Save(cellViewState);
				_viewStateRepository.Save(cellViewState.ResourceViewState);
			}
		}

		[PelvazoRoute(AllowViewer = true, OrganizationRoute = true)]
		public void PrepareCellDrillAcross(Guid cellInstanceId, Guid drillTargetId, string drillTargetViewStateKey)
		{
			// Passes the cell instance, drill target and view-state key unchanged to the
			// drill-across service.
			_dashboardDrillAcross.PrepareDrillAcrossResource(cellInstanceId, drillTargetId, new ViewStateKey(drillTargetViewStateKey));
		}
	}
}
