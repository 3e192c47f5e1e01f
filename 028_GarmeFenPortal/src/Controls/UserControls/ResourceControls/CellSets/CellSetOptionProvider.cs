/*
 * Builds the ribbon option items (tabs, toggles, drop-downs, split buttons and spin edits) for a
 * cell set resource, reading the resource's display flags, print-design settings and query summary
 * state to set labels, checked and enabled states. GetItems is the entry point and calls the tab
 * builders. Those builders read the public permission flags, so the flags must be set before
 * GetItems runs. Profile.IsUsingNewUI() picks one of two layouts throughout, moving some buttons
 * between tabs and changing their groups. The print-design builders pass one sort-order counter by
 * ref so that each item takes the next number. The static PageScaleItems and PageOrderItems
 * produce child options bound to an owner id.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Presentation.PageBreakPreview.Commands;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
	// The ribbon's spin edit, not the Web control UserControls.SpinEdit (found first from this namespace).
	using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;

	public abstract class CellSetOptionProvider
	{
		/// <summary>
		/// Used with viewState only to build the download URLs of the export items.
		/// </summary>
		private IUrlResolver urlResolver;
		private IViewState viewState;
		/// <summary>
		/// Decides whether the Copilot buttons are added to the Home tab in the new UI.
		/// </summary>
		private ICopilotAccessLevels copilotAccess;
		protected readonly IOrganizationScopedProfile Profile;

		/// <summary>
		/// Only stores its arguments and checks none of them for null. All the public flags start
		/// false, so with nothing set GetItems returns just the Home and Data tabs, plus the debug
		/// tab when its switch allows it.
		/// </summary>
		protected CellSetOptionProvider(CellSetResource resource, IUrlResolver urlResolver, IViewState viewState, IOrganizationScopedProfile profile,ICopilotAccessLevels copilotAccess)
		{
			this.urlResolver = urlResolver;
			this.viewState = viewState;
			this.copilotAccess = copilotAccess;
			Profile = profile;
			Resource = resource;
		}

		protected CellSetResource Resource { get; }
		/// <summary>
		/// Adds the print-design tab in GetItems and sets the checked state of the print-design and
		/// screen-design toggles. In the old UI's View tab it also hides the chart, table and
		/// design-control toggles.
		/// </summary>
		public bool IsInPrintDesignMode { get; set; }
		public bool CanEdit { get; set; }
		/// <summary>
		/// Gates the clean-view and show-slicers items on the Data tab and the whole content of the
		/// View tab. Those items are also suppressed while PortalSwitch.SimplePivotView is on.
		/// </summary>
		public bool CanViewReportingOptions { get; set; }
		/// <summary>
		/// Allows the PDF export, and the chart-image export when the resource also displays a
		/// chart.
		/// </summary>
		public bool CanDistribute { get; set; }
		/// <summary>
		/// Allows the Excel and CSV exports, and makes Excel the default action of the old-UI
		/// download split button.
		/// </summary>
		public bool CanDistributeSpreadsheets { get; set; }
		/// <summary>
		/// Reads through to Resource.Query on every access, so the summary toggles always reflect
		/// the query's current state.
		/// </summary>
		protected Pelvazo.Olap.Query.AnalysisQuery Query { get { return Resource.Query; } }

		/// <summary>
		/// Tabs come out in a fixed order: Home, Data, then View and table formatting when editing,
		/// then print design, then debug. The list starts with a capacity of 2 and grows as tabs
		/// are added.
		/// </summary>
		public IEnumerable<PelvazoOptionItemBase> GetItems()
		{
			var items = new List<PelvazoOptionItemBase>(2) {HomeTab(), DataTab()};
			if (CanEdit)
			{
				// The View tab exists only in the old UI. In the new UI, HomeTab adds its chart,
				// table and page-break toggles instead.
				if (!Profile.IsUsingNewUI())
					items.Add(ViewTab());

				items.Add(CreateTableFormatting());
			}
			if (IsInPrintDesignMode)
				items.Add(PrintDesignTab());

			// This test uses the global CoreSwitch.NewUI rather than the profile's IsUsingNewUI.
			// An old-UI profile therefore gets no debug tab while that switch is on.
			if (PortalSwitch.DebugRibbon.Enabled && !CoreSwitch.NewUI.Enabled)
				items.Add(DebugTab());
			return items;
		}

		protected RibbonItem HomeTab()
		{
			var tab = OptionItemTypes.Tabs.Home.CreateOptionItem();
			// In the new UI the Home tab also holds the chart and table toggles, the print-design
			// toggle (sort 13) and the optional Copilot buttons. The old UI keeps these on the
			// View tab.
			if (Profile.IsUsingNewUI())
			{
				tab.Items.AddRange(ToggleCellSetParts());
				tab.Items.Add(new ToggleRibbonButton(EventHandlerLocation.Server)
				{
					Name = typeof(OptionItemTypes.View.PageBreakPreview),
					Text = DashboardText.Label_PrintDesignMode,
					ToolTip = DashboardText.Tooltip_PrintDesignMode,
					RichTooltip = new RichTooltip(
						ResourceControlText.Tooltip_PrintDesignMode_Title,
						ResourceControlText.Tooltip_PrintDesignMode_Content,
						"T_Analysis_PrintDesign"),
					SortOrder = 13,
					Group = UserControlText.Label_Print,
					Enabled = Resource.DisplayPivotTable,
					Checked = IsInPrintDesignMode,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_PageBreakPreview_svg,
					Size = OptionItemSize.Big,
					Accelerator = "v p"
				});

				// Both Copilot items share Group_Options and sort at 210 and 211, so they sit
				// together after the other option toggles.
				if (copilotAccess.CanUseCopilot)
				{
					tab.Items.Add(new ToggleRibbonButton(EventHandlerLocation.Server)

					{
						Group = UserControlText.Group_Options,
						Name = typeof(OptionItemTypes.PelvazoAI.AlwaysAvailable),
						Text = CopilotText.Label_TalkDataToMe,
						ToolTip = CopilotText.Tooltip_TalkDataToMe,
						SortOrder = 210,
						Checked = ((GarmeFen.Core.Resources.Resource)Resource).Properties.CopilotEnabled,
						IconName = IconNames.TalkDataToMe
					});
					// A plain RibbonItem handled on the client, so it is an action rather than a
					// toggle and has no checked state.
					tab.Items.Add(new RibbonItem(EventHandlerLocation.Client)
					{
						Group = UserControlText.Group_Options,
						Name = typeof(OptionItemTypes.PelvazoAI.UpdateDescription),
						Text = CopilotText.Label_ChangeAIDescription,
						ToolTip = CopilotText.Tooltip_ChangeAIDescription,
						SortOrder = 211,
						IconName = IconNames.Textbox
					});
				}
			}

			// The download menu appears only in the old UI and only when the simple pivot view is
			// off.
			if (!PortalSwitch.SimplePivotView.Enabled && !Profile.IsUsingNewUI())
				tab.Items.AddRange(BuildExportMenu());

			return tab;
		}

		/// <summary>
		/// A lazy iterator, so nothing below runs until the caller enumerates it (here through
		/// AddRange).
		/// </summary>
		private IEnumerable<RibbonItem> BuildExportMenu()
		{
			// Materialised so the list can be tested for emptiness and asked for its first
			// element. The Select below can then re-enumerate it without re-running the permission
			// checks.
			var downloadTypes = PermittedDownloadTypes().ToList();
			// The position in the permitted list becomes the sort order. With CanDistribute and
			// CanDistributeSpreadsheets set and no chart shown, this gives Pdf 0, Excel 1 and Csv
			// 2.
			var exportItems = downloadTypes.Select((t, i) => BuildExportTypeItem(t, i));
			if (Profile.IsUsingNewUI())
			{
				foreach (var exportItem in exportItems)
					yield return exportItem;
			}
			else
			{
				// With no permitted types nothing is yielded, so no empty split button appears.
				if (downloadTypes.None())
					yield break;
				// The split button's own click downloads Excel whenever spreadsheets are allowed,
				// otherwise the first permitted type. With only CanDistribute set, that is Pdf.
				// Each type then also appears as a child item.
				var main = BuildExportMenuItem(CanDistributeSpreadsheets ? ExportTypeDefinition.Excel : downloadTypes.First());
				main.Items.AddRange(exportItems);
				yield return main;
			}
		}

		/// <summary>
		/// Yields at most four types, always in the order Pdf, Excel, Csv, ChartImage. The chart
		/// image needs both CanDistribute and a displayed chart. With all flags false the sequence
		/// is empty.
		/// </summary>
		private IEnumerable<ExportTypeDefinition> PermittedDownloadTypes()
		{
			if (CanDistribute)
				yield return ExportTypeDefinition.Pdf;
			if (CanDistributeSpreadsheets)
			{
				yield return ExportTypeDefinition.Excel;
				yield return ExportTypeDefinition.Csv;
			}
			if (CanDistribute && Resource.DisplayChart)
				yield return ExportTypeDefinition.ChartImage;
		}

		/// <summary>
		/// The top-level download split button takes its tooltip, icon and URL from the chosen
		/// definition. The URL is resolved from definition.Value and "Download", with route values
		/// carrying the current view-state key and Reset = true.
		/// </summary>
		private SplitButton BuildExportMenuItem(ExportTypeDefinition definition)
		{
			return new SplitButton(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Home.Export),
				SortOrder = 25,
				Group = UserControlText.Group_Distribute,
				Size = OptionItemSize.Big,
				Text = CellSetText.Label_Download,
				ToolTip = definition.Description,
				ImageContentPath = definition.IconPath,
				Enabled = true,
				Value = urlResolver.Action(definition.Value, "Download", new { Key = viewState.ViewStateKey, Reset = true }),
				Accelerator = "x"
			};
		}

		/// <summary>
		/// One menu entry per export type, using the same URL scheme as the split button and
		/// MenuGroup "download". Callers in this class never pass enabled, so every entry is
		/// enabled.
		/// </summary>
		private RibbonItem BuildExportTypeItem(ExportTypeDefinition definition, int sortOrder, bool enabled = true)
		{
			return new RibbonItem(EventHandlerLocation.Client)
			{
				Name = definition.Name,
				SortOrder = sortOrder,
				Group = CellSetText.Label_Download,
				Text = definition.Text,
				ToolTip = definition.Description,
				Enabled = enabled,
				ImageContentPath = definition.IconPath,
				IconName = definition.IconName,
				Size = OptionItemSize.VerySmall,
				Value = urlResolver.Action(definition.Value, "Download", new { Key = viewState.ViewStateKey, Reset = true }),
				MenuGroup = "download"
			};
		}

		/// <summary>
		/// Subclasses may override this. The base tab always holds the summary menus; the
		/// clean-view item (old UI only) and show-slicers toggle (edit only) depend on the flags
		/// below.
		/// </summary>
		protected virtual RibbonItem DataTab()
		{
			var tab = OptionItemTypes.Tabs.Data.CreateTab();

			tab.Items.AddRange(SummaryMenus());

			if (CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
			{
				if (!Profile.IsUsingNewUI())
					tab.Items.Add(CleanViewQuery(CellSetText.Group_Axes, 41));

				if (CanEdit)
				{
					// Handled on the server. Its checked state mirrors Resource.ShowSlicersInline,
					// and its group depends on the UI layout.
					var showSlicersButton = new ToggleRibbonButton(EventHandlerLocation.Server)
					{
						Name = typeof(OptionItemTypes.Data.ShowSlicersInline),
						Text = ResourceControlText.Label_ShowSlicersInline,
						ToolTip = ResourceControlText.Tooltip_ShowSlicersInline,
						RichTooltip = new RichTooltip(ResourceControlText.Tooltip_ShowSlicersInline_Title, ResourceControlText.Tooltip_ShowSlicersInline_Content, "T_ShowSlicersInline"),
						Group = Profile.IsUsingNewUI() ? UserControlText.Group_Data : UserControlText.Group_Show,
						SortOrder = 20,
						Checked = Resource.ShowSlicersInline,
						ImageContentPath = PortalContent.Images_ShowSlicersInline_svg
					};
					tab.Items.Add(showSlicersButton);
				}
			}
			return tab;
		}

		/// <summary>
		/// Static and internal, taking the group and sort order as arguments so other ribbons can
		/// place the same item in their own layout. This class uses Group_Axes at 41.
		/// </summary>
		internal static RibbonItem CleanViewQuery(string group, int sortOrder)
		{
			return new RibbonItem(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Data.CleanViewQuery),
				SortOrder = sortOrder,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_RemoveCollapseExpand_svg,
				Group = group,
				Text = CellSetText.Label_CleanViewQuery,
				ToolTip = CellSetText.Tooltip_CleanViewQuery,
				RichTooltip = new RichTooltip(CellSetText.Tooltip_CleanViewQuery_Title, CellSetText.Tooltip_CleanViewQuery, "T_Table_ResetStructure"),
				Accelerator = "z s"
			};
		}


		/// <summary>
		/// Subclasses may override this to add menus. The base yields only the column summaries
		/// drop-down.
		/// </summary>
		public virtual IEnumerable<PelvazoOptionItemBase> SummaryMenus()
		{
			yield return ColumnSummariesMenu();
		}

		/// <summary>
		/// A multi-select drop-down, since SingleSelect is false. Each child toggle is checked when
		/// the matching summary template is already applied to the X axis of the query, so several
		/// summaries can show as active at once.
		/// </summary>
		protected virtual RibbonItem ColumnSummariesMenu()
		{
			var columnSummariesMenu = new DropDown
			{
				Name = typeof(OptionItemTypes.Data.ColumnSummary),
				Text = Profile.IsUsingNewUI() ? CellSetText.Label_ColumnSummaries : null,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ColumnSummary_svg,
				SortOrder = Profile.IsUsingNewUI() ? 44 : 43,
				Group = Profile.IsUsingNewUI() ? CellSetText.Group_RowsAndColumns : CellSetText.Group_Summary,
				Size = OptionItemSize.Small,
				Row = RibbonItemRow.Top,
				ToolTip = CellSetText.Tooltip_ColumnSummaries,
				RichTooltip = new RichTooltip(CellSetText.Tooltip_ColumnSummaries_Title, CellSetText.Tooltip_ColumnSummaries, "T_Analysis_ColumnSummaries"),
				SingleSelect = false,
				Accelerator = "s c"
			};
			// All four children share sort order 10, so their displayed order rests on insertion
			// order or the ribbon's tie-break. VisualColumnSummaries switches each label and
			// tooltip to the "visual" wording.
			var average = new ToggleRibbonButton(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Data.ColumnSummaries.Average),
				Size = OptionItemSize.VerySmall,
				SortOrder = 10,
				Text = VisualColumnSummaries ? CellSetText.Label_VisualAverage : CellSetText.Label_ColumnAverage,
				ToolTip = VisualColumnSummaries ? CellSetText.Tooltip_VisualAverage : CellSetText.Tooltip_ColumnAverage,
				Checked = Query.IsSummaryTemplateApplied(Pelvazo.CubeModel.AxisIndex.XAxis, Pelvazo.Query.SystemResources.SummaryAverage)
			};
			columnSummariesMenu.Items.Add(average);
			var maximum = new ToggleRibbonButton(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Data.ColumnSummaries.Maximum),
				Size = OptionItemSize.VerySmall,
				SortOrder = 10,
				Text = VisualColumnSummaries ? CellSetText.Label_VisualMaximum : CellSetText.Label_ColumnMaximum,
				ToolTip = VisualColumnSummaries ? CellSetText.Tooltip_VisualMaximum : CellSetText.Tooltip_ColumnMaximum,
				Checked = Query.IsSummaryTemplateApplied(Pelvazo.CubeModel.AxisIndex.XAxis, Pelvazo.Query.SystemResources.SummaryMaximum)
			};
			columnSummariesMenu.Items.Add(maximum);
			var minimum = new ToggleRibbonButton(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Data.ColumnSummaries.Minimum),
				Size = OptionItemSize.VerySmall,
				SortOrder = 10,
				Text = VisualColumnSummaries ? CellSetText.Label_VisualMinimum : CellSetText.Label_ColumnMinimum,
				ToolTip = VisualColumnSummaries ? CellSetText.Tooltip_VisualMinimum : CellSetText.Tooltip_ColumnMinimum,
				Checked = Query.IsSummaryTemplateApplied(Pelvazo.CubeModel.AxisIndex.XAxis, Pelvazo.Query.SystemResources.SummaryMinimum)
			};
			columnSummariesMenu.Items.Add(minimum);
			var total = new ToggleRibbonButton(EventHandlerLocation.Client)
			{
				Name = typeof(OptionItemTypes.Data.ColumnSummaries.Total),
				Size = OptionItemSize.VerySmall,
				SortOrder = 10,
				Text = VisualColumnSummaries ? CellSetText.Label_VisualSum : CellSetText.Label_ColumnSum,
				ToolTip = VisualColumnSummaries ? CellSetText.Tooltip_VisualSum : CellSetText.Tooltip_ColumnSum,
				Checked = Query.IsSummaryTemplateApplied(Pelvazo.CubeModel.AxisIndex.XAxis, Pelvazo.Query.SystemResources.SummaryTotal) && !Query.IsSubtotalApplied(Pelvazo.CubeModel.AxisIndex.XAxis)
			};
			columnSummariesMenu.Items.Add(total);
			return columnSummariesMenu;
		}

		/// <summary>
		/// Always false here. Overriding it switches the four column-summary labels and tooltips.
		/// </summary>
		public virtual bool VisualColumnSummaries { get { return false; } }
		/// <summary>
		/// Built only for the old UI and only when editing (see GetItems). Without reporting
		/// options, or with the simple pivot view on, it returns an empty View tab.
		/// </summary>
		protected virtual RibbonItem ViewTab()
		{
			var tab = OptionItemTypes.Tabs.View.CreateTab();

			if (CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
			{
				// The chart and table toggles and the design-controls toggle are shown only
				// outside print design.
				if (!IsInPrintDesignMode)
				{
					tab.Items.AddRange(ToggleCellSetParts());
					var designMode = new ToggleRibbonButton(EventHandlerLocation.Client)
					{
						Name = typeof(OptionItemTypes.View.DesignControls),
						Text = UserControlText.Label_ToggleDesignControls,
						ToolTip = UserControlText.ToolTip_ToggleDesignControls,
						Group = UserControlText.Group_Show,
						SortOrder = 20,
						ImageContentPath = PortalContent.Controls_UserControls_Images_TogglePlaceHolders_svg,
						Accelerator = "d"
					};
					tab.Items.Add(designMode);
				}
				// This toggle and the page-break toggle below take opposite checked values from
				// IsInPrintDesignMode, so exactly one of the pair shows as checked. Both are
				// enabled only while the pivot table is displayed.
				var designMode2 = new ToggleRibbonButton(EventHandlerLocation.Server)
				{
					Name = typeof(OptionItemTypes.View.PortalDesign),
					Text = DashboardText.Label_ScreenDesign,
					ToolTip = DashboardText.ToolTip_ScreenDesign,
					SortOrder = 100,
					Group = UserControlText.Group_View,
					Enabled = Resource.DisplayPivotTable,
					Checked = !IsInPrintDesignMode,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_PortalDesignView_svg,
					Size = OptionItemSize.Big,
					Accelerator = "v s"
				};
				tab.Items.Add(designMode2);

				var printDesignMode = new ToggleRibbonButton(EventHandlerLocation.Server)
				{
					Name = typeof(OptionItemTypes.View.PageBreakPreview),
					Text = CellSetText.Label_PageBreakPreview,
					ToolTip = CellSetText.Tooltip_PageBreakPreview,
					SortOrder = 101,
					Group = UserControlText.Group_View,
					Enabled = Resource.DisplayPivotTable,
					Checked = IsInPrintDesignMode,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_PageBreakPreview_svg,
					Size = OptionItemSize.Big,
					Accelerator = "v p"
				};
				tab.Items.Add(printDesignMode);
			}
			return tab;
		}

		/// <summary>
		/// Lazy; yields the chart toggle (sort 18) then the table toggle (sort 19). Each is handled
		/// on the server and checked from the resource's display flags.
		/// </summary>
		private IEnumerable<ToggleRibbonButton> ToggleCellSetParts()
		{
			yield return new ToggleRibbonButton(EventHandlerLocation.Server)
			{
				Name = typeof(OptionItemTypes.View.Chart),
				Text = CellSetText.Label_Chart,
				ToolTip = CellSetText.Tooltip_ShowChart,
				RichTooltip = new RichTooltip(CellSetText.Label_Chart, CellSetText.Tooltip_ShowChart, "T_Analysis_Chart"),
				Group = Profile.IsUsingNewUI() ? UserControlText.Group_Options : UserControlText.Group_Show,
				SortOrder = 18,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ShowChart_svg,
				Checked = Resource.DisplayChart,
				Accelerator = "c h"
			};

			yield return new ToggleRibbonButton(EventHandlerLocation.Server)
			{
				Name = typeof(OptionItemTypes.View.Table),
				Text = CellSetText.Label_Table,
				ToolTip = CellSetText.Tooltip_ShowPivotTable,
				RichTooltip = new RichTooltip(CellSetText.Label_Table, CellSetText.Tooltip_ShowPivotTable, "T_Analysis_Table"),
				Group = Profile.IsUsingNewUI() ? UserControlText.Group_Options : UserControlText.Group_Show,
				SortOrder = 19,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ShowPivotTable_svg,
				Checked = Resource.DisplayPivotTable,
				Accelerator = "t"
			};

		}

		private static RibbonItem CreateTableFormatting()
		{
			return OptionItemTypes.Tabs.TableFormatting.CreateTab();
		}

		/// <summary>
		/// In the new UI the print controls go onto a fresh Home option item in the Print group; in
		/// the old UI they go onto a Design tab. The counter starts at 18 and advances through each
		/// helper. Old UI: alignment 18-23, scaling 24-26, page order 27, reset 28, close 29. New
		/// UI: alignment 18-23, page order 24, scaling 25-27, reset 28.
		/// </summary>
		private RibbonItem PrintDesignTab()
		{
			var tabDesign = Profile.IsUsingNewUI() ? OptionItemTypes.Tabs.Home.CreateOptionItem() : OptionItemTypes.Tabs.Design.CreateTab();

			var tabDesignSortOrder = 18;

			// This helper hands the counter to the print provider by value and does not advance
			// it, so the alignment buttons that follow also start at 18.
			if (!Profile.IsUsingNewUI())
				PopulateTabDesignPrintSettings(tabDesign, ref tabDesignSortOrder);

			PopulateTabDesignPageAlignment_Command(tabDesign, ref tabDesignSortOrder);

			// The two layouts call the scaling and page-order helpers in opposite orders, and that
			// order alone sets which group gets the lower sort numbers.
			if (Profile.IsUsingNewUI())
			{
				PopulateTabDesignPageOrdering_Command(tabDesign, ref tabDesignSortOrder);
				PopulateTabDesignScaling_Command(tabDesign, ref tabDesignSortOrder);
			}
			else
			{
				PopulateTabDesignScaling_Command(tabDesign, ref tabDesignSortOrder);
				PopulateTabDesignPageOrdering_Command(tabDesign, ref tabDesignSortOrder);
			}

			PopulateTabDesignSettings_Command(tabDesign, ref tabDesignSortOrder);

			if (!Profile.IsUsingNewUI())
				PopulateTabDesignClose(tabDesign, ref tabDesignSortOrder);

			return tabDesign;
		}

		private void PopulateTabDesignPrintSettings(RibbonItem tabDesign, ref int sortOrder)
		{
			// Passes the current sort order and the Printing group to the shared print provider,
			// then adds whatever standalone print items it builds.
			var printOptionItemProvider = new RibbonHelpers.PrintOptionItemProvider(Resource, CellSetText.Group_Printing, sortOrder, Profile, "");
			tabDesign.Items.AddRange(printOptionItemProvider.BuildStandalonePrintItems());
		}

		/// <summary>
		/// Six command toggles, three vertical and three horizontal. Each is checked when it
		/// matches the resource's current print alignment and sends its PageAlignment as a value
		/// string to the matching command. Each takes the next sort number, which advances the
		/// caller's counter by six.
		/// </summary>
		private void PopulateTabDesignPageAlignment_Command(RibbonItem tabDesign, ref int sortOrder)
		{
			// These strings only label panel rows and row groups, so the vertical trio and the
			// horizontal trio render as two groups in one row.
			var pageAlignment = "alignment";
			var vertical = "vertical";
			var horizontal = "horizontal";

			var topAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeVerticalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.TopAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_VerticalAlignTop_svg,
				ToolTip = CellSetText.Tooltip_PageAlignTop,
				Row = RibbonItemRow.Top,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.VerticalAlignment == PageAlignment.Top,
				Value = PageAlignment.Top.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a t",
				IconName = IconNames.VAlignTop,
				PanelRow = pageAlignment,
				PanelRowGroup = vertical
			};

			// Center is shared by both axes. Which axis it applies to comes from the command type
			// (vertical here, horizontal further down), not from the value.
			var verticalCenterAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeVerticalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.VerticalCenterAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_VerticalAlignMiddle_svg,
				ToolTip = CellSetText.Tooltip_PageAlignMiddle,
				Row = RibbonItemRow.Top,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.VerticalAlignment == PageAlignment.Center,
				Value = PageAlignment.Center.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a m",
				IconName = IconNames.VAlignCenter,
				PanelRow = pageAlignment,
				PanelRowGroup = vertical
			};

			var bottomAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeVerticalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.BottomAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_VerticalAlignBottom_svg,
				ToolTip = CellSetText.Tooltip_PageAlignBottom,
				Row = RibbonItemRow.Top,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.VerticalAlignment == PageAlignment.Bottom,
				Value = PageAlignment.Bottom.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a b",
				IconName = IconNames.VAlignBottom,
				PanelRow = pageAlignment,
				PanelRowGroup = vertical
			};

			var leftAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeHorizontalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.LeftAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizLeft_svg,
				ToolTip = CellSetText.Tooltip_PageAlignLeft,
				Row = RibbonItemRow.Bottom,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.HorizontalAlignment == PageAlignment.Left,
				Value = PageAlignment.Left.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a l",
				IconName = IconNames.AlignLeft,
				PanelRow = pageAlignment,
				PanelRowGroup = horizontal
			};

			var horizontalCenterAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeHorizontalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.CenterAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizCenter_svg,
				ToolTip = CellSetText.Tooltip_PageAlignCenter,
				Row = RibbonItemRow.Bottom,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.HorizontalAlignment == PageAlignment.Center,
				Value = PageAlignment.Center.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a c",
				IconName = IconNames.AlignCenter,
				PanelRow = pageAlignment,
				PanelRowGroup = horizontal
			};

			var rightAlign = new ToggleRibbonButton(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangeHorizontalAlignmentCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.RightAlign),
				ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizRight_svg,
				ToolTip = CellSetText.Tooltip_PageAlignRight,
				Row = RibbonItemRow.Bottom,
				Size = OptionItemSize.Small,
				Checked = Resource.PrintDesign.HorizontalAlignment == PageAlignment.Right,
				Value = PageAlignment.Right.ToValueString(),
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_PageAlignment,
				SortOrder = sortOrder++,
				Accelerator = "a r",
				IconName = IconNames.AlignRight,
				PanelRow = pageAlignment,
				PanelRowGroup = horizontal
			};

			// Items are added in the order they were built, which matches their sort numbers
			// because post-increment gave each one the counter's value at its creation.
			tabDesign.Items.Add(topAlign);
			tabDesign.Items.Add(verticalCenterAlign);
			tabDesign.Items.Add(bottomAlign);
			tabDesign.Items.Add(leftAlign);
			tabDesign.Items.Add(horizontalCenterAlign);
			tabDesign.Items.Add(rightAlign);
		}

		/// <summary>
		/// Adds the scaling drop-down and two integer spin edits for pages wide and tall, using
		/// three sort numbers. The spin edits are enabled only while the resource's page scale is
		/// Custom.
		/// </summary>
		private void PopulateTabDesignScaling_Command(RibbonItem tabDesign, ref int sortOrder)
		{
			var pageScaling = new DropDown
			{
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.Scaling),
				Text = CellSetText.Label_PageScale,
				ToolTip = CellSetText.Tooltip_PageScale,
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_Scaling,
				SortOrder = sortOrder++,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_NoScaling_svg,
				AutoUpdateText = true,
				Accelerator = "s s",
				SingleSelect = true
			};
			// AutoUpdateText with SingleSelect lets the drop-down show its selected option, from a
			// single choice.
			tabDesign.Items.Add(pageScaling);

			var pageScalingGroup = "page scaling";

			// Starts at the resource's stored PagesWide and steps by 1. ShowMinimumAsBlank
			// displays the minimum value as an empty box.
			var pagesWide = new SpinEdit(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePagesWideCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.PagesWide),
				Text = CellSetText.Label_PagesWide,
				ToolTip = CellSetText.ToolTip_PagesWide,
				Row = RibbonItemRow.Top,
				NumericValue = Resource.PrintDesign.PagesWide,
				Increment = 1F,
				IntegerOnly = true,
				SortOrder = sortOrder++,
				Enabled = Resource.PrintDesign.PageScale == PageScale.Custom,
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_Scaling,
				ShowMinimumAsBlank = true,
				Size = OptionItemSize.Small,
				RightAlign = true,
				Accelerator = "s h",
				PanelRow = pageScalingGroup,
				PanelRowFlex = 1
			};
			tabDesign.Items.Add(pagesWide);

			var pagesTall = new SpinEdit(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePagesTallCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.PagesTall),
				Text = CellSetText.Label_PagesTall,
				ToolTip = CellSetText.ToolTip_PagesTall,
				Row = RibbonItemRow.Bottom,
				NumericValue = Resource.PrintDesign.PagesTall,
				Increment = 1F,
				IntegerOnly = true,
				SortOrder = sortOrder++,
				Enabled = Resource.PrintDesign.PageScale == PageScale.Custom,
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : CellSetText.Group_Scaling,
				ShowMinimumAsBlank = true,
				Size = OptionItemSize.Small,
				RightAlign = true,
				Accelerator = "s v",
				PanelRow = pageScalingGroup,
				PanelRowFlex = 1
			};
			tabDesign.Items.Add(pagesTall);
		}

		/// <summary>
		/// Static, so it depends only on ownerId, which ties the five options to their parent
		/// drop-down. Sort orders run 0 to 4 and each Value is the PageScale value string sent to
		/// ChangePageScaleCommand.
		/// </summary>
		public static IEnumerable<PelvazoOptionItemBase> PageScaleItems(string ownerId)
		{
			var sortOrder = 0;
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageScaleCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.NoScaling),
				Text = CellSetText.Label_NoScaling,
				ToolTip = CellSetText.ToolTip_NoScaling,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_NoScaling_svg,
				SortOrder = sortOrder++,
				Value = PageScale.None.ToValueString()
			};
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageScaleCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.FitAllToOnePage),
				Text = CellSetText.Label_AllOnOnePage,
				ToolTip = CellSetText.ToolTip_AllOnOnePage,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_FitAllOnOnePage_svg,
				SortOrder = sortOrder++,
				Value = PageScale.AllOnOnePage.ToValueString()
			};
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageScaleCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.FitColumnsToOnePage),
				Text = CellSetText.Label_AllColumnsOnOnePage,
				ToolTip = CellSetText.ToolTip_AllColumnsOnOnePage,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_FitAllColumnsOnOnePage_svg,
				SortOrder = sortOrder++,
				Value = PageScale.AllColumnsOnOnePage.ToValueString()
			};
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageScaleCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.FitRowsToOnePage),
				Text = CellSetText.Label_AllRowsOnOnePage,
				ToolTip = CellSetText.ToolTip_AllRowsOnOnePage,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_FitAllRowsOnOnePage_svg,
				SortOrder = sortOrder++,
				Value = PageScale.AllRowsOnOnePage.ToValueString()
			};
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageScaleCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageScale.Custom),
				Text = CellSetText.Label_CustomScaling,
				ToolTip = CellSetText.ToolTip_CustomScaling,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_CustomScaling_svg,
				SortOrder = sortOrder++,
				Value = PageScale.Custom.ToValueString()
			};
		}

		/// <summary>
		/// Adds one page-order control and uses one sort number in either layout. The new UI uses a
		/// single-select drop-down in the Print group; the old UI uses a split button in Settings
		/// with AutoUpdateText. Both are bound to ChangePageOrderCommand with the same Value.
		/// </summary>
		private void PopulateTabDesignPageOrdering_Command(RibbonItem tabDesign, ref int sortOrder)
		{
			if (Profile.IsUsingNewUI())
			{
				var pageOrder = new DropDown(EventHandlerLocation.Command)
				{
					CommandTypeName = typeof(ChangePageOrderCommand).Name,
					Name = typeof(OptionItemTypes.Design.PrintDesign.PageOrder.PageOrder),
					Text = CellSetText.Label_PageOrder,
					ToolTip = CellSetText.Tooltip_PageOrder,
					Group = UserControlText.Label_Print,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_DownThenOver_svg,
					SortOrder = sortOrder++,
					Value = "flip",
					Accelerator = "o",
					SingleSelect = true
				};
				tabDesign.Items.Add(pageOrder);
			}
			else
			{
				var pageOrder = new SplitButton(EventHandlerLocation.Command)
				{
					CommandTypeName = typeof(ChangePageOrderCommand).Name,
					Name = typeof(OptionItemTypes.Design.PrintDesign.PageOrder.PageOrder),
					Text = CellSetText.Label_PageOrder,
					ToolTip = CellSetText.Tooltip_PageOrder,
					Group = UserControlText.Group_Settings,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_DownThenOver_svg,
					SortOrder = sortOrder++,
					Value = "flip",
					AutoUpdateText = true,
					Accelerator = "o"
				};
				tabDesign.Items.Add(pageOrder);
			}
		}

		/// <summary>
		/// Static counterpart of PageScaleItems: two options with sort orders 0 and 1, bound to
		/// ownerId. Each sends a PageOrder value string to ChangePageOrderCommand.
		/// </summary>
		public static IEnumerable<PelvazoOptionItemBase> PageOrderItems(string ownerId)
		{
			var sortOrder = 0;
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageOrderCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageOrder.DownThenOver),
				Text = CellSetText.Label_DownThenOver,
				ToolTip = CellSetText.ToolTip_DownThenOver,
				Group = UserControlText.Group_Settings,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_DownThenOver_svg,
				SortOrder = sortOrder++,
				Value = PageOrder.DownThenOver.ToValueString()
			};
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ChangePageOrderCommand).Name,
				OwnerId = ownerId,
				Name = typeof(OptionItemTypes.Design.PrintDesign.PageOrder.OverThenDown),
				Text = CellSetText.Label_OverThenDown,
				ToolTip = CellSetText.ToolTip_OverThenDown,
				Group = UserControlText.Group_Settings,
				Size = OptionItemSize.Big,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_OverThenDown_svg,
				SortOrder = sortOrder++,
				Value = PageOrder.OverThenDown.ToValueString()
			};
		}

		/// <summary>
		/// Adds the reset-page-breaks command and uses one sort number. It sits in Print in the new
		/// UI and in Settings in the old one.
		/// </summary>
		private void PopulateTabDesignSettings_Command(RibbonItem tabDesign, ref int sortOrder)
		{

			var resetPageBreaks = new RibbonItem(EventHandlerLocation.Command)
			{
				CommandTypeName = typeof(ResetPageBreaksCommand).Name,
				Name = typeof(OptionItemTypes.Design.PrintDesign.ResetPageBreaks),
				Text = CellSetText.Label_ResetPageBreaks,
				ToolTip = CellSetText.Tooltip_ResetPageBreaks,
				Group = Profile.IsUsingNewUI() ? UserControlText.Label_Print : UserControlText.Group_Settings,
				SortOrder = sortOrder++,
				ImageContentPath = PortalContent.Pages_Images_Reset_svg,
				Accelerator = "z"
			};
			tabDesign.Items.Add(resetPageBreaks);
		}

		/// <summary>
		/// Called only in the old UI, where it is the last item and takes the final sort number.
		/// Handled on the server rather than through a command.
		/// </summary>
		private static void PopulateTabDesignClose(RibbonItem tabDesign, ref int sortOrder)
		{

			var printDesignOff = new RibbonItem(EventHandlerLocation.Server)
			{
				Name = typeof(OptionItemTypes.Design.PrintDesign.ClosePageBreakPreview),
				Text = CellSetText.Label_ClosePageBreakPreview,
				ToolTip = CellSetText.Tooltip_ClosePageBreakPreview,
				Group = UserControlText.Group_Close,
				SortOrder = sortOrder++,
				ImageContentPath = PortalContent.Pages_Images_Close_svg,
				Accelerator = "q"
			};
			tabDesign.Items.Add(printDesignOff);
		}

		/// <summary>
		/// A ribbon-only tab at sort 100 holding one server-handled item. GetItems adds it only
		/// when PortalSwitch.DebugRibbon is on and CoreSwitch.NewUI is off.
		/// </summary>
		private static RibbonItem DebugTab()
		{
			var tab = new RibbonItem(EventHandlerLocation.None)
			{
				Name = typeof(OptionItemTypes.Tabs.Debug),
				Text = "Debug",
				DisplayTargets = OptionDisplayTargets.Ribbon,
				SortOrder = 100
			};

			var viewMdx = new RibbonItem(EventHandlerLocation.Server)
			{
				Name = typeof(OptionItemTypes.Debug.ViewMdx),
				Text = "View MDX",
				ToolTip = "throws an exception containing the MDX generated for the current resource's query",
				ImageContentPath = PortalContent.Controls_UserControls_Images_Debug_svg
			};
			tab.Items.Add(viewMdx);

			return tab;
		}
	}
}
