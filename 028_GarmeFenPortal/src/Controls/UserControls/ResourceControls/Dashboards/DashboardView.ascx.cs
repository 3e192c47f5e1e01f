using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
	/// <summary>
	/// The Web Forms dashboard designer (Dashboards/DashboardView.ascx, DashboardResourceView): the
	/// ribbon comes from DashboardOptionProvider, the cells are edited on the client through
	/// DashboardWebServices, and the server-side ribbon items are the title, the cell's name and the
	/// background picker.
	/// </summary>
	public partial class DashboardView : InteractiveResourceControl<Dashboard>
	{
		public static IEnumerable<string> StyleSheets
		{
			get { return new[] { "GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardView.less" }; }
		}

		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		private static readonly Guid FiltersPlaceholderGuid = new Guid("{DA5B0A2D-F117-4E75-9C7B-0D2A3B1E5F01}");
		private static readonly Guid SlicersPlaceholderGuid = new Guid("{DA5B0A2D-511C-4E75-9C7B-0D2A3B1E5F02}");

		// Bound from DashboardView.ascx: the designer's slicer and filter panel.
		protected TemplateInstanceStack TemplateInstanceStack;
		protected QueryPlaceholder filtersPlaceholder;
		protected QueryPlaceholder slicersPlaceholder;

		private ModalPopupContainer _renameCellPopup;
		private ModalPopupContainer _backgroundPopup;

		private DashboardController Controller => new DashboardController(StatePocketKey);

		private DashboardOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<DashboardOptionProvider>(StatePocketKey);

		protected override IOptionProvider OptionProvider => MyOptionProvider;

		protected override void OnInitSafe(EventArgs e)
		{
			base.OnInitSafe(e);
			GarmeFen.Portal.Controls.Controller.RegisterInStatePocket(StatePocket, typeof(DashboardController));

			_renameCellPopup = new ModalPopupContainer { ControlPath = "~/Controls/UserControls/ModalPopups/TextInputPopup.ascx", ID = "RenameCellPopup" };
			_renameCellPopup.Closed += RenameCellPopup_Closed;
			Controls.Add(_renameCellPopup);

			_backgroundPopup = new ModalPopupContainer { ControlPath = "~/Controls/UserControls/ModalPopups/SelectResourcePopup.ascx", ID = "BackgroundPopup" };
			_backgroundPopup.Closed += BackgroundPopup_Closed;
			Controls.Add(_backgroundPopup);

			filtersPlaceholder.PlaceholderGuid = FiltersPlaceholderGuid;
			slicersPlaceholder.PlaceholderGuid = SlicersPlaceholderGuid;
			InitializePlaceholderHelpers();
		}

		private WebFormsDashboardViewState DashboardViewState => (WebFormsDashboardViewState)ResourceViewState;

		/// <summary>
		/// The slicer and filters of the current selection (WebFormsDashboardViewState) are edited in the
		/// designer's panel through helpers kept in the view state's slicer and filter pockets, which
		/// DashboardController repopulates as the selection changes; they are made on the first load and
		/// read back from their pockets after it.
		/// </summary>
		private void InitializePlaceholderHelpers()
		{
			var viewState = DashboardViewState;
			var slicersStatePocket = StaticStatePocketProvider.GetOrCreate(viewState.SlicersStatePocketKey);
			var filtersStatePocket = StaticStatePocketProvider.GetOrCreate(viewState.FiltersStatePocketKey);
			var firstLoad = FirstTimeLoaded;

			var slicerHelper = firstLoad
				? new DashboardSlicerPlaceholderHelper(null, StatePocket, slicersStatePocket, null, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes)
				: new DashboardSlicerPlaceholderHelper(slicersStatePocket);
			var filterHelper = firstLoad
				? new FilterCollectionPlaceholderHelper(null, filtersStatePocket, null, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes)
				: new FilterCollectionPlaceholderHelper(filtersStatePocket);
			viewState.UpdatePlaceholderHelpers(slicerHelper, filterHelper);

			if (firstLoad)
			{
				viewState.QueryDesign.SetStackControllerStatePocketKey(TemplateInstanceStack.Controller.StatePocket.StatePocketKey)
					.AddPlaceholder(filterHelper, filterHelper.AddFilterQueryPlaceholder(filtersPlaceholder), ResourceControlText.Label_Filters)
					.AddPlaceholder(slicerHelper, slicerHelper.AddLayersQueryPlaceholder(slicersPlaceholder), ResourceControlText.Label_Slicers);
			}
			else
			{
				filterHelper.UpdateQueryPlaceholders(filtersPlaceholder);
				slicerHelper.UpdateQueryPlaceholders(slicersPlaceholder);
			}
		}

		protected override void OnLoadSafe(EventArgs e)
		{
			base.OnLoadSafe(e);
			MyOptionProvider.Bind(this);
		}

		internal override void PopulateControlValues()
		{
		}

		internal void Ribbon_EditTitle(object sender, OptionItemEventArgs e)
		{
			EventManager.Current.RequestEditTitle(this, new EditTitleEventArgs(ResourceInstance));
		}

		/// <summary>Asks for the new name of the one selected cell (its title).</summary>
		internal void Ribbon_RenameCell(object sender, OptionItemEventArgs e)
		{
			var cell = SelectedCell;
			if (cell == null)
			{
				return;
			}

			_renameCellPopup.Show(new TextInputDisplayArgs
			{
				Title = DashboardText.Label_RenameCell,
				InputLabel = DashboardText.ToolTip_RenameCell,
				InitialText = cell.CellTitle ?? ResourceInstance.GetCellInfo(cell.InstanceId).Resource?.Name?.Value
			});
		}

		private void RenameCellPopup_Closed(object sender, ModalPopupClosedEventArgs e)
		{
			var cell = SelectedCell;
			if (e is TextInputClosedEventArgs textInput && cell != null)
			{
				cell.CellTitle = textInput.Text;
				ResourceInstance.MarkAsUnsaved();
				this.RequestUpdate();
			}
		}

		/// <summary>Lets the user pick the saved resource shown behind the dashboard.</summary>
		internal void OnBackgroundClick(object sender, OptionItemEventArgs e)
		{
			var backgroundCell = ResourceInstance.Layout.BackgroundCell;
			var current = ResourceInstance.GetCellInfo(backgroundCell.InstanceId).ResourceReference;
			_backgroundPopup.Show(new SelectResourceDisplayArgs
			{
				Title = DashboardText.Label_Background,
				SelectedResource = current?.Id ?? Guid.Empty,
				RemoveButtonEnabled = current != null
			});
		}

		private void BackgroundPopup_Closed(object sender, ModalPopupClosedEventArgs e)
		{
			if (!(e is SelectResourceClosedEventArgs selection))
			{
				return;
			}

			if (selection.Action == SelectResourceClosedEventArgs.ResourceSelectedAction)
			{
				Controller.SetBackground(selection.SelectedResource);
			}
			else if (selection.Action == SelectResourceClosedEventArgs.RemoveAction)
			{
				Controller.ClearCellContents(ResourceInstance.Layout.BackgroundCell.InstanceId, null);
			}
			this.RequestUpdate();
		}

		/// <summary>The cell selected in the designer when exactly one is.</summary>
		private DashboardCell SelectedCell
		{
			get
			{
				var selected = Controller.SelectedCellIds;
				return selected.IsSingular() ? ResourceInstance.GetCell(selected.Single()) : null;
			}
		}
	}
}
