using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
	/// <summary>
	/// The Web Forms controller of the scorecard designer (ScorecardView, ScorecardInteractive, ScorecardService,
	/// ScorecardViewOptionProvider), written from its callers: the scorecard's items (its tree, the root included) are
	/// the tabs of the items placeholder; a tab click focuses an item, whose filters (the row filters), KPI slices
	/// (a KPI's layer sets) and the scorecard's own filters are edited in three query placeholders, each over a
	/// helper in a child state pocket. KPIs dropped from the explorer become items; tabs move by drag and leave on
	/// the bin. What the controller keeps (connection, focused item, placeholder id) lives in the view's state pocket.
	/// </summary>
	public class ScorecardController : ResourceController<CompositeKpi>
	{
		private const string ConnectionKey = "ScorecardConnection";
		private const string FocusedTabKey = "ScorecardFocusedTab";
		private const string ConnectionChangedKey = "ScorecardConnectionChanged";
		private const string PlaceholderGuidKey = "ScorecardPlaceholderGuid";

		private ScorecardPlaceholder _scorecardPlaceholder;
		private readonly List<QueryPlaceholderHelper> _queryHelpers = new List<QueryPlaceholderHelper>();

		public ScorecardController(string statePocketKey)
			: base(statePocketKey)
		{
		}

		/// <summary>
		/// The view's controller: records itself in the pocket, so the option provider finds it by the key alone.
		/// </summary>
		public ScorecardController(string statePocketKey, string clientId)
			: base(statePocketKey)
		{
			RegisterInStatePocket(StatePocket, typeof(ScorecardController));
			ClientId = clientId;
		}

		public string ClientId { get; }

		public ICubeConnectionInfo Connection
		{
			get { return StatePocket[ConnectionKey] as ICubeConnectionInfo; }
			set { StatePocket[ConnectionKey] = value; }
		}

		public bool ConnectionChanged
		{
			get { return StatePocket[ConnectionChangedKey] as bool? ?? false; }
			set { StatePocket[ConnectionChangedKey] = value; }
		}

		/// <summary>
		/// The focused item's id; null (or the root's id) is the scorecard itself.
		/// </summary>
		public Guid? FocusedTab
		{
			get { return StatePocket[FocusedTabKey] as Guid?; }
			set { StatePocket[FocusedTabKey] = value; }
		}

		public Guid PlaceholderGuid
		{
			get
			{
				var guid = StatePocket[PlaceholderGuidKey] as Guid?;
				if (guid == null)
				{
					guid = Guid.NewGuid();
					StatePocket[PlaceholderGuidKey] = guid;
				}
				return guid.Value;
			}
		}

		public string ScorecardFilterHelperStatePocketKey => StatePocket.GetChildStatePocketKey("ScorecardFilters");
		public string RowFilterHelperStatePocketKey => StatePocket.GetChildStatePocketKey("RowFilters");
		public string KpiLayerHelperStatePocketKey => StatePocket.GetChildStatePocketKey("KpiLayers");

		private NTreeNode<ScorecardItemNodeInfo> FocusedNode
		{
			get { return FocusedTab.HasValue ? ResourceInstance.FindItem(FocusedTab.Value) : null; }
		}

		/// <summary>
		/// An item other than the root is focused (the root stands for the scorecard's own settings).
		/// </summary>
		public bool IsTabSelected
		{
			get
			{
				var node = FocusedNode;
				return node != null && !node.IsRoot;
			}
		}

		public bool ActiveTabIsGroup => IsTabSelected && FocusedNode.IsGroup();

		public bool CanAddGroup => !IsTabSelected || FocusedNode.IsGroup();

		public bool CanDelete => IsTabSelected;

		public bool EnableRollupChecked => ActiveTabIsGroup && FocusedNode.NodeValue.Appearance.ShowValues;

		public bool ShowSlicersInline => ResourceInstance.ShowSlicersInline;

		public ScorecardRollupType ActiveRollupType
		{
			get { return IsTabSelected ? FocusedNode.GetRollupType(ResourceInstance) : ResourceInstance.RollupType; }
		}

		/// <summary>
		/// The scorecard-wide rollups apply to the scorecard or a group; a KPI rollup only to a group.
		/// </summary>
		public bool CanToggleRollup(ScorecardRollupType rollupType)
		{
			return rollupType == ScorecardRollupType.Kpi ? ActiveTabIsGroup : !IsTabSelected || FocusedNode.IsGroup();
		}

		/// <summary>
		/// The cubes of the focused item's KPIs, or of the whole scorecard.
		/// </summary>
		public IEnumerable<ICubeConnectionInfo> ApplicableConnections
		{
			get { return IsTabSelected ? FocusedNode.GetAccessibleConnections() : ResourceInstance.AccessibleConnections; }
		}

		public void InitializeScorecardPlaceholder(ScorecardPlaceholder placeholder)
		{
			_scorecardPlaceholder = placeholder;
			placeholder.PlaceholderGuid = PlaceholderGuid;
			placeholder.StatePocketKey = StatePocket.StatePocketKey;
			placeholder.Name = ScorecardViewText.Label_ScorecardItemsPlaceholder;
			placeholder.Description = ScorecardViewText.Description_ScorecardItemsPlaceholder;
			placeholder.HelpText = ScorecardViewText.HelpText_ScorecardItemsPlaceholder;
		}

		/// <summary>
		/// Builds the three filter placeholders' helpers over the scorecard's filters, the focused item's filters
		/// and the focused KPI's slices, on the current connection; a placeholder with nothing to edit is disabled.
		/// </summary>
		public void InitializeQueryPlaceholders(QueryPlaceholder filtersPlaceholder, QueryPlaceholder itemFiltersPlaceholder, QueryPlaceholder layersPlaceholder, TemplateInstanceStackController tiesController)
		{
			_queryHelpers.Clear();
			var node = FocusedNode;
			var connection = Connection;

			filtersPlaceholder.Name = ScorecardViewText.Label_ScorecardFilterPlaceholder;
			filtersPlaceholder.Description = ScorecardViewText.Description_ScorecardFilterPlaceholder;
			filtersPlaceholder.DisabledPlaceholderTip = ScorecardViewText.Error_ScorecardFilteringDisabled;
			filtersPlaceholder.ClientEnabled = connection != null;
			_queryHelpers.Add(FilterHelper(ScorecardFilterHelperStatePocketKey, filtersPlaceholder, ResourceInstance.ItemTree.Root.NodeValue.Filters, connection, tiesController));

			var rowFiltering = node != null && !node.IsRoot && connection != null;
			itemFiltersPlaceholder.Name = ScorecardViewText.Label_RowFilterPlaceholder;
			itemFiltersPlaceholder.Description = ScorecardViewText.Description_RowFilterPlaceholder;
			itemFiltersPlaceholder.HelpText = ScorecardViewText.HelpText_RowFilterPlaceholder;
			itemFiltersPlaceholder.DisabledPlaceholderTip = ScorecardViewText.Error_RowFilteringDisabled;
			itemFiltersPlaceholder.ClientEnabled = rowFiltering;
			_queryHelpers.Add(FilterHelper(RowFilterHelperStatePocketKey, itemFiltersPlaceholder, rowFiltering ? node.NodeValue.Filters : null, connection, tiesController));

			// A KPI is sliced on its own cube.
			var kpi = node != null && node.IsKpi() ? node.GetKpiSafe() : null;
			layersPlaceholder.Name = ScorecardViewText.Label_KpiSlicesPlaceholder;
			layersPlaceholder.Description = ScorecardViewText.Description_KpiSlicesPlaceholder;
			layersPlaceholder.HelpText = ScorecardViewText.HelpText_KpiSlicesPlaceholder;
			layersPlaceholder.DisabledPlaceholderTip = ScorecardViewText.Error_KpiSlicingDisabled;
			layersPlaceholder.ClientEnabled = kpi != null && kpi.Connection != null;
			var layersHelper = new SetListPlaceholderHelper(kpi != null && kpi.Connection != null ? node.NodeValue.LayerSets : new Pelvazo.Query.QueryParts.SetList(),
				StaticStatePocketProvider.GetOrCreate(KpiLayerHelperStatePocketKey), kpi?.Connection ?? connection, tiesController, ResourceInstance.PlaceholderSizes, false);
			layersHelper.AddFilterQueryPlaceholder(layersPlaceholder);
			_queryHelpers.Add(layersHelper);
		}

		private FilterCollectionPlaceholderHelper FilterHelper(string statePocketKey, QueryPlaceholder placeholder, FilterCollection filters, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController)
		{
			var helper = new FilterCollectionPlaceholderHelper(filters, StaticStatePocketProvider.GetOrCreate(statePocketKey), connection, tiesController, ResourceInstance.PlaceholderSizes);
			helper.AddFilterQueryPlaceholder(placeholder);
			return helper;
		}

		/// <summary>
		/// Draws the items as the placeholder's tabs (pre-order, the KPI slices aside) and binds the filter
		/// placeholders.
		/// </summary>
		public void BindPlaceholders()
		{
			if (_scorecardPlaceholder != null)
			{
				_scorecardPlaceholder.Clear();
				_scorecardPlaceholder.HighlightedTab = FocusedNode?.NodeValue.Id ?? ResourceInstance.ItemTree.Root.NodeValue.Id;
				foreach (var node in ResourceInstance.ItemTree.PreOrder.Where(n => !n.IsDimensionKpiSlice()))
				{
					_scorecardPlaceholder.AddTab(CreateTab(node));
				}
			}
			_queryHelpers.ForEach(helper => helper.BindPlaceholders());
		}

		private ScorecardPlaceholderTab CreateTab(NTreeNode<ScorecardItemNodeInfo> node)
		{
			var text = node.IsRoot ? ResourceInstance.Name.Value : node.GetCaption();
			var description = node.IsGroup() ? ScorecardViewText.ToolTip_GroupTab : text;
			var imagePath = node.IsRoot
				? ResourceViewIndex.Static[ResourceInstance.ResourceTypeName].IconPath(ResourceInstance.Properties)
				: node.IsKpi() ? PortalContent.Images_Sprited_kpi_svg : PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_ScorecardAddGroup_svg;
			return new ScorecardPlaceholderTab(text ?? string.Empty, description, node.NodeValue.Id, PlaceholderGuid, imagePath, node);
		}

		/// <summary>
		/// Focuses the clicked item; the view redraws its placeholders and ribbon for it.
		/// </summary>
		public ActionCollection Click(TabDropInfo data)
		{
			var response = new ActionCollection();
			var tabId = data.TargetTabIds.Single();
			if (ResourceInstance.FindItem(tabId) == null)
				return response;

			FocusedTab = tabId;
			// The cube follows the item when the current one is not among its cubes.
			var connections = ApplicableConnections.ToList();
			if (!connections.Any(c => c.EqualsConnection(Connection)))
				Connection = connections.FirstOrDefault();

			response.Add(ClientAction.HighlightTabAction, new HighlightTabInfo(tabId, data.TargetPlaceholderClientId, data.TargetPlaceholderId, true));
			response.Add(ClientAction.UpdateViewAction);
			return response;
		}

		/// <summary>
		/// KPIs dropped from the explorer become items (under a group tab, or next to a KPI tab; under the root on
		/// the placeholder); a tab dropped on a tab moves that item under a group or next to a KPI.
		/// </summary>
		public ActionCollection Drop(TabDropInfo data)
		{
			var response = new ActionCollection();
			switch (data.Source)
			{
				case TabDropSource.TemplateExplorer:
					var resources = data.ResourceIds.Select(id => new ResourceReference<Resource>(id)).ToList();
					var notAKpi = resources.FirstOrDefault(r => !(r.ResourceForRead is Kpi));
					if (notAKpi != null)
					{
						response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(ScorecardViewText.FormatString_ResourceDropWasNotAKpi.FormatWith(notAKpi.Name?.Value)));
						return response;
					}
					foreach (var resource in resources)
					{
						var item = new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Kpi) { Resource = new ResourceReference<Kpi>(resource.Id) });
						Place(item, data);
					}
					break;
				case TabDropSource.Tab:
					var moved = ResourceInstance.FindItem(data.SourceIds.Single());
					if (moved == null)
						return response;
					if (moved.IsRoot)
					{
						response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(ScorecardViewText.ErrorMessage_CannotMoveRootNode));
						return response;
					}
					var target = TargetNode(data);
					// An item can't go below itself.
					if (target != null && NTree<ScorecardItemNodeInfo>.ScanPreOrder(moved).Contains(target))
						return response;
					moved.Parent.RemoveChild(moved);
					Place(moved, data);
					break;
				default:
					response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(ScorecardViewText.ErrorMessage_CannotDropQueryItemsOnScorecardPlaceholder));
					return response;
			}

			return Changed(response);
		}

		private NTreeNode<ScorecardItemNodeInfo> TargetNode(TabDropInfo data)
		{
			return data.TargetType == TabDropTarget.Tab ? ResourceInstance.FindItem(data.TargetTabIds.Single()) : null;
		}

		private void Place(NTreeNode<ScorecardItemNodeInfo> item, TabDropInfo data)
		{
			var target = TargetNode(data);
			if (target == null || target.IsRoot || (target.IsGroup() && data.TargetTabLocation == TabTargetLocation.Body))
			{
				(target ?? ResourceInstance.ItemTree.Root).AddChild(item);
			}
			else
			{
				// Before the target at its head, after it otherwise.
				var index = target.SiblingIndex + (data.TargetTabLocation == TabTargetLocation.Head ? 0 : 1);
				target.Parent.InsertChild(index, item);
			}
		}

		/// <summary>
		/// Removes the item dropped on the bin (the root stays).
		/// </summary>
		public ActionCollection BinDrop(TabDropInfo data)
		{
			var response = new ActionCollection();
			var node = ResourceInstance.FindItem(data.SourceIds.Single());
			if (node == null)
				return response;
			if (node.IsRoot)
			{
				response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(ScorecardViewText.ErrorMessage_CannotRemoveRootNode));
				return response;
			}

			ResourceInstance.RemoveItem(node.NodeValue.Id);
			if (FocusedNode == null)
				FocusedTab = null;
			response.Add(ClientAction.RemoveTabAction, new IdentifyTabInfo(node.NodeValue.Id, data.SourcePlaceholderClientId, data.SourcePlaceholderId.GetValueOrDefault()));
			return Changed(response);
		}

		public ActionCollection RenameTab(Guid tabId, string newValue)
		{
			var response = new ActionCollection();
			var node = ResourceInstance.FindItem(tabId);
			if (node == null || node.IsRoot)
				return response;

			node.SetCaption(newValue);
			return Changed(response);
		}

		public void ResizePlaceholder(Guid placeholderId, bool compressed)
		{
			// The size codes PlaceholderHelper.ResizePlaceholder keeps: 120 compressed, 0 full height.
			ResourceInstance.PlaceholderSizes[placeholderId] = compressed ? 120 : 0;
		}

		/// <summary>
		/// The cube chosen in the client's drop down, among the applicable ones.
		/// </summary>
		public ActionCollection SetSelectedCube(DimensionTreeConnectionInfo connectionInfo)
		{
			var response = new ActionCollection();
			var connection = ApplicableConnections.FirstOrDefault(connectionInfo.Matches);
			if (connection != null && !connection.EqualsConnection(Connection))
			{
				Connection = connection;
				ConnectionChanged = true;
				response.Add(ClientAction.UpdateViewAction);
			}
			return response;
		}

		public void ExpandCollapseNode(Guid nodeId, bool expand)
		{
			var node = ResourceInstance.FindItem(nodeId);
			if (node != null)
				node.NodeValue.Appearance.Expanded = expand;
		}

		public void RemoveLink(Guid itemId)
		{
			var node = ResourceInstance.FindItem(itemId);
			if (node != null)
				node.NodeValue.Appearance.DrillThroughLink = null;
		}

		/// <summary>
		/// The results are evaluated again and the view redraws; the scorecard has unsaved changes.
		/// </summary>
		private ActionCollection Changed(ActionCollection response)
		{
			ResourceInstance.ClearNodeResults();
			ResourceInstance.MarkAsUnsaved();
			response.Add(ClientAction.MarkAsUnsavedChangesAction);
			response.Add(ClientAction.UpdateViewAction);
			return response;
		}
	}
}
