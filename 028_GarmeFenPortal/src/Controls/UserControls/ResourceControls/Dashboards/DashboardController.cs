using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
	/// <summary>
	/// Controller of the Web Forms dashboard designer (DashboardView, its option provider and
	/// DashboardWebServices). It is built anew from the dashboard's state pocket key on every call:
	/// the dashboard is the resource in that pocket, the selection, connection and commands are its
	/// WebFormsDashboardViewState, and each cell keeps its own child pocket (StatePocketDashboardCellManager).
	/// </summary>
	public class DashboardController : ResourceController<Dashboard>
	{
		private WebFormsDashboardViewState _viewState;
		private IPlaceholderHelperProvider _placeholderHelperProvider;
		private ICellColorsFactory _cellColorsFactory;
		private ILicenseStore _licenseStore;

		public DashboardController(string statePocketKey) : base(statePocketKey)
		{
			FakeInjection.ForStatePocket(statePocketKey).With((WebFormsDashboardViewState viewState, IPlaceholderHelperProvider placeholderHelperProvider, IThemeManagerFactory themeManagerFactory, ILicenseStore licenseStore) =>
			{
				_viewState = viewState;
				_placeholderHelperProvider = placeholderHelperProvider;
				_licenseStore = licenseStore;
				_cellColorsFactory = new CellColorsFactory(new DashboardCellThemeManagerFactory(ResourceInstance, themeManagerFactory), CellThemeOverrides);
			});
		}

		/// <summary>The cells selected in the designer; the slicer and filters shown follow them.</summary>
		public IList<Guid> SelectedCellIds => _viewState.SelectedCellIds;

		/// <summary>The connection the designer's slicer and filters use for the current selection.</summary>
		public ICubeConnectionInfo CurrentConnection => _viewState.CurrentConnection;

		private IDashboardCellThemeOverrides CellThemeOverrides => new DashboardCellThemeOverrides(ResourceInstance);

		private StatePocketDashboardCellManager CellManager => new StatePocketDashboardCellManager(StatePocket.StatePocketKey, ResourceInstance, CellThemeOverrides);

		private DashboardOptionProvider OptionProvider => OptionProviderService.FromStatePocketKey<DashboardOptionProvider>(StatePocket.StatePocketKey);

		/// <summary>
		/// Puts a saved resource into a cell, replacing what the cell held, and sets up the cell's
		/// pocket so it can be rendered.
		/// </summary>
		public void SetCellContentsForView(Guid instanceId, Guid resourceId)
		{
			SetCellResource(instanceId, new ResourceReference<Resource>(resourceId));
		}

		/// <summary>
		/// Renders the cell's resource in the cell's own pocket at the given size, with the items of
		/// its menus and its colours.
		/// </summary>
		public DashboardCellRenderData RenderCellContents(Guid instanceId, int width, int height, bool resizing)
		{
			var cell = ResourceInstance.GetCellOrBackgroundCell(instanceId);
			var cellInfo = ResourceInstance.GetCellInfo(instanceId);
			if (cell == null || cellInfo.IsEmpty)
			{
				return DashboardCellRenderData.Empty;
			}

			CellManager.EnsureCellSetup(instanceId, cellInfo);
			var cellStatePocketKey = CellManager.BuildCellStatePocketKey(instanceId);
			var resource = cellInfo.Resource;

			// Populating a cell (resizing true, as DashboardWebServices.PopulateCellContents passes it) can change the
			// slicer of the selected cell, so its placeholders are filled again; a plain render leaves them.
			var placeholderActions = resizing ? RepopulateSlicerPlaceholders(instanceId) : new ActionCollection();

			return new DashboardCellRenderData(
				RenderCellControl(cellInfo.ResourceReference, cellStatePocketKey, width, height),
				placeholderActions,
				GetLinkResourcesOptionItems(instanceId),
				new LinkResourcesOptionItemBuilder(ResourceInstance, DesiredViewMode, OptionProvider).GetCellResourceOptionItems(instanceId, cellInfo),
				resource is IFilterable,
				resource is Slicer,
				resource is IFilterable && !(resource is Slicer),
				cell.CellTitle ?? resource?.Name?.Value,
				_cellColorsFactory.Create(ResourceInstance, instanceId),
				cellInfo.ColorScheme.Id);
		}

		/// <summary>
		/// Takes the layout the client has now, then empties the cell: its contents, its links and
		/// the slicing other cells took from it.
		/// </summary>
		public ActionCollection ClearCellContents(Guid instanceId, DashboardLayout layout)
		{
			ApplyLayout(layout);
			ResourceInstance.CellInformation.Remove(instanceId);
			var cell = ResourceInstance.GetCellOrBackgroundCell(instanceId);
			if (cell != null)
			{
				cell.HasResource = false;
				cell.ResourceName = null;
				cell.ExtraPadding = 0;
			}
			ResourceInstance.Layout.RootNode.Leaves().Select(n => n.Cell).NotNull().ForEach(c => c.SlicerInstanceIds.Remove(instanceId));
			ResourceInstance.MarkAsUnsaved();
			return UpdateCellSelections(SelectedCellIds.Where(id => id != instanceId).ToList());
		}

		/// <summary>
		/// Records the new selection and points the slicer and filter placeholders at what applies
		/// to it (the dashboard's with no selection, the cell's with one, none with several).
		/// </summary>
		public ActionCollection UpdateCellSelections(IEnumerable<Guid> instanceIds)
		{
			var selection = instanceIds?.ToList() ?? new List<Guid>();
			SelectedCellIds.Clear();
			selection.ForEach(SelectedCellIds.Add);
			_viewState.SetCurrentConnection(_viewState.CurrentConnection);
			return RepopulatePlaceholders();
		}

		/// <summary>Switches the slicer and filters to the chosen cube of the current selection.</summary>
		public ActionCollection ChangeCube(DimensionTreeConnectionInfo connectionInfo)
		{
			_viewState.SetCurrentConnection(_viewState.Connections.First(connectionInfo.Matches));
			return RepopulatePlaceholders();
		}

		/// <summary>
		/// Takes the layout the client has now (which holds the slicer links the user changed) and
		/// returns the cells whose filters follow the slicer cell, directly or through other slicer cells.
		/// </summary>
		public IEnumerable<Guid> UpdateInterCellSlicing(Guid slicerCellId, DashboardLayout layout)
		{
			ApplyLayout(layout);
			ResourceInstance.MarkAsUnsaved();

			var cells = ResourceInstance.Layout.RootNode.Leaves().Select(n => n.Cell).NotNull().ToList();
			var affected = new List<Guid>();
			var slicers = new Queue<Guid>(new[] { slicerCellId });
			while (slicers.Count > 0)
			{
				var slicerId = slicers.Dequeue();
				foreach (var cell in cells.Where(c => c.SlicerInstanceIds.Contains(slicerId) && !affected.Contains(c.InstanceId)))
				{
					affected.Add(cell.InstanceId);
					slicers.Enqueue(cell.InstanceId);
				}
			}
			return affected;
		}

		/// <summary>
		/// Drops cube parts (or a saved slicer) on a cell: an empty cell becomes a slicer cell, then
		/// the drop goes to the slicer placeholder of that cell.
		/// </summary>
		public DashboardDropResponse AddCubePartsToCell(Guid cellInstanceId, TabDropInfo dropInfo, Guid? resourceId, bool updateOlapControls)
		{
			var response = new DashboardDropResponse();
			try
			{
				if (resourceId.HasValue)
				{
					SetCellContentsForView(cellInstanceId, resourceId.Value);
				}
				else if (ResourceInstance.GetCellInfo(cellInstanceId).IsEmpty)
				{
					var slicerReference = CreateSlicerCell(cellInstanceId, CurrentConnection);
					slicerReference.ResourceForWrite.Name = new LocalizableString(DashboardText.DefaultCellTitle);
					response.NewSlicerCellTitle = DashboardText.DefaultCellTitle;
				}

				UpdateCellSelections(new[] { cellInstanceId });
				var placeholderResponse = _placeholderHelperProvider.ForStatePocket(_viewState.SlicersStatePocketKey).Drop(dropInfo);
				response.PlaceholderResponse = updateOlapControls ? placeholderResponse : new ActionCollection();
			}
			catch (LocalizedException e)
			{
				response.Error = e.GetLocalizedMessage();
			}
			return response;
		}

		/// <summary>
		/// Makes the cell a slicer cell on the given connection (an embedded slicer) and sets it up.
		/// </summary>
		public IResourceReference CreateSlicerCell(Guid cellInstanceId, ICubeConnectionInfo connection)
		{
			var slicerReference = new ResourceReference<Resource>(new Slicer { Connection = connection });
			SetCellResource(cellInstanceId, slicerReference);
			return slicerReference;
		}

		/// <summary>Adds a saved resource to the cell's links (drill across or open), once.</summary>
		public void AddLinkToCell(Guid cellInstanceId, Guid resourceId)
		{
			var linkedResources = ResourceInstance.GetCellInfo(cellInstanceId).LinkedResources;
			if (linkedResources.None(r => r.Id == resourceId))
			{
				linkedResources.Add(new ResourceReference<Resource>(resourceId));
				ResourceInstance.MarkAsUnsaved();
			}
		}

		public void RemoveLinkFromCell(Guid cellInstanceId, Guid resourceId)
		{
			if (ResourceInstance.GetCellInfo(cellInstanceId).LinkedResources.RemoveAll(r => r.Id == resourceId) > 0)
			{
				ResourceInstance.MarkAsUnsaved();
			}
		}

		/// <summary>The cell's link menu items, as the user may use them.</summary>
		public IEnumerable<PelvazoOptionItemBase> GetLinkResourcesOptionItems(Guid cellInstanceId)
		{
			return new LinkResourcesOptionItemBuilder(ResourceInstance, DesiredViewMode, OptionProvider)
				.GetLinkResourcesOptionItems(cellInstanceId, ResourceInstance.GetCellInfo(cellInstanceId));
		}

		/// <summary>
		/// The space between cells: the dashboard's own theme value, in pixels. The web service passes the
		/// dashboard's pocket key again (the key this controller was made for).
		/// </summary>
		public void SetCellSpacing(string statePocketKey, int value)
		{
			SetLocalThemeValue(ThemeComponents.CommonComponents.Dashboards.Cell.Spacing, value);
		}

		/// <summary>The padding inside cells: the dashboard's own theme value, in pixels.</summary>
		public void SetContentPadding(string statePocketKey, int value)
		{
			SetLocalThemeValue(ThemeComponents.CommonComponents.Dashboards.Cell.ContentPadding, value);
		}

		/// <summary>The colours of every cell and of the background, keyed by cell id.</summary>
		public Dictionary<string, CellColors> GetCellColors()
		{
			return GetCellColors(ResourceInstance.Layout.RootNode.Leaves().Select(n => n.Cell).NotNull()
				.Select(c => c.InstanceId)
				.Append(ResourceInstance.Layout.BackgroundCell.InstanceId));
		}

		public Dictionary<string, CellColors> GetCellColors(IEnumerable<Guid> cells)
		{
			return cells.Distinct().ToDictionary(id => id.ToString(), id => _cellColorsFactory.Create(ResourceInstance, id));
		}

		/// <summary>Shows a saved resource (an image, a rich text...) behind the whole dashboard.</summary>
		public DashboardCell SetBackground(Guid backgroundResourceId)
		{
			var backgroundCell = ResourceInstance.Layout.BackgroundCell;
			SetCellResource(backgroundCell.InstanceId, new ResourceReference<Resource>(backgroundResourceId));
			return backgroundCell;
		}

		private void SetCellResource(Guid instanceId, ResourceReference<Resource> resourceReference)
		{
			var cellInfo = new DashboardCellInfo(resourceReference);
			ResourceInstance.CellInformation[instanceId] = cellInfo;

			var cell = ResourceInstance.GetCellOrBackgroundCell(instanceId);
			if (cell != null)
			{
				cell.HasResource = true;
				cell.ResourceName = resourceReference.Name?.Value;
			}

			CellManager.EnsureCellSetup(instanceId, cellInfo);
			ResourceInstance.MarkAsUnsaved();
		}

		/// <summary>
		/// The client edits the layout (splits, sizes, slicer links) and sends it whole; the cells'
		/// colours and images stay those the server holds, so the layout is taken as sent.
		/// </summary>
		private void ApplyLayout(DashboardLayout layout)
		{
			if (layout != null)
			{
				ResourceInstance.Layout = layout;
			}
		}

		private void SetLocalThemeValue(Enum component, int value)
		{
			ResourceInstance.LocalTheme[component] = value + "px";
			ResourceInstance.MarkAsUnsaved();
		}

		private ActionCollection RepopulatePlaceholders()
		{
			var response = new ActionCollection();
			response.Actions.AddRange(_placeholderHelperProvider.ForStatePocket(_viewState.SlicersStatePocketKey).RepopulateAllPlaceholders());
			response.Actions.AddRange(_placeholderHelperProvider.ForStatePocket(_viewState.FiltersStatePocketKey).RepopulateAllPlaceholders());
			response.Add(ClientAction.UpdateSlicerPanelAction);
			return response;
		}

		private ActionCollection RepopulateSlicerPlaceholders(Guid instanceId)
		{
			return SelectedCellIds.Contains(instanceId) ? RepopulatePlaceholders() : new ActionCollection();
		}

		/// <summary>
		/// Loads the cell resource's view control in the cell's pocket on a page of its own, runs the
		/// page so the control goes through its life cycle, and takes its HTML and scripts.
		/// </summary>
		private ControlRenderData RenderCellControl(IResourceReference resourceReference, string cellStatePocketKey, int width, int height)
		{
			var page = new ControlRenderingPage();
			var form = new HtmlForm { ID = "CellForm" };
			page.Controls.Add(form);

			var resourceControl = ResourceControl.LoadResourceControl(page, resourceReference, ResourceControlType.View, true, _licenseStore.GetLicense());
			resourceControl.Id = "Cell";
			resourceControl.InitializeStatePocket(cellStatePocketKey);
			if (resourceControl.ResourceReference == null)
			{
				resourceControl.ResourceReference = resourceReference;
			}

			// Views that scale (cell sets, KPIs, scorecards) take the cell's size; the others fill it.
			if (resourceControl is IScaleable scaleable)
			{
				scaleable.Width = width;
				scaleable.Height = height;
			}
			var control = (System.Web.UI.Control)resourceControl;
			form.Controls.Add(control);

			using (var writer = new StringWriter())
			{
				HttpContext.Current.Server.Execute(page, writer, false);
			}
			return control.ExtractControlContent(StatePocket.StatePocketKey);
		}
	}
}
