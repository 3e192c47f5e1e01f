/*
 * Serves the client side of an analysis resource: loading its view model, paging, storing the
 * user's cell selections, preparing drill operations and listing context actions. It also edits
 * the analysis's list of drill-through targets. Actions that change selections or drill targets
 * act on the state held in the injected view state, so later calls such as Refetch or
 * DrillThroughTargets see those changes. Fetch applies a query-string filter and is marked to
 * start a new view state, while the other actions work on whatever view state the request resolves
 * to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Serialization;
using Analysis = GarmeFen.Resources.CellSets.Analysis;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptService]
	[PelvazoRoute(OrganizationRoute = true)]
	[ResourceController]
	public class AnalysisController : Controller
	{
		private readonly IAnalysisViewModelBuilder _analysisViewModelBuilder;
		private readonly IClientJsonSerializer _jsonSerializer;
		private readonly ICellSetDrillThrough _drillThrough;
		private readonly ICellSetResourceViewState _viewState;
		private readonly IQueryStringFilterer _queryStringFilterer;
		private readonly ICellSetSnapshotProvider _snapshotProvider;
		private readonly ICellSetContextActionProvider _contextActionProvider;
		private readonly IResourceReferenceViewModelFactory _resourceReferenceViewModelFactory;
		private readonly Core.Resources.IUserResourceService _resources;
		private readonly Core.Resources.IResourceTypeInfoManager _typeInfo;

		/// <summary>
		/// Casts the view state's resource to Analysis; if the view state holds some other resource
		/// type, every drill-target action throws InvalidCastException here.
		/// </summary>
		private Analysis Analysis => (Analysis) _viewState.Resource;

		public AnalysisController(IAnalysisViewModelBuilder analysisViewModelBuilder, IClientJsonSerializer jsonSerializer, ICellSetDrillThrough drillThrough,
			ICellSetResourceViewState viewState, IQueryStringFilterer queryStringFilterer, ICellSetSnapshotProvider snapshotProvider,
			ICellSetContextActionProvider contextActionProvider, IResourceReferenceViewModelFactory resourceReferenceViewModelFactory,
			Core.Resources.IUserResourceService resources, Core.Resources.IResourceTypeInfoManager typeInfo)
		{
			_analysisViewModelBuilder = analysisViewModelBuilder;
			_jsonSerializer = jsonSerializer;
			_drillThrough = drillThrough;
			_viewState = viewState;
			_queryStringFilterer = queryStringFilterer;
			_snapshotProvider = snapshotProvider;
			_contextActionProvider = contextActionProvider;
			_resourceReferenceViewModelFactory = resourceReferenceViewModelFactory;
			_resources = resources;
			_typeInfo = typeInfo;
		}

		[PelvazoRoute(AllowViewer = true)]
		[CreateNewViewState]
		public JsonNetResult<AnalysisViewModel> Fetch(string filter)
		{
			// The filter is set before the model is built, so the model is built with it in place;
			// Refetch below skips both the filter step and the new-view-state marking.
			_queryStringFilterer.SetFilter(filter);
			return JsonNetResult.CreateForTypeScript(_analysisViewModelBuilder.Fetch());
		}

		[PelvazoRoute(AllowViewer = true)]
		public JsonNetResult<AnalysisViewModel> Refetch()
		{
			return JsonNetResult.CreateForTypeScript(_analysisViewModelBuilder.Fetch());
		}

		[PelvazoRoute(AllowViewer = true)]
		public void ChangePage(int newPage)
		{
			_viewState.CellSetViewState.PageManager.ChangeToPage(newPage);
		}

		[PelvazoRoute(AllowViewer = true)]
		public void UpdateSelections(string selectionsJson)
		{
			// Selections arrive as a JSON string and are deserialized with the client serializer,
			// unlike GetContextActions, which receives them already bound.
			var clientSelections = _jsonSerializer.Deserialize<ClientSelections>(selectionsJson);
			_viewState.CellSetViewState.UpdateSelections(clientSelections);
		}

		[PelvazoRoute(AllowViewer = true)]
		public void PrepareDefaultDrill(string drillTargetViewStateKey, string selectionsJson)
		{
			// Each Prepare method stores the client's selections in the view state first, so the
			// view state already holds them when the drill target is prepared under the supplied
			// view-state key.
			UpdateSelections(selectionsJson);
			_drillThrough.PrepareDefaultDrillTarget(new ViewStateKey(drillTargetViewStateKey));
		}

		[PelvazoRoute(AllowViewer = true)]
		public void PrepareDrillAcross(Guid drillTargetId, string drillTargetViewStateKey, string selectionsJson)
		{
			UpdateSelections(selectionsJson);
			_drillThrough.PrepareDrillThrough(drillTargetId, new ViewStateKey(drillTargetViewStateKey));
		}

		[PelvazoRoute(AllowViewer = true)]
		public void PrepareDrillThrough(string drillTargetViewStateKey, string selectionsJson)
		{
			UpdateSelections(selectionsJson);
			_drillThrough.PrepareNewDetailReport(new ViewStateKey(drillTargetViewStateKey));
		}

		[PelvazoRoute(AllowViewer = true)]
		public JsonNetResult<IEnumerable<AnalysisContextAction>> GetContextActions(ClientSelections clientSelections)
		{
			var snapshot = _snapshotProvider.GetSnapshot();
			// Without a snapshot the client selections cannot be converted to data selections, so
			// an empty action list is returned.
			if (snapshot == null)
			{
				return JsonNetResult.Create(Enumerable.Empty<AnalysisContextAction>());
			}
			var selections = clientSelections.ToDataSelections(snapshot);
			var headerActionProvider = new AnalysisHeaderContextActionProvider(selections, snapshot, _viewState.Resource);
			var cellActionProvider = _contextActionProvider;
			var cellSelectionContext = new CellSetSelectionContext(_viewState.Resource, selections);
			// Cell-level actions from the injected provider come first, followed by header actions
			// built from the same converted selections.
			var actions = cellActionProvider.Actions(cellSelectionContext).Concat(headerActionProvider.Actions);
			return JsonNetResult.Create(actions);
		}

		public JsonNetResult<IEnumerable<ResourceReferenceViewModel>> DrillThroughTargets()
		{
			// Maps each stored target's resource properties to a view model, keeping the targets'
			// stored order.
			return JsonNetResult.Create(Analysis.DrillTargets.Select(r => _resourceReferenceViewModelFactory.Create(r.ResourceProperties)));
		}

		public JsonNetResult<AddDrillTargetResponse> AddDrillThroughTarget(Guid resourceId, int index)
		{
			// A new target must pass two checks in order: its resource type must implement
			// IDrillTarget, and its id must not already be among the targets. Either failure
			// returns a response with only Error set.
			var properties = _resources.GetResourceProperties(resourceId);
			var resourceType = _typeInfo.GetType(properties.ResourceType);
			if (!typeof(global::GarmeFen.Resources.IDrillTarget).IsAssignableFrom(resourceType))
			{
				var error = new AddDrillTargetResponse { Error = DrillThroughText.Error_SelectionIncludesNonDrillTargetResources };
				return JsonNetResult.Create(error);
			}
			if (Analysis.DrillTargets.Any(t => t.Id == resourceId))
			{
				var error = new AddDrillTargetResponse { Error = DrillThroughText.Error_ResourceIsAlreadyDrillThroughTarget };
				return JsonNetResult.Create(error);
			}
			// Inserts at the client's index, so index 0 puts the new target ahead of all existing
			// ones; the response then carries only Target.
			Analysis.DrillTargets.Insert(index, new global::GarmeFen.Core.Resources.ResourceReference<global::GarmeFen.Core.Resources.Resource>(resourceId));
			return JsonNetResult.Create(new AddDrillTargetResponse { Target = _resourceReferenceViewModelFactory.Create(properties) });
		}

		public JsonNetResult<IEnumerable<ResourceReferenceViewModel>> ReorderDrillThroughTargets(IEnumerable<Guid> order)
		{
			// Rebuilds the list in the order of the given ids. With current targets [A, B, C] and
			// order [C, A], the result is [C, A], so B is dropped. Ids that match no current
			// target give null from FirstOrDefault before the NotNull step.
			Analysis.DrillTargets = order.Select(id => Analysis.DrillTargets.FirstOrDefault(t => t.Id == id)).NotNull().ToList();
			return DrillThroughTargets();
		}

		public void RemoveDrillThroughTargets(IEnumerable<Guid> resourceIds)
		{
			// Ids that match no target are ignored; resourceIds is searched once for each target.
			Analysis.DrillTargets.RemoveAll(t => resourceIds.Contains(t.Id));
		}
	}

	/// <summary>
	/// Result of AddDrillThroughTarget: the controller sets exactly one of Error, when a check
	/// fails, or Target, the added resource's view model.
	/// </summary>
	[UsedInTypeScript]
	public class AddDrillTargetResponse
	{
		[CanBeNull]
		public string Error { get; set; }

		[CanBeNull]
		public ResourceReferenceViewModel Target { get; set; }
	}
}
