/*
 * Keeps a simple slicer's server-side state in a state pocket and forwards client slicer requests
 * to a SlicerPresenter. The slicer resources and the connections delegate live in one
 * SimpleSlicerControllerState object. That object is created on first access under a fixed key and
 * shared with the presenter built in the constructor. SetupSlicer registers slicers under a child
 * pocket of the container's pocket. Later requests, such as updating, populating, searching or
 * expanding slice groups, go through the presenter. FetchQueryDiagnosis finds the first slicer
 * query that recorded a diagnosable exception and hands it, with its connection, to a template
 * instance stack controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
	/// <summary>
	/// Controller for <see cref="WebFormSimpleSlicer"/>s.
	/// Communicates state between client and server during SimpleSlicerView postbacks.
	/// </summary>
	public class SimpleSlicerController : Controller
	{
		private readonly SlicerPresenter _slicerPresenter;

		/// <summary>
		/// Name of the child state pocket that holds slicer state. SetupSlicer and
		/// SlicersStatePocketKey both derive the same child key from it, which is how separately
		/// created controllers find the same state.
		/// </summary>
		private const string SlicersStatePocketKeyKey = "SlicersStatePocket";
		private const string ControllerStateKey = "SlicerViewState";
		private const string ClientIdKey = "ClientId";

		public SimpleSlicerController(string statePocketKey) : base(statePocketKey)
		{
			// Reading ControllerState here creates and stores the state object if the pocket had
			// none, so the presenter and later reads of ControllerState use the same instance.
			_slicerPresenter = new SlicerPresenter(ControllerState);
		}

		#region SlicersStatePocketKey

		public static string SlicersStatePocketKey(IStatePocket parentStatePocket)
		{
			return parentStatePocket.GetChildStatePocketKey(SlicersStatePocketKeyKey);
		}

		public static SimpleSlicerController FromParentStatePocket(IStatePocket parentStatePocket)
		{
			return new SimpleSlicerController(SlicersStatePocketKey(parentStatePocket));
		}

		#endregion

		public ConnectionsDelegate GetConnections
		{
			get { return ControllerState.GetConnections; }
			set { ControllerState.GetConnections = value; }
		}

		/// <summary>
		/// The slicer resources the controller is using.
		/// These resources are probably assigned from a composition level...
		/// </summary>
		public IList<Slicer> SlicerResources => ControllerState.Slicers;

		private SimpleSlicerControllerState ControllerState
		{
			get
			{
				// The pocket may hold nothing, or an object of another type, under this key; in
				// both cases fresh, empty state replaces it.
				var state = StatePocket[ControllerStateKey] as SimpleSlicerControllerState;

				if (state == null)
				{
					StatePocket[ControllerStateKey] = state = new SimpleSlicerControllerState();
				}

				return state;
			}
		}

		internal string ClientId
		{
			get { return StatePocket[ClientIdKey] as string; }
			set { StatePocket[ClientIdKey] = value; }
		}

		/// <summary>
		/// Slice Groups that make up the entire slicer
		/// </summary>
		public IList<ClientSliceGroup> ClientSliceGroups => _slicerPresenter.ClientSliceGroups;

		public IReadOnlyCollection<ClientSliceGroup> UpdateSliceGroup(ClientSliceGroup clientSliceGroup)
		{
			return _slicerPresenter.UpdateSliceGroup(clientSliceGroup);
		}

		public SlicerQueryPlaceholderHelper FetchQueryDiagnosisPlaceholderHelper()
		{
			// AvailableSetQueries is enumerated as key/value pairs. When no query has a
			// diagnosable exception, FirstOrDefault returns a default pair whose Value is null,
			// which the check below relies on.
			var brokenQuery = SlicerResources.NotNull().SelectMany(s => s.AvailableSetQueries).FirstOrDefault(q => q.Value.LastDiagnosableException != null);

			if (brokenQuery.Value != null)
			{
				// The query's key is compared with each connection's Key(); if none matches, no
				// helper is returned.
				var connection = ControllerState.GetConnections().FirstOrDefault(c => brokenQuery.Key.Equals(c.Key()));

				if (connection != null)
				{
					return new SlicerQueryPlaceholderHelper(StatePocket)
					{
						Query = brokenQuery.Value,
						Connection = connection
					};
				}
			}

			return null;
		}

		public ActionCollection FetchQueryDiagnosis(string templateInstanceStackStatePocketKey)
		{
			var queryPlaceholderHelper = FetchQueryDiagnosisPlaceholderHelper();

			if (queryPlaceholderHelper != null)
			{
				var templateInstanceStackController = new TemplateInstanceStackController(templateInstanceStackStatePocketKey);
				return templateInstanceStackController.FetchQueryDiagnosis(queryPlaceholderHelper, queryPlaceholderHelper.Query.LastDiagnosableException);
			}
			else
			{
				// Reached when no slicer query has a diagnosable exception or its connection
				// cannot be found.
				throw new LocalizedException("An unexpected query error has occurred", QueryText.Error_QueryDiagnosisUnavailable, QueryText.Error_QueryDiagnosisUnavailable);
			}
		}

		public static void SetupSlicer(ResourceControl containerResourceControl, WebFormSimpleSlicer simpleSlicer, params Slicer[] slicerResources)
		{
			// The control's pocket key is set on every load, but the slicer registration below
			// runs only when the container is loaded for the first time.
			simpleSlicer.ControllerStatePocketKey
				= StaticStatePocketProvider.GetExisting(containerResourceControl.StatePocketKey).GetChildStatePocketKey(SlicersStatePocketKeyKey);
			if (containerResourceControl.FirstTimeLoaded)
			{
				SetupSlicer(containerResourceControl.ResourceInstanceGeneric, containerResourceControl.StatePocketKey, slicerResources);
			}
		}

		public static void SetupSlicer(Resource containerResource, string parentStatePocketKey, params Slicer[] slicerResources)
		{
			// GetOrCreate makes the first call create the child pocket and later calls reuse it,
			// so slicers registered earlier are still present.
			var slicerControllerStatePocket = StaticStatePocketProvider.GetOrCreate(
				StaticStatePocketProvider.GetSafe(parentStatePocketKey).GetChildStatePocketKey(SlicersStatePocketKeyKey));
			var simpleSlicerController = new SimpleSlicerController(slicerControllerStatePocket.StatePocketKey);

			// Add the new slicers to the existing slicers so that we only do this once...

			var newSlicers = slicerResources.Where(newSlicer => simpleSlicerController.SlicerResources.None(existingSlicer => newSlicer.Id == existingSlicer.Id));
			// Slicers are matched by Id against those already registered, so calling setup again
			// with the same resources adds nothing new.
			simpleSlicerController.SlicerResources.AddRange(newSlicers);

			// set up connection delegate...

			var connectionsSource = containerResource as IHasCubeConnections;

			if (connectionsSource != null)
			{
				// A container that does not implement IHasCubeConnections leaves any previously
				// set delegate unchanged.
				simpleSlicerController.GetConnections = ConnectionsDelegateFactory.GetDelegate(connectionsSource);
			}
		}

		/// <summary>
		/// Used for expanding tuples.
		/// </summary>
		public SliceTreeNodeChildrenResult ExpandTuple(TreeClientSliceGroup clientSliceGroup, MemberChain parentChain)
		{
			return _slicerPresenter.ExpandTuple(clientSliceGroup, parentChain);
		}

		public ClientSliceGroup PopulatedSliceGroup(ClientSliceGroupIdentifier sliceGroupIdentifier)
		{
			return _slicerPresenter.PopulatedSliceGroup(sliceGroupIdentifier);
		}

		public ClientSliceGroup Search(ClientSliceGroupIdentifier sliceGroupIdentifier, string searchText)
		{
			return _slicerPresenter.Search(sliceGroupIdentifier, searchText);
		}
	}

	/// <summary>
	/// Used for SliceTreeNode rather than a dictionary because it is used for JSON output.
	/// </summary>
	public class SliceTreeNodeChildrenResult
	{
		public SliceTreeNodeChildrenResult(IEnumerable<SliceTreeNode> children)
		{
			Children = children;
		}

		public IEnumerable<SliceTreeNode> Children { get; set; }
	}

	public class SimpleSlicerControllerState
	{
		/// <summary>
		/// The slicer resources the controller is using.
		/// These resources are probably assigned from a composition level...
		/// </summary>
		public IList<Slicer> Slicers { get; } = new List<Slicer>();

		/// <summary>
		/// Invoked by FetchQueryDiagnosisPlaceholderHelper to list connections. It is set through
		/// SetupSlicer or the controller's GetConnections property and holds null until then.
		/// </summary>
		public ConnectionsDelegate GetConnections { get; set; }
	}
}
