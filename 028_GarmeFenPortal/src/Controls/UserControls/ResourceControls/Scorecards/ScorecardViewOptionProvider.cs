/*
 * Supplies the ribbon tabs, client event hooks, postback handlers and right-click menu items for a
 * scorecard view. Init first takes the user profile from the control's state pocket. GetItems then
 * builds a Scorecard tab and a Data tab whose Enabled and Checked flags are read from a
 * ScorecardController, which is fetched lazily by the same state pocket key and cached. An item is
 * tied to its handler by its Name type: each Server-located item built here has a matching type in
 * GetPostbackActions, and each Client-located one in GetClientEventMappings.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.OptionItemTypes.Scorecard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.OptionItemTypes.ScorecardContextMenu;
using System.Web;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
	[Serializable]
	public class ScorecardViewOptionProvider : ControlOptionProvider<ScorecardView>
	{		
		/// <summary>
		/// Set only by the callback registered in Init; ScorecardTab and DataTab dereference it, so
		/// Init must have run before GetItems is enumerated.
		/// </summary>
		IOrganizationScopedProfile _profile;
		public ScorecardViewOptionProvider() { }
		/// <summary>
		/// Deserialization constructor; it restores neither _profile nor _controller, so Controller
		/// refills the latter on first use and only Init refills the former.
		/// </summary>
		protected ScorecardViewOptionProvider(SerializationInfo info, StreamingContext context): base(info, context) { }

		protected override void Init()
		{
			base.Init();
			// The profile arrives through a callback rather than a return value, so _profile stays
			// null until that callback fires.
			FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<IOrganizationScopedProfile>(profile => _profile = profile);
		}

		/// <summary>
		/// Pairs each option item type with the ScorecardView method run when an item of that type
		/// posts back; every type here is the Name of a Server-located item built in ScorecardTab,
		/// ShowSlicersInline or GetContextItems.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ScorecardView control)
		{
			yield return new PelvazoOptionItemMapping(typeof(AddGroup), control.AddGroupHandler);
			yield return new PelvazoOptionItemMapping(typeof(DeleteItem), control.DeleteItemHandler);
			yield return new PelvazoOptionItemMapping(typeof(ToggleShowData), control.ToggleShowDataHandler);
			yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.ShowSlicersInline), control.ToggleShowSlicersInlineHandler);
			yield return new PelvazoOptionItemMapping(typeof(RollupWeightedAverage), control.WeightedAverageRollup);
			// The handler name differs from the item name here: the percolate-issues rollup button
			// is routed to WorstChildRollup.
			yield return new PelvazoOptionItemMapping(typeof(RollupPercolateIssues), control.WorstChildRollup);
			yield return new PelvazoOptionItemMapping(typeof(RollupKpi), control.KpiRollup);
			yield return new PelvazoOptionItemMapping(typeof(HeaderBackgroundColor), control.HeaderBackColorHandler);
			yield return new PelvazoOptionItemMapping(typeof(RowBackgrondColor), control.RowBackColorHandler);
			yield return new PelvazoOptionItemMapping(typeof(AltRowBackgroundColor), control.AltRowBackColorHandler);
			yield return new PelvazoOptionItemMapping(typeof(RemoveLink), control.RemoveLinkHandler);
			yield return new PelvazoOptionItemMapping(typeof(EditStatusIcons), control.EditStatusIconsHandler);
		}

		/// <summary>
		/// Covers the two Client-located items, the Select Columns ribbon button and the KPI open
		/// context item, linking each type to a client-side event name instead of a server handler.
		/// </summary>
		public override IEnumerable<ClientEventMapping> GetClientEventMappings(System.Web.UI.Control control)
		{
			yield return new ClientEventMapping(control, "ShowColumnEditor", typeof(SelectColumns));
			yield return new ClientEventMapping(control, "openKpi", typeof(OpenKpi));
		}

		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
		{
			// Yields an empty sequence, not null, so callers can enumerate it without a check.
			yield break;
		}

		/// <summary>
		/// The Scorecard tab is yielded before the Data tab.
		/// </summary>
		protected override IEnumerable<Pelvazo.UI.OptionItems.PelvazoOptionItemBase> GetItems()
		{
			yield return ScorecardTab();
			yield return DataTab();
		}

		private RibbonItem ScorecardTab()
		{
			// Counter captured by the local functions below. Actions, Rollups and Colors are
			// iterators, so each sortOrder++ runs when its item is enumerated. Taken in the
			// Add/AddRange order, the new UI gives 0 for ShowSlicersInline, 1–3 for the actions,
			// 4–6 for the rollups, 7 for Columns and 8–10 for the colors; the old UI shifts every
			// value down by one.
			var sortOrder = 0;
			var tab = new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.None)
			{
				Name = typeof(OptionItemTypes.Tabs.Scorecard),
				Text = ScorecardViewText.Label_ScorecardCategory,
				DisplayTargets = Pelvazo.UI.OptionItems.OptionDisplayTargets.Ribbon,
				SortOrder = 50,
				Accelerator = "s",
				IconName = Pelvazo.Web.Core.IconNames.Scorecard,
			};

			// Exactly one tab carries the slicer toggle: the Scorecard tab at the first sort order
			// under the new UI, otherwise the Data tab at the fixed order 20.
			if (_profile.IsUsingNewUI())
			{
				tab.Items.Add(ShowSlicersInline(sortOrder++));
			}

			tab.Items.AddRange(Actions());
			tab.Items.AddRange(Rollups());
			// Add rather than AddRange, because Columns returns a single item.
			tab.Items.Add(Columns());
			tab.Items.AddRange(Colors());

			return tab;

			IEnumerable<RibbonItem> Actions()
			{
				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(AddGroup),
					Text = ScorecardViewText.Label_AddGroup,
					ToolTip = ScorecardViewText.ToolTip_AddGroup,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_ScorecardAddGroup_svg,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_ScorecardGroups,
					DisplayTargets =  Pelvazo.UI.OptionItems.OptionDisplayTargets.Ribbon,
					Enabled = Controller.CanAddGroup
				};

				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(OptionItemTypes.Scorecard.DeleteItem),
					Text = ScorecardViewText.Label_Delete,
					ToolTip = ScorecardViewText.ToolTip_DeleteItems,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_ScorecardDeleteGroup_svg,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_ScorecardGroups,
					Enabled = Controller.CanDelete
				};

				// Enabled only when the controller's active tab is a group; its checked state
				// comes from the controller's EnableRollupChecked, not from a particular node.
				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(OptionItemTypes.Scorecard.ToggleShowData),
					Text = ScorecardViewText.Label_ShowData,
					ToolTip = ScorecardViewText.ToolTip_ShowData,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_ScorecardGroups,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_ShowData_svg,
					Enabled = Controller.ActiveTabIsGroup,
					Checked = Controller.EnableRollupChecked						 
				};
			}

			IEnumerable<ColorButton> Colors()
			{
				// Each color button receives the theme manager and the current expression of one
				// grid background component. Its image URL points to a XAML resource at size 32
				// plus ColorButton.VariableColorParameter.
				yield return new ColorButton(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, Controller.ThemeManager, Controller.ThemeManager.GetComponent(ThemeComponents.CommonComponents.Grids.Header.BackgroundColor).Expression)
				{
					Name = typeof(HeaderBackgroundColor),
					Text = ScorecardViewText.Label_HeadingColor,
					SortOrder = sortOrder++,
					ToolTip = ScorecardViewText.ToolTip_HeadingColor, 
					Group = UserControlText.Group_ScorecardColors,
					ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.RowHeaderColor.xaml",																	 
						new UrlParameter("Size", "32"),
					    ColorButton.VariableColorParameter
					),
					IconName = Pelvazo.Web.Core.IconNames.BackgroundColor,
				};

				yield return new ColorButton(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, Controller.ThemeManager, Controller.ThemeManager.GetComponent(ThemeComponents.CommonComponents.Grids.Item.BackgroundColor).Expression)
				{
					Name = typeof(RowBackgrondColor),
					Text = ScorecardViewText.Label_RowBackColor,
					SortOrder = sortOrder++,
					ToolTip = ScorecardViewText.ToolTip_RowBackColor,
					Group = UserControlText.Group_ScorecardColors,
					ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.PrimaryRowColor.xaml",																	 
						 new UrlParameter("Size", "32"),
					   ColorButton.VariableColorParameter
					),
					IconName = Pelvazo.Web.Core.IconNames.PrimaryRowColor,
				};

				yield return new ColorButton(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, Controller.ThemeManager, Controller.ThemeManager.GetComponent(ThemeComponents.CommonComponents.Grids.AltItem.BackgroundColor).Expression)
				{
					Name = typeof(AltRowBackgroundColor),
					Text = ScorecardViewText.Label_AltRowBackColor,
					SortOrder = sortOrder++,
					ToolTip = ScorecardViewText.ToolTip_AltRowBackColor,
					Group = UserControlText.Group_ScorecardColors,
					ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.AlternatingRowColor.xaml",																	 
						 new UrlParameter("Size", "32"),
					   ColorButton.VariableColorParameter
					),
					IconName = Pelvazo.Web.Core.IconNames.SecondaryRowColor,
				};
			}

			RibbonItem Columns()
			{
				// Client-located, so clicking posts nothing back; it is raised through the
				// ShowColumnEditor mapping. It is enabled only when the scorecard's root node has
				// at least one child.
				return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Client)
				{
					Name = typeof(SelectColumns),
					Text = ScorecardViewText.Label_SelectColumns,
					ToolTip = ScorecardViewText.Tooltip_SelectColumns,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_SelectColumns_svg,
					SortOrder = sortOrder++,
					Group = ScorecardViewText.Group_Columns,
					Enabled = Controller.ResourceInstance.ItemTree.Root.Children.Any()
				};
			}

			IEnumerable<RibbonItem> Rollups()
			{
				// The three rollup buttons compare one ActiveRollupType value, so at most one of
				// them is checked at a time. Each is enabled separately through CanToggleRollup
				// for its own type.
				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(RollupWeightedAverage),
					Text = ScorecardViewText.Label_WeightedAverage,
					ToolTip = ScorecardViewText.ToolTip_WeightedAverage,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_RollUp,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_RollupAverage_svg,
					Checked = Controller.ActiveRollupType == ScorecardRollupType.WeightedAverage,
					Enabled = Controller.CanToggleRollup(ScorecardRollupType.WeightedAverage)
				};

				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(RollupPercolateIssues),
					Text = ScorecardViewText.Label_PercolateIssues,
					ToolTip = ScorecardViewText.ToolTip_PercolateIssues,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_RollUp,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Scorecards_Images_PercolateIssues_svg,
					Checked = Controller.ActiveRollupType == ScorecardRollupType.PercolateIssues,
					Enabled = Controller.CanToggleRollup(ScorecardRollupType.PercolateIssues)
				};

				yield return new RibbonItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
				{
					Name = typeof(RollupKpi),
					Text = ScorecardViewText.Label_RollupKpi,
					ToolTip = ScorecardViewText.ToolTip_RollupKpi,
					SortOrder = sortOrder++,
					Group = UserControlText.Group_RollUp,
					ImageContentPath = PortalContent.Images_Sprited_kpi_svg,
					Checked = Controller.ActiveRollupType == ScorecardRollupType.Kpi,
					Enabled = Controller.CanToggleRollup(ScorecardRollupType.Kpi)
				};
			}
		}

		private RibbonItem DataTab()
		{
			// The only addition to the stock Data tab is the slicer toggle, and only under the old
			// UI.
			var tab = OptionItemTypes.Tabs.Data.CreateTab();

			if (!_profile.IsUsingNewUI())
			{
				tab.Items.Add(ShowSlicersInline(20));
			}

			return tab;
		}

		/// <summary>
		/// The sort order is a parameter because the two callers place the button differently: at
		/// the current counter value on the Scorecard tab, or at 20 on the Data tab.
		/// </summary>
		private ToggleRibbonButton ShowSlicersInline(int sortOrder)
		{
			return new ToggleRibbonButton(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
			{
				Name = typeof(OptionItemTypes.Data.ShowSlicersInline),
				Text = ResourceControlText.Label_ShowSlicersInline,
				ToolTip = ResourceControlText.Tooltip_ShowSlicersInline,
				Group = UserControlText.Group_Show,
				SortOrder = sortOrder,
				Checked = Controller.ShowSlicersInline,
				ImageContentPath = PortalContent.Images_ShowSlicersInline_svg,
			};
		}

		/// <summary>
		/// Builds the right-click items for one scorecard node, or nothing when FocusedTab is
		/// Guid.Empty. The orders 10–60 fix the menu sequence. A group with a drill-through link
		/// gets ShowData 20, AddGroup 30, EditStatusIcons 40, RemoveLink 50 and Delete 60. A KPI
		/// without a link gets Open 10 and Delete 60. Being an iterator, the method runs only as
		/// its result is enumerated.
		/// </summary>
		internal IEnumerable<Pelvazo.UI.OptionItems.PelvazoOptionItemBase> GetContextItems(TabMenuItemsArgs request)
		{
			if (Controller.FocusedTab != Guid.Empty)
			{
				// The node is looked up by the request's tab id, not by FocusedTab; Single throws
				// unless TabIds holds exactly one id.
				var node = Controller.ResourceInstance.FindItem(request.TabIds.Single());

				var isDimensionKpi = node.IsDimensionKpiSlice();
				if (isDimensionKpi)
				{
					// Because the method is an iterator, this exception surfaces while the result
					// is enumerated, not when GetContextItems is called.
					throw new InvalidOperationException("Dimension KPI slices should not appear in the Scorecard placeholder and thus should not prompt for a context menu");
				}

				if (node.IsKpi())
				{
					// The KPI name may be null, in which case the label is formatted with a null
					// argument; the resource id travels as ParameterValue so the OpenKpi client event
					// knows which KPI to open.
					yield return ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Client, typeof(OpenKpi),
						ControlText.Label_OpenResource.FormatWith(node.NodeValue.Resource.Name?.Value), 10, ParameterValue: node.NodeValue.Resource.Id.ToString());
				}

				// Any node that is neither a dimension KPI slice nor a KPI is treated as a group.
				var isGroup = !isDimensionKpi && !node.IsKpi();
				if (isGroup)
				{
					var showDataCheckBox = ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, typeof(ToggleShowData), ScorecardViewText.Label_ShowData, 20, ScorecardViewText.ToolTip_ShowData);
					// The check mark reflects this node's own ShowValues setting, unlike the
					// ribbon button, which reads the controller.
					showDataCheckBox.Checked = node.NodeValue.Appearance.ShowValues;
					yield return showDataCheckBox;
				}

				if (node.IsRoot || isGroup)
				{
					yield return ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, typeof(AddGroup), ScorecardViewText.Label_AddGroup, 30, ScorecardViewText.ToolTip_AddGroup);
					yield return ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, typeof(EditStatusIcons), ScorecardViewText.Label_EditStatusIcons, 40);
				}

				// The item for removing a drill-through link is offered only when the node has
				// such a link.
				if (node.NodeValue.Appearance.DrillThroughLink != null)
				{
					yield return ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, typeof(RemoveLink), ScorecardViewText.Label_RemoveLink, 50, ScorecardViewText.ToolTip_RemoveLink);
				}

				// The root node can never be deleted from the menu.
				if (!node.IsRoot)
				{
					yield return ContextMenuItemBuilder.BuildOptionItem(Pelvazo.UI.OptionItems.EventHandlerLocation.Server, typeof(DeleteItem), ScorecardViewText.Label_Delete, 60);
				}
			}
		}

		/// <summary>
		/// Fetched from the state pocket on first access and then cached; the cast throws if the
		/// stored object is not a ScorecardController.
		/// </summary>
		private ScorecardController Controller => _controller ?? (_controller = (ScorecardController)ScorecardController.FromStatePocketKey(ControlStatePocket.StatePocketKey));
		private ScorecardController _controller;
	}
}
