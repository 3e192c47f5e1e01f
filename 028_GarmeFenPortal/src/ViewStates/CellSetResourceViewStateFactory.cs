/*
 * Builds a cell set view state for a resource. CreateForStatePocket constructs the
 * CellSetResourceViewState first and builds the CellSetViewState from that object's
 * ThemeOverrides. Only then does it create the ChartViewState over that CellSetViewState, so these
 * steps must keep this order. Create takes the same path with a null state pocket key. The three
 * injected providers are handed on to the objects built here.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview;
using GarmeFen.Portal.Printing;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public class CellSetResourceViewStateFactory<T> : IResourceViewStateFactory<T>
		where T : CellSetResource
	{
		private readonly IPrintPageInfoProvider printPageInfoProvider;
		private readonly IStatePocketProvider statePocketProvider;
		private readonly IPlaceholderHelperProvider placeholderHelperProvider;

		public CellSetResourceViewStateFactory(IPrintPageInfoProvider printPageInfoProvider, IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider)
		{
			this.printPageInfoProvider = printPageInfoProvider;
			this.statePocketProvider = statePocketProvider;
			this.placeholderHelperProvider = placeholderHelperProvider;
		}

		public IResourceViewState Create(T resource, ViewStateKey viewStateKey)
		{
			return CreateForStatePocket(resource, viewStateKey, null);
		}

		public IResourceViewState CreateForStatePocket(T resource, ViewStateKey viewStateKey, string statePocketKey)
		{
			var viewState = new CellSetResourceViewState(resource, resource.Slicers, viewStateKey, statePocketKey, this.statePocketProvider, this.placeholderHelperProvider);
			viewState.CellSetViewState = this.CreateViewState(resource, viewState.ThemeOverrides);
			viewState.ChartViewState = new ChartViewState(viewState.CellSetViewState, new CellSetEvaluatorFactory());
			return viewState;
		}

		/// <summary>
		/// Wires one set of collaborators per view state. A single SnapshotRepository is shared by
		/// the full and paging snapshot caches. The page manager built from the pivot table
		/// appearance is shared by the paging cache and the view state. The pagination updater
		/// provider receives a delegate, so WebContext.Current is read whenever the delegate is
		/// invoked, not when this method runs.
		/// </summary>
		private CellSetViewState CreateViewState(CellSetResource resource, Core.ThemeStack themeOverrides)
		{
			var pageManager = new CellSetPageManager(resource.PivotTableAppearance);
			var snapshotRepository = new SnapshotRepository();
			var fullSnapshotCache = new FullSnapshotCache(snapshotRepository);
			var paginationSnapshotCache = new PagingSnapshotCache(snapshotRepository, pageManager);
			var paginationUpdaterProvider = new OneAtATimePaginationUpdaterProvider(() => Core.Caching.WebContext.Current, resource, this.printPageInfoProvider);
			return new CellSetViewState(resource, snapshotRepository, pageManager, fullSnapshotCache, paginationSnapshotCache, themeOverrides, paginationUpdaterProvider);
		}
	}
}
