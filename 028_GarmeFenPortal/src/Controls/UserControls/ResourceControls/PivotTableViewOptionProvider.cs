/*
 * Supplies the pivot table view's ribbon and menu option items, binds each option item type to a
 * server-side PivotTableController method, and binds option item types to client-side event names.
 * GetItems and GetCellFormattingItems hand the work to a PivotTableOptionProvider, which gets the
 * current user's permissions, the ribbon setting and the profile captured in Init. The controller
 * members build a fresh PivotTableController from the control's state pocket key each time, so the
 * only state they share is that key and _profile. _profile is assigned only in Init, so a provider
 * created before Init runs receives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.ContextMenu;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Design.PrintDesign;
using GarmeFen.Portal.OptionItemTypes.Formatting;
using GarmeFen.Portal.OptionItemTypes.TableFormatting;
using GarmeFen.Portal.OptionItemTypes.View;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.UI.OptionItems;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.OptionItemTypes.PivotTableContextMenu;
using CenterAlign = GarmeFen.Portal.OptionItemTypes.Formatting.CenterAlign;
using LeftAlign = GarmeFen.Portal.OptionItemTypes.Formatting.LeftAlign;
using RightAlign = GarmeFen.Portal.OptionItemTypes.Formatting.RightAlign;


namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	/// <summary>
	/// Marked serializable; the protected constructor below is the deserialization path, and it
	/// passes the serialization data straight to the base class.
	/// </summary>
	[Serializable]
	public class PivotTableViewOptionProvider : ControlOptionProvider<PivotTableView>
	{
		/// <summary>
		/// Assigned only by the callback in Init and passed unchanged into every
		/// PivotTableOptionProvider that CreateOptionProvider builds.
		/// </summary>
		private IOrganizationScopedProfile _profile;

		public PivotTableViewOptionProvider() : base()
		{
		}

		/// <summary>
		/// Reads nothing itself; any restored state comes from what the base constructor takes out
		/// of info.
		/// </summary>
		protected PivotTableViewOptionProvider(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		
		protected override void Init()
		{
			// The base initialisation runs before the profile lookup, which relies on
			// ControlStatePocket.StatePocketKey.
			base.Init();
			// Resolves the organization-scoped profile registered under this control's state
			// pocket key and stores it through the callback instead of returning it.
			FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
			            .With<IOrganizationScopedProfile>(profile => _profile = profile);
		}

		/// <summary>
		/// Creates a new controller on every read, so CanEdit, CanViewReportingOptions, Advertising
		/// and GetComponentStringKey each do that work again.
		/// </summary>
		private CellSetResource ResourceInstance => new PivotTableController(ControlStatePocket.StatePocketKey).ResourceInstance;

		/// <summary>
		/// Design permission on this specific resource for the current user; copied into the option
		/// provider's CanDesign.
		/// </summary>
		private bool CanEdit => SecurityService.CanDesignType(ResourceInstance, User.CurrentUser);

		/// <summary>
		/// Checked against the resource's organization rather than the resource itself, using the
		/// read level of the design permission action.
		/// </summary>
		private bool CanViewReportingOptions => SecurityService.CanPerform(ResourceInstance.Organization, ResourceDesignPermissionAction.Read, User.CurrentUser);

		
		/// <summary>
		/// Gets or sets how the pivottable/crosstab formatting ribbon options are handled.
		/// </summary>
		public PivotTableRibbonOptions RibbonOptions { get; set; }
	
		/// <summary>
		/// Gets a value indicating whether advertising is displayed within this item.
		/// </summary>
		public override bool Advertising => base.Advertising && ResourceInstance.DisplayPivotTable;

		protected override IEnumerable<PelvazoOptionItemBase> GetItems()
		{
			// None short-circuits the whole ribbon: no controller or option provider is created
			// and the caller gets an empty sequence.
			if (RibbonOptions == PivotTableRibbonOptions.None)
			{
				return Enumerable.Empty<PelvazoOptionItemBase>();
			}

			var controller = new PivotTableController(ControlStatePocket.StatePocketKey);
			var items = CreateOptionProvider(controller)
				.Items;
			
			return items;
		}

		/// <summary>
		/// Static, so it uses neither this instance's profile nor its permissions; the caller
		/// supplies the profile explicitly.
		/// </summary>
		public static IEnumerable<PelvazoOptionItemBase> GetNumberFormattingItems(IPivotTableOptionContext context, IDataSelections selections, IOrganizationScopedProfile profile)
		{
			return PivotTableOptionProvider.GetNumberFormattingItems(context, selections, profile);
		}

		public IEnumerable<PelvazoOptionItemBase> GetCellFormattingItems(IPivotTableOptionContext context, IDataSelections selections)
		{
			// Builds the provider on the given context instead of a new controller, so cell
			// formatting items reflect whatever context the caller passes.
			return CreateOptionProvider(context).GetCellFormattingItems(context, selections);
		}

		/// <summary>
		/// The parameter is typed as the context interface so that both a PivotTableController and
		/// a caller-supplied context work. The three settings are copied at creation time, so later
		/// changes to RibbonOptions do not reach an existing provider.
		/// </summary>
		private PivotTableOptionProvider CreateOptionProvider(IPivotTableOptionContext controller)
		{
			return new PivotTableOptionProvider(controller, _profile)
			{
				CanDesign = CanEdit, 
				RibbonOptions = RibbonOptions,
				CanViewReportingOptions = CanViewReportingOptions,
			};
		}


		/// <summary>
		/// Iterator method: the controller is created only when enumeration starts, and each
		/// enumeration creates its own. Every mapping ties an option item type to the controller
		/// method that handles it.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
		{
			var controller = new PivotTableController(ControlStatePocket.StatePocketKey);

			yield return new PelvazoOptionItemMapping(typeof(RemoveSorting), controller.RemoveSorting);
			yield return new PelvazoOptionItemMapping(typeof(CleanViewQuery), controller.CleanViewQuery);
			yield return new PelvazoOptionItemMapping(typeof(RemoveOrdering), controller.RemoveOrdering);
			yield return new PelvazoOptionItemMapping(typeof(BreakHierarchy), controller.ToggleBreakHierarchy);

			yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.View.Pager), controller.PageChanged);
			yield return new PelvazoOptionItemMapping(typeof(PageColumns), controller.SetPageColumns);
			yield return new PelvazoOptionItemMapping(typeof(PageRows), controller.SetPageRows);
			yield return new PelvazoOptionItemMapping(typeof(ShowHiddenMembers), controller.SetShowHiddenMembers);
			yield return new PelvazoOptionItemMapping(typeof(EnableLinkAttributes), controller.SetEnableLinkAttributes);
			
			// CustomNumericFormat, further down, is bound to the same SetNumericFormat handler as
			// NumericFormat.
			yield return new PelvazoOptionItemMapping(typeof(NumericFormat), controller.SetNumericFormat);
			yield return new PelvazoOptionItemMapping(typeof(CurrencyFormat), controller.SetCurrencyFormat);
			yield return new PelvazoOptionItemMapping(typeof(DisplayUnitFormat), controller.SetDisplayUnits);
			yield return new PelvazoOptionItemMapping(typeof(NumberDecimalsFormat), controller.SetNumberDecimalsFormat);
			yield return new PelvazoOptionItemMapping(typeof(RedNegativesFormat), controller.SetRedNegatives);
			yield return new PelvazoOptionItemMapping(typeof(CustomNumericFormat), controller.SetNumericFormat);
			yield return new PelvazoOptionItemMapping(typeof(MemberLevelGradient), controller.SetMemberLevelGradient);
			
			yield return new PelvazoOptionItemMapping(typeof(IncreaseHeaderIndenting), controller.IncreaseHeaderIndenting);
			yield return new PelvazoOptionItemMapping(typeof(DecreaseHeaderIndenting), controller.DecreaseHeaderIndenting);
			yield return new PelvazoOptionItemMapping(typeof(ClearFormatting), controller.ClearFormatting);
			
            
			yield return new PelvazoOptionItemMapping(typeof(SortAscending), controller.SortAscending);
			yield return new PelvazoOptionItemMapping(typeof(SortDescending), controller.SortDescending);
			yield return new PelvazoOptionItemMapping(typeof(AddToSorting), controller.AddToSorting);
			yield return new PelvazoOptionItemMapping(typeof(ClearSorting), controller.ClearSorting);
			
			
			// ExpandLevel and CollapseLevel share one handler, ExpandCollapseLevel.
			yield return new PelvazoOptionItemMapping(typeof(ExpandLevel), controller.ExpandCollapseLevel);
			yield return new PelvazoOptionItemMapping(typeof(CollapseLevel), controller.ExpandCollapseLevel);
			
			yield return new PelvazoOptionItemMapping(typeof(HideMember), controller.HideMember);
			yield return new PelvazoOptionItemMapping(typeof(UnhideMember), controller.UnhideMember);
			yield return new PelvazoOptionItemMapping(typeof(HideNode), controller.HideNode);
			yield return new PelvazoOptionItemMapping(typeof(UnhideNode), controller.UnhideNode);
			yield return new PelvazoOptionItemMapping(typeof(AddBlankNode), controller.InsertBlankNode);
			yield return new PelvazoOptionItemMapping(typeof(RemoveBlankNode), controller.RemoveBlankNode);
			yield return new PelvazoOptionItemMapping(typeof(ToggleHierarchySubtotals), controller.ToggleHierarchySubtotals);
			yield return new PelvazoOptionItemMapping(typeof(ExpandAllHierarchySubtotals), controller.ExpandHierarchySubTotals);
			yield return new PelvazoOptionItemMapping(typeof(CollapseAllHierarchySubtotals), controller.CollapseHierarchySubTotals);
			yield return new PelvazoOptionItemMapping(typeof(ToggleSuppressExpanding), controller.ToggleSuppressExpansion);
			yield return new PelvazoOptionItemMapping(typeof(FlipSign), controller.FlipSign);
		}

		/// <summary>
		/// The base mappings come first and these are appended after them. One client event name
		/// can appear in more than one mapping, with or without a payload. For example, PageColumns
		/// raises onResourceChangedTableRefreshAction with refresh = true, while
		/// MemberLevelGradient raises the same event with no payload.
		/// </summary>
		public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
		{
			// Every GetComponentStringKey call inside this argument list runs immediately when the
			// method is called, and each one reads ResourceInstance. That means five controllers
			// are built before Append receives its arguments.
			return base.GetClientEventMappings(control)
			           .Append(
#region Property Change
				           new ClientEventMapping(control, "onFreezePanes", typeof(FreezePanes)),
				           new ClientEventMapping(control, "memberAction", typeof(MemberAction)),

				           new ClientEventMapping(control, "onResourceChangedTableRefreshAction", new { refresh = true }, typeof(PageColumns), typeof(PageRows), typeof(RemoveSorting), typeof(RemoveOrdering), typeof(CleanViewQuery), typeof(BreakHierarchy)),
				           new ClientEventMapping(control, "onResourceChangedTableRefreshAction", typeof(MemberLevelGradient),typeof(ToggleSuppressExpanding)),
				           new ClientEventMapping(control, "onTableRefreshAction", new { refresh = true }, typeof(ShowHiddenMembers)),
				           new ClientEventMapping(control, "onTableRefreshAction", typeof(EnableLinkAttributes)),
				           new ClientEventMapping(control, "onTableRefreshAction", typeof(GarmeFen.Portal.OptionItemTypes.View.Pager)),

#endregion

#region Formatting
				           //Fonts and Text
				           new ClientEventMapping(control, "setCellFormatting", typeof(FontFace), typeof(FontSize), typeof(BackgroundColor), typeof(FontColor), typeof(TopBorderWidth), typeof(TopBorderColor), typeof(LeftBorderWidth), typeof(LeftBorderColor), typeof(RightBorderWidth), typeof(RightBorderColor), typeof(BottomBorderWidth), typeof(BottomBorderColor), typeof(Margin), typeof(Bold), typeof(Italic), typeof(Underline), typeof(LineThrough), typeof(OverLine), typeof(LeftAlign), typeof(CenterAlign), typeof(RightAlign)),
				           new ClientEventMapping(control, "setCellBorderStyle", typeof(TopBorderStyle), typeof(LeftBorderStyle), typeof(RightBorderStyle), typeof(BottomBorderStyle)),
				           new ClientEventMapping(control, "setOtherFormatting", typeof(NumericFormat), typeof(CurrencyFormat), typeof(DisplayUnitFormat), typeof(NumberDecimalsFormat), typeof(RedNegativesFormat), typeof(CustomNumericFormat), typeof(IncreaseHeaderIndenting), typeof(DecreaseHeaderIndenting), typeof(ClearFormatting)),

				           
				           new ClientEventMapping(control, "setThemeComponent", new { key = GetComponentStringKey(x => x.PrimaryBackgroundColorKey ) }, typeof(PrimaryBackgroundColor)),
				           new ClientEventMapping(control, "setThemeComponent", new { key = GetComponentStringKey(x => x.SecondaryBackgroundColorKey ) }, typeof(SecondaryBackgroundColor)),
				           new ClientEventMapping(control, "setTableBorderStyle", new { key = GetComponentStringKey(x => x.TableBorderStyleKey) }, typeof(TableBorderStyle)),
				           new ClientEventMapping(control, "setTableBorderWidth", new { key = GetComponentStringKey(x => x.TableBorderWidthKey) }, typeof(TableBorderWidth)),
				           new ClientEventMapping(control, "setThemeComponent", new { key = GetComponentStringKey(x => x.TableBorderColorKey ) }, typeof(TableBorderColor)),
				           new ClientEventMapping(control, "changeDisplayAxes", typeof(XAxisOnly), typeof(YAxisOnly)),
				           new ClientEventMapping(control, "headerAction", typeof(SortAscending), typeof(SortDescending), typeof(AddToSorting), typeof(ClearSorting), typeof(ExpandLevel), typeof(CollapseLevel), typeof(HideMember), typeof(UnhideMember), typeof(HideNode), typeof(UnhideNode), typeof(AddBlankNode), typeof(RemoveBlankNode), typeof(ToggleHierarchySubtotals), typeof(ExpandAllHierarchySubtotals), typeof(CollapseAllHierarchySubtotals), typeof(FlipSign)),
				           
				           //Print Design
				           new ClientEventMapping(control, "onInsertPageBreak", typeof(InsertPageBreak)),
				           new ClientEventMapping(control, "onRemovePageBreak", typeof(RemovePageBreak)),
				           new ClientEventMapping(control, "onResetPageBreaks", typeof(ResetPageBreaks)),
				           
				           new ClientEventMapping(control, "memberProperties", typeof(MemberProperties)),
				           new ClientEventMapping(control, "editCell", typeof(RenameCell))
#endregion

			           );
		}

		/// <summary>
		/// Yields nothing, so this view registers no postback actions. All of its interaction goes
		/// through the controller actions and client events above.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(PivotTableView control)
		{
			// An empty iterator: callers get an empty sequence, not null.
			yield break;
		}

		
		/// <summary>
		/// Applies the selector to the current resource's theme settings and turns the resulting
		/// enum key into the string key the client expects. For example, x =&gt;
		/// x.TableBorderStyleKey selects the table border style key, and Helper.EnumKeyToStringKey
		/// converts that enum value into the key sent with setTableBorderStyle.
		/// </summary>
		private string GetComponentStringKey(Func<ICellSetThemeSettings, Enum> keySelector)
		{
			return Helper.EnumKeyToStringKey(keySelector(ResourceInstance.CellSetThemeSettings));
		}
	}
}
