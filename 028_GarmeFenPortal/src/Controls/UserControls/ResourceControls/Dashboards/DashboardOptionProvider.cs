/*
 * Builds the dashboard editor's ribbon: which tabs, buttons, drop-downs, spin edits and color
 * pickers appear, and whether each is handled by a server postback, a client script callback or a
 * named command. Init must run first, because it stores the organization-scoped profile and the
 * color palette factory that the builders read. GetItems checks design permission, then assembles
 * the Home, View or toolbar, and Design tabs from smaller builders. Several builders create a
 * DashboardController from the state pocket key to read the current dashboard and its theme.
 * Public static methods expose size, zoom, color scheme and image display entries keyed by an
 * owner id.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.New;
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using GarmeFen.Core.Localization;
	using GarmeFen.Core.Resources;
	using GarmeFen.Core.Security;
	using GarmeFen.Portal.ClientControls.Ribbon;
	using GarmeFen.Portal.Controllers;
	using GarmeFen.Portal.FrameworkScripts;
	using GarmeFen.Portal.Helpers;
	using GarmeFen.Portal.Modules;
	using GarmeFen.Portal.OptionItemTypes.Cell;
	using GarmeFen.Portal.OptionItemTypes.Display;
	using GarmeFen.Portal.OptionItemTypes.Home;
	using GarmeFen.Portal.OptionItemTypes.Layout;
	using GarmeFen.Portal.OptionItemTypes.Tabs;
	using GarmeFen.Portal.OptionItemTypes.View;
	using GarmeFen.Presentation.Dashboards.Commands;
	using GarmeFen.Resources;
	using GarmeFen.Resources.Dashboards;
	using GarmeFen.Resources.Themes;
	using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
	using Pelvazo.Collections;
	using Pelvazo.Text;
	using Pelvazo.Web.Core;
	using GarmeFen.Portal.Controls.UserControls;
	using Pelvazo.UI.OptionItems;
	using Insert = GarmeFen.Portal.OptionItemTypes.Layout.Insert;
	using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;

	/// <summary>
	/// Marked serializable and given a serialization constructor, so the provider can be stored and
	/// restored; the two private fields are set only by Init, not by either constructor.
	/// </summary>
	[Serializable]
	public class DashboardOptionProvider : ControlOptionProvider<DashboardView>
	{
		/// <summary>
		/// Holds the profile resolved in Init. Nearly every builder reads it to choose between the
		/// new and old UI layouts and to check resource-explorer picker mode. It is dereferenced
		/// without a null check, so GetItems and the event mapping methods assume Init has already
		/// run.
		/// </summary>
		private IOrganizationScopedProfile _profile;
		/// <summary>
		/// Built in Init from the same profile as _profile, so the two are always assigned
		/// together; ColorPaletteItem uses it without a null check.
		/// </summary>
		private IColorPaletteFactory _colorPaletteFactory;

		/// <summary>
		/// Leaves both fields null until Init assigns them.
		/// </summary>
		public DashboardOptionProvider() { }

		/// <summary>
		/// Passes the serialized state to the base class only; this constructor restores neither
		/// private field.
		/// </summary>
		protected DashboardOptionProvider(System.Runtime.Serialization.SerializationInfo info,
										  System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Returns a new controller on each call, keyed by this control's state pocket key, so each
		/// builder that calls it reads the current dashboard and theme without sharing a cached
		/// instance.
		/// </summary>
		private DashboardController GetController()
		{
			return new DashboardController(ControlStatePocket.StatePocketKey);
		}

		/// <summary>
		/// Runs the base initialization first and then resolves the profile from the injection
		/// scope of the same state pocket key that GetController uses.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			// The profile and the palette factory are assigned inside the callback, so both are
			// set at the same moment and the factory is tied to the profile that was resolved.
			FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<IOrganizationScopedProfile>(scopedProfile =>
			{
				this._profile = scopedProfile;
				this._colorPaletteFactory = new ColorPaletteFactory(this._profile);
			});
		}

		/// <summary>
		/// Maps no controller actions; the sequence is empty.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
		{
			yield break;
		}

		/// <summary>
		/// Gets all postBack-related mappings.
		/// </summary>
		/// <param name="control">The control with event mappings.</param>
		/// <returns>A collection of mappings.</returns>
		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(DashboardView control)
		{
			// In picker mode the Background button is not a server postback.
			// GetClientEventMappings registers it as a client event instead, and DesignSetup gives
			// the button a matching EventHandlerLocation. The three checks must stay in agreement,
			// or the click reaches no handler or two.
			if (!this._profile.Options.IsUsingResourceExplorerPickerMode())
			{
				yield return new PelvazoOptionItemMapping(typeof(Background), control.OnBackgroundClick);
			}
			// Title editing and cell renaming always post back to the server, whatever the mode;
			// both buttons are created with EventHandlerLocation.Server.
			yield return new PelvazoOptionItemMapping(typeof(EditDashboardTitle), control.Ribbon_EditTitle);
			yield return new PelvazoOptionItemMapping(typeof(RenameCell), control.Ribbon_RenameCell);
		}	

		/// <summary>
		/// Gets all client event-related mappings.
		/// </summary>
		/// <param name="control">The control with event mappings.</param>
		/// <returns>A collection of mappings.</returns>
		public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
		{
			// One client callback serves both view buttons. They are told apart by their Value,
			// "portal" or "print", set in ViewView and BuildPrintDesignItem.
			yield return new ClientEventMapping(control, "onDesignViewClick", typeof(PortalDesign), typeof(PrintDesign));
			yield return new ClientEventMapping(control, "onResetPrintDesignClick", typeof(ResetPrintDesign));
			yield return new ClientEventMapping(control, "onToggleTitlesClick", typeof(ToggleTitles));
			// The opposite of the check in GetPostbackActions: Background is a client event only
			// in picker mode.
			if (this._profile.Options.IsUsingResourceExplorerPickerMode())
			{
				yield return new ClientEventMapping(control, "onBackgroundClick", typeof(Background));
			}
			yield return new ClientEventMapping(control, "onClearBackgroundClick", typeof(ClearBackground));
			yield return new ClientEventMapping(control, "onSplitClick", typeof(Split));
			yield return new ClientEventMapping(control, "onInsertClick", typeof(Insert));
			yield return new ClientEventMapping(control, "onDeleteClick", typeof(Delete));
			yield return new ClientEventMapping(control, "onEqualizeNodes", typeof(Equalize));
			yield return new ClientEventMapping(control, "onCellPaddingChanged", typeof(CellPadding));
			yield return new ClientEventMapping(control, "onCellSpacingChanged", typeof(CellSpacing));
			yield return new ClientEventMapping(control, "onClearContentsClick", typeof(ClearCellContents));
			yield return new ClientEventMapping(control, "onOpenLinkedResource", typeof(OpenLinkedResource));
			yield return new ClientEventMapping(control, "onRemoveLinkedResource", typeof(RemoveLinkedResource));
		}

		/// <summary>
		/// Lazy iterator: nothing is built until the ribbon is enumerated, and a user without
		/// design rights for this dashboard gets an empty sequence, so no tabs at all.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemBase> GetItems()
		{
			// Read once and passed to the toolbar and Design tab builders, so both use the same
			// dashboard instance.
			var resourceInstance = this.GetController().ResourceInstance;
			if (SecurityService.CanDesignType(resourceInstance, User.CurrentUser))
			{
				yield return TabHome();

				// The old UI gets the separate View tab. The new UI gets the zoom toolbar only
				// when the zoom switch is on, and otherwise neither; in the new UI the print items
				// go to Home (TabHome) and the sizing items go to Design (TabDesign).
				if (!this._profile.IsUsingNewUI())
				{
					yield return TabView();
				}
				else if (ResourceSwitch.DashboardZoom.Enabled)
				{
					yield return ToolbarTab(resourceInstance);
				}

				// The Design tab is added in every layout, after the other tabs.
				yield return TabDesign(resourceInstance);
			}
		}

		/// <summary>
		/// Builds the new-UI toolbar tab, whose only entry is the zoom mode button for the given
		/// dashboard.
		/// </summary>
		private RibbonItem ToolbarTab(Resources.Dashboards.Dashboard dashboard)
		{
			RibbonItem item = Toolbar.CreateTab();
			item.Items.Add(this.ZoomModeToolbarButton(dashboard));
			return item;
		}

		/// <summary>
		/// Seeds the button with the dashboard's stored zoom mode. A null stored mode becomes the
		/// enum's zero value through GetValueOrDefault. Clicks are sent as ZoomModeCommand.
		/// </summary>
		private ZoomModeItem ZoomModeToolbarButton(Resources.Dashboards.Dashboard dashboard)
		{
			return new ZoomModeItem(EventHandlerLocation.Command)
			{
				Name              = typeof(ZoomMode),
				ToolTip           = DashboardText.Tooltip_ZoomMode,
				Group             = DashboardText.Group_Mode,
				SortOrder         = 6,
				DashboardZoomMode = dashboard.Layout.ZoomMode.GetValueOrDefault(),
				ImageContentPath  = PortalContent.Pages_Images_Refresh_svg,
				CommandTypeName   = nameof(ZoomModeCommand)
			};
		}

		/// <summary>
		/// Builds the Home tab with the server-side Edit Title button at sort order 7. In the new
		/// UI it also carries the print design and reset items from ViewView.
		/// </summary>
		private PelvazoOptionItemBase TabHome()
		{
			RibbonItem tab = Home.CreateOptionItem();

			RibbonItem item = new RibbonItem(EventHandlerLocation.Server)
			{
				Name             = typeof(EditDashboardTitle),
				Text             = UserControlText.Menu_EditTitle,
				ToolTip          = UserControlText.ToolTip_EditTitle,
				RichTooltip      = new RichTooltip(UserControlText.ToolTip_EditTitle_Title, UserControlText.ToolTip_EditTitle, "T_Dashboard_EditTitle"),
				SortOrder        = 7,
				Group            = UserControlText.Group_Options,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_Title_svg
			};

			tab.Items.Add(item);

			// Only the new UI puts the print items on Home, under the Print group at sort order 8.
			// In the old UI TabView places them on the View tab instead.
			if (this._profile.IsUsingNewUI())
			{
				tab.Items.AddRange(this.ViewView());
			}

			return tab;
		}

		/// <summary>
		/// Builds the old-UI View tab at sort order 40, with "v" as its keyboard accelerator. It
		/// holds the view switch buttons followed by the mode and size controls.
		/// </summary>
		private PelvazoOptionItemBase TabView()
		{
			RibbonItem tab = new RibbonItem(EventHandlerLocation.None)
			{
				Name     = typeof(OptionItemTypes.Tabs.View),
				SortOrder = 40,
				Text = DashboardText.Tab_View_Label,
				ToolTip = DashboardText.Tab_View_ToolTip,
				Accelerator = "v",
				IconName = IconNames.Image
			};
			// ViewView supplies the portal, print and reset buttons, and ViewMode supplies the
			// zoom or size mode, the predefined size, the width and the height.
			tab.Items.AddRange(this.ViewView().Concat(this.ViewMode()));
			return tab;
		}

		/// <summary>
		/// Builds the Design tab at sort order 50. In the new UI it also carries the sizing
		/// controls that the old UI shows on the View tab.
		/// </summary>
		private PelvazoOptionItemBase TabDesign(Resources.Dashboards.Dashboard resourceInstance)
		{
			RibbonItem tab = new RibbonItem(EventHandlerLocation.None)
			{
				Name        = typeof(Design),
				SortOrder   = 50,
				Text        = DashboardText.Tab_Design_Label,
				ToolTip     = DashboardText.Tab_Design_ToolTip,
				IconName     = IconNames.SquareFoot
			};

			// New UI only: the size mode drop-down is added only while the zoom switch is off,
			// because GetItems then adds no zoom toolbar. Predefined size, width and height are
			// added either way.
			if (this._profile.IsUsingNewUI())
			{
				if (!ResourceSwitch.DashboardZoom.Enabled)
				{
					tab.Items.Add(this.BuildSizeMode());
				}

				tab.Items.Add(this.BuildPredefinedSize());
				tab.Items.Add(this.BuildWidth());
				tab.Items.Add(this.BuildHeight());
			}

			// The groups are concatenated in display order: setup, layout, cell, then color. Their
			// sort orders also rise across the groups, from 50 for titles up to 210 for slicers,
			// with the color buttons at 170 to 172.
			tab.Items.AddRange(this.DesignSetup()
				.Concat(this.DesignLayout()
					.Concat(this.DesignCell().Concat(this.CellColorButtons(resourceInstance)))));

			return tab;
		}

		/// <summary>
		/// Yields the print design toggle and its reset button in the new UI. In the old UI it
		/// yields the portal view button, the print view button and the reset button.
		/// </summary>
		private IEnumerable<PelvazoOptionItemBase> ViewView()
		{
			DashboardController file = this.GetController();

			if (this._profile.IsUsingNewUI())
			{
				// The new UI uses a toggle button for print design; the same builder sets its
				// fields as for the old UI's plain button.
				yield return BuildPrintDesignItem(new ToggleRibbonButton(EventHandlerLocation.Client), 8, UserControlText.Label_Print);
				yield return this.ResetPrintMode(DashboardText.Label_ResetPrintCellSizes,
						DashboardText.Tooltip_ResetPrintCellSizes_Title,
						DashboardText.Tooltip_ResetPrintCellSizes_Content,
						8,
						UserControlText.Label_Print);
			}
			else
			{
				// The old-UI screen design button. Its Value "portal" pairs with "print" on the
				// print design button, since both are routed to the single onDesignViewClick
				// callback.
				yield return new RibbonItem(EventHandlerLocation.Client)
				{
					Name        = typeof(PortalDesign),
					Text        = DashboardText.Label_ScreenDesign,
					ToolTip     = DashboardText.ToolTip_ScreenDesign,
					SortOrder   = 20,
					Group       = UserControlText.Group_View,
					Enabled     = true,
					Checked     = false,
					ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_PortalDesignView_svg,
					Size        = OptionItemSize.Big,
					Value       = "portal"
				};

				// Old UI: print design at sort order 30 and reset at 40, both in the View group,
				// after the portal button at 20.
				yield return BuildPrintDesignItem(new RibbonItem(EventHandlerLocation.Client), 30, UserControlText.Group_View);
				yield return this.ResetPrintMode(DashboardText.Label_ResetPrintDesign,
						DashboardText.Tooltip_ResetPrintCellSizes_Title,
						DashboardText.Tooltip_ResetPrintCellSizes_Content,
						40,
						UserControlText.Group_View);
			}
		}

		/// <summary>
		/// Fills in and returns the same instance it was given, so the caller chooses the button
		/// type (toggle or plain) and the builder keeps the name, texts, image and "print" value
		/// identical in both layouts.
		/// </summary>
		private RibbonItem BuildPrintDesignItem(RibbonItem printDesignItem, int sortOrder, string group)
		{
			printDesignItem.Name = typeof(PrintDesign);
			printDesignItem.Text = DashboardText.Label_PrintDesignMode;
			printDesignItem.ToolTip = DashboardText.Tooltip_PrintDesignMode;
			printDesignItem.RichTooltip = new RichTooltip(DashboardText.Tooltip_PrintDesignMode_Title,
				DashboardText.Tooltip_PrintDesignMode_Content,
				"T_Dashboard_PrintDesign");
			printDesignItem.SortOrder = sortOrder;
			printDesignItem.Group = group;
			printDesignItem.Enabled = true;
			printDesignItem.Checked = false;
			printDesignItem.ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_PrintDesignView_svg;
			printDesignItem.Size = OptionItemSize.Big;
			printDesignItem.Value = "print";

			return printDesignItem;
		}

		/// <summary>
		/// The reset button starts disabled and unchecked. Its plain tooltip is the content text,
		/// and the title goes only into the rich tooltip.
		/// </summary>
		private RibbonItem ResetPrintMode(string label, string tooltipTitle, string tooltipContent, int sortOrder, string group)
		{
			return new RibbonItem(EventHandlerLocation.Client)
			{
				Name        = typeof(ResetPrintDesign),
				Text        = label,
				ToolTip     = tooltipContent,
				RichTooltip = new RichTooltip(tooltipTitle, tooltipContent, "T_Dashboard_ResetPrintDesign"),
				SortOrder   = sortOrder,
				Group       = group,
				Enabled     = false,
				Checked     = false,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_ResetPrintDesign_svg,
				Size        = OptionItemSize.Big
			};
		}

		/// <summary>
		/// Old-UI mode controls: the zoom drop-down replaces the size mode drop-down when the zoom
		/// switch is on. Predefined size, width and height follow in both cases.
		/// </summary>
		private IEnumerable<PelvazoOptionItemBase> ViewMode()
		{
			if (ResourceSwitch.DashboardZoom.Enabled)
			{
				yield return this.ZoomModeDropDown();
			}
			else
			{
				yield return this.BuildSizeMode();
			}
			yield return this.BuildPredefinedSize();
			yield return this.BuildWidth();
			yield return this.BuildHeight();
		}

		/// <summary>
		/// Static, so other controls can read both size modes without a provider instance.
		/// FitToScreen offers the minimum-size list (None, CurrentSize) with None as default.
		/// FixedSize offers the seven fixed sizes with TabletLandscape as default. Each entry
		/// carries the given owner id.
		/// </summary>
		public static IEnumerable<DashboardSizeModeDefinition> SizeModeDefinitions(string ownerId)
		{
			yield return new DashboardSizeModeDefinition
			{
				Mode                 = DashboardSizeMode.FitToScreen,
				DefaultSize          = PredefinedSize.None.Size,
				SizeModeText         = DashboardSizeMode.FitToScreen.GetLocalized(),
				SizeModeToolTip      = DashboardSizeMode.FitToScreen.GetLocalizedDescription(),
				PredefinedSizeText   = DashboardText.Label_MinimumSize,
				PredefinedSizeToolTip= DashboardText.Tooltip_MinimumSize,
				Items                = BuildPredefinedSizeItems(PredefinedMinimumSizes, ownerId)
			};

			yield return new DashboardSizeModeDefinition
			{
				Mode                = DashboardSizeMode.FixedSize,
				DefaultSize         = PredefinedSize.TabletLandscape.Size,
				SizeModeText        = DashboardSizeMode.FixedSize.GetLocalized(),
				SizeModeToolTip     = DashboardSizeMode.FixedSize.GetLocalizedDescription(),
				PredefinedSizeText  = DashboardText.Label_Size,
				PredefinedSizeToolTip = DashboardText.Tooltip_Size,
				Items               = BuildPredefinedSizeItems(PredefinedFixedSizes, ownerId)
			};
		}

		/// <summary>
		/// Both zoom modes offer the same seven fixed sizes; only Mode differs.
		/// </summary>
		public static IEnumerable<DashboardZoomModeDefinition> ZoomModeDefinitions(string ownerId)
		{
			yield return new DashboardZoomModeDefinition
			{
				Mode  = DashboardZoomMode.FixedSize,
				Items = BuildPredefinedSizeItems(PredefinedFixedSizes, ownerId)
			};

			yield return new DashboardZoomModeDefinition
			{
				Mode  = DashboardZoomMode.ScaleToFit,
				Items = BuildPredefinedSizeItems(PredefinedFixedSizes, ownerId)
			};
		}

		/// <summary>
		/// Single-select drop-down whose text follows the chosen entry. In the new UI it sits in
		/// the Size group at sort order 41; in the old UI it sits in the Mode group at 60.
		/// </summary>
		private PelvazoOptionItemBase BuildSizeMode()
		{
			DropDown item = new DropDown(EventHandlerLocation.None)
			{
				Name             = typeof(SizeMode),
				AutoUpdateText   = true,
				SortOrder        = this._profile.IsUsingNewUI() ? 41 : 60,
				Group            = this._profile.IsUsingNewUI() ? DashboardText.Group_Size : DashboardText.Group_Mode,
				Enabled          = true,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_FixedSize_svg,
				Size             = OptionItemSize.Big,
				SingleSelect     = true
			};
			// Adds the FitToScreen and FixedSize entries from SizeModes.
			item.Items.AddRange(SizeModes());

			return item;
		}

		/// <summary>
		/// Both entries send SizeModeCommand. The command tells them apart by Value, the mode's
		/// value string, and their IdSuffix values are distinct so their ids differ.
		/// </summary>
		private static IEnumerable<PelvazoOptionItemBase> SizeModes()
		{
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				Name            = typeof(FitToScreen),
				CommandTypeName = nameof(SizeModeCommand),
				IdSuffix        = "FitToScreen",
				Value           = DashboardSizeMode.FitToScreen.ToValueString(),
				Text            = DashboardSizeMode.FitToScreen.GetLocalized(),
				ToolTip         = DashboardSizeMode.FitToScreen.GetLocalizedDescription(),
				Group           = DashboardText.Group_Mode,
				Enabled         = true,
				Size            = OptionItemSize.VerySmall,
				SortOrder       = 1
			};

			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				Name            = typeof(FixedSize),
				CommandTypeName = nameof(SizeModeCommand),
				IdSuffix        = "FixedSize",
				Value           = DashboardSizeMode.FixedSize.ToValueString(),
				Text            = DashboardSizeMode.FixedSize.GetLocalized(),
				ToolTip         = DashboardSizeMode.FixedSize.GetLocalizedDescription(),
				Group           = DashboardText.Group_Mode,
				Enabled         = true,
				Size            = OptionItemSize.VerySmall,
				SortOrder       = 2
			};
		}

		/// <summary>
		/// Old-UI zoom drop-down. It takes sort order 60 in the Mode group, the same slot
		/// BuildSizeMode uses in the old UI; ViewMode yields only one of the two.
		/// </summary>
		private PelvazoOptionItemBase ZoomModeDropDown()
		{
			DropDown item = new DropDown(EventHandlerLocation.None)
			{
				Name             = typeof(ZoomMode),
				AutoUpdateText   = true,
				SortOrder        = 60,
				Group            = DashboardText.Group_Mode,
				Enabled          = true,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_FixedSize_svg,
				Size             = OptionItemSize.Big,
				SingleSelect     = true,
				ToolTip          = DashboardText.Tooltip_ZoomMode
			};
			item.Items.AddRange(ZoomModes());

			return item;
		}

		/// <summary>
		/// FixedSize and ScaleToFit both send ZoomModeCommand, told apart by Value; their sort
		/// orders are 0 and 2.
		/// </summary>
		private static IEnumerable<PelvazoOptionItemBase> ZoomModes()
		{
			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				Name            = typeof(FixedSize),
				CommandTypeName = nameof(ZoomModeCommand),
				IdSuffix        = "FixedSize",
				Value           = DashboardZoomMode.FixedSize.ToValueString(),
				Text            = DashboardZoomMode.FixedSize.GetLocalized(),
				ToolTip         = DashboardZoomMode.FixedSize.GetLocalizedDescription(),
				Group           = DashboardText.Group_Mode,
				Enabled         = true,
				Size            = OptionItemSize.VerySmall,
				SortOrder       = 0
			};

			yield return new RibbonItem(EventHandlerLocation.Command)
			{
				Name            = typeof(ScaleToFit),
				CommandTypeName = nameof(ZoomModeCommand),
				IdSuffix        = "ScaleToFit",
				Value           = DashboardZoomMode.ScaleToFit.ToValueString(),
				Text            = DashboardZoomMode.ScaleToFit.GetLocalized(),
				ToolTip         = DashboardZoomMode.ScaleToFit.GetLocalizedDescription(),
				Group           = DashboardText.Group_Mode,
				Enabled         = true,
				Size            = OptionItemSize.VerySmall,
				SortOrder       = 2
			};
		}

		/// <summary>
		/// Creates the drop-down with no entries of its own. When the current size matches no
		/// entry, it shows the "no matching predefined size" text. Sort order is 41 in the new UI
		/// and 65 in the old one.
		/// </summary>
		private PelvazoOptionItemBase BuildPredefinedSize()
		{
			return new DropDown(EventHandlerLocation.None)
			{
				Name             = typeof(OptionItemTypes.View.PredefinedSize),
				AutoUpdateText   = true,
				SortOrder        = this._profile.IsUsingNewUI() ? 41 : 65,
				Group            = this._profile.IsUsingNewUI() ? DashboardText.Group_Size : DashboardText.Group_Mode,
				Enabled          = true,
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_UseCurrentSize_svg,
				Size             = OptionItemSize.Big,
				NullText         = DashboardText.Label_NoMatchingPredefinedSize
			};
		}

		/// <summary>
		/// Returns a deferred LINQ query, so new RibbonItem objects are built each time it is
		/// enumerated. The position in the list becomes both IdSuffix and SortOrder. With
		/// PredefinedFixedSizes, CurrentSize gets "0" and TabletLandscape gets "4", sort order 4.
		/// Value is the size as legacy JSON, sent with ChangeSizeCommand.
		/// </summary>
		private static IEnumerable<RibbonItem> BuildPredefinedSizeItems(IEnumerable<PredefinedSize> items, string ownerId)
		{
			return items.Select((item, index) => new RibbonItem(EventHandlerLocation.Command)
			{
				Name            = typeof(OptionItemTypes.View.PredefinedSize),
				CommandTypeName = nameof(ChangeSizeCommand),
				OwnerId         = ownerId,
				IdSuffix        = index.ToPlainString(),
				Value           = item.Size.LegacyToJson(),
				Text            = item.ToString(),
				Size            = OptionItemSize.VerySmall,
				Enabled         = true,
				SortOrder       = index
			});
		}

		/// <summary>
		/// Width spin edit on the top row, at sort order 42 in the new UI or 70 in the old one,
		/// paired with height below it.
		/// </summary>
		private PelvazoOptionItemBase BuildWidth()
		{
			RibbonItem item = this.BuildSize(typeof(Width), PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_Width_svg);
			item.ToolTip = DashboardText.Tooltip_Width;
			item.RichTooltip = new RichTooltip(DashboardText.Label_Width, DashboardText.Tooltip_Width, "T_Dashboard_Width");
			item.SortOrder = this._profile.IsUsingNewUI() ? 42 : 70;
			item.Row = RibbonItemRow.Top;
			return item;
		}

		/// <summary>
		/// Height spin edit on the bottom row, at sort order 43 in the new UI or 80 in the old one.
		/// </summary>
		private PelvazoOptionItemBase BuildHeight()
		{
			RibbonItem item = this.BuildSize(typeof(Height), PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_Height_svg);
			item.ToolTip = DashboardText.Tooltip_Height;
			item.RichTooltip = new RichTooltip(DashboardText.Label_Height, DashboardText.Tooltip_Height, "T_Dashboard_Height");
			item.SortOrder = this._profile.IsUsingNewUI() ? 43 : 80;
			item.Row = RibbonItemRow.Bottom;
			return item;
		}

		/// <summary>
		/// Shared spin edit for width and height. Both send ChangeSizeCommand and are told apart by
		/// the Name type. Values are whole numbers from 0 to 10000 in steps of 50, so one step up
		/// from 0 gives 50. A value of 0 shows the "None" caption, and each change is applied at
		/// once.
		/// </summary>
		private RibbonItem BuildSize(Type name, ContentPath contentPath)
		{
			return new SpinEdit(EventHandlerLocation.Command)
			{
				Name            = name,
				CommandTypeName = nameof(ChangeSizeCommand),
				Group           = this._profile.IsUsingNewUI() ? DashboardText.Group_Size : DashboardText.Group_Mode,
				Enabled         = true,
				NumericValue    = 0,
				Minimum         = 0,
				Maximum         = 10000,
				Increment       = 50,
				IntegerOnly     = true,
				InstantApply    = true,
				ZeroValueCaption = CommonText.Label_None,
				ImageContentPath = contentPath,
				Size            = OptionItemSize.Small
			};
		}

        /// <summary>
        /// Display group: the title toggle, the background picker and the clear-background button,
        /// at sort orders 50, 60 and 70.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> DesignSetup()
        {
            DashboardController file = this.GetController();
            
            // The toggle's Value is the dashboard's ShowTitles flag turned into text with
            // bool.ToString, giving "True" or "False".
            yield return new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name        = typeof(ToggleTitles),
                Text        = DashboardText.Label_ShowTitles,
                ToolTip     = DashboardText.Tooltip_ShowTitles,
                RichTooltip = new RichTooltip(DashboardText.Tooltip_ShowTitles_Title, DashboardText.Tooltip_ShowTitles, "T_Dashboard_ShowTitles"),
                SortOrder   = 50,
                Group       = DashboardText.Group_Display,
                Enabled     = true,
                Value       = file.ResourceInstance.Layout.ShowTitles.ToString(),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_ToggleTitles_svg,
                Size        = OptionItemSize.Big
            };

            // Picker mode makes this a client-side button. Otherwise it posts back to
            // OnBackgroundClick, matching the routing in GetPostbackActions and
            // GetClientEventMappings.
            yield return new RibbonItem(this._profile.Options.IsUsingResourceExplorerPickerMode() ? EventHandlerLocation.Client : EventHandlerLocation.Server)
            {
                Name        = typeof(Background),
                Text        = DashboardText.Label_ChangeBackground,
                ToolTip     = DashboardText.Tooltip_Background,
                RichTooltip = new RichTooltip(DashboardText.Label_Background, DashboardText.Tooltip_Background, "T_Dashboard_Background"),
                SortOrder   = 60,
                Group       = DashboardText.Group_Display,
                Enabled     = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_SetBackground_svg,
                Size        = OptionItemSize.Small,
                Row         = RibbonItemRow.Top
            };

            // Enabled only when the dashboard's background cell already holds a resource, so there
            // is something to clear.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name        = typeof(ClearBackground),
                Text        = DashboardText.Label_ClearBackground,
                ToolTip     = DashboardText.ToolTip_ClearBackground,
                RichTooltip = new RichTooltip(DashboardText.ToolTip_ClearBackground_Title, DashboardText.ToolTip_ClearBackground, "T_Dashboard_ClearBackground"),
                SortOrder   = 70,
                Group       = DashboardText.Group_Display,
                Enabled     = file.ResourceInstance.Layout.BackgroundCell.HasResource,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_ClearBackground_svg,
                Size        = OptionItemSize.Small,
                Row         = RibbonItemRow.Bottom
            };
        }

        /// <summary>
        /// Layout group: split and insert toggles, delete and equalize buttons, and the padding and
        /// spacing spin edits, at sort orders 80 to 130.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> DesignLayout()
        {
            DashboardController file = this.GetController();
            
            // Split and Insert are client-side toggle buttons, enabled from the start.
            yield return new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name        = typeof(Split),
                Text        = DashboardText.Label_Split,
                ToolTip     = DashboardText.ToolTip_Split,
                RichTooltip = new RichTooltip(DashboardText.Label_Split, DashboardText.ToolTip_Split, "T_Dashboard_Split"),
                SortOrder   = 80,
                Group       = DashboardText.Group_Layout,
                Enabled     = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_SplitCell_svg,
                Size        = OptionItemSize.Big
            };

            yield return new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name        = typeof(Insert),
                Text        = DashboardText.Label_Insert,
                ToolTip     = DashboardText.Tooltip_Insert,
                RichTooltip = new RichTooltip(DashboardText.Label_Insert, DashboardText.Tooltip_Insert, "T_Dashboard_Insert"),
                SortOrder   = 90,
                Group       = DashboardText.Group_Layout,
                Enabled     = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_InsertCell_svg,
                Size        = OptionItemSize.Big
            };

            // Delete and Equalize start disabled.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name        = typeof(Delete),
                Text        = DashboardText.Label_DeleteSelectedCells,
                ToolTip     = DashboardText.ToolTip_DeleteSelectedCells,
                RichTooltip = new RichTooltip(DashboardText.Label_DeleteSelectedCells, DashboardText.ToolTip_DeleteSelectedCells, "T_Dashboard_DeleteSelectedCells"),
                SortOrder   = 100,
                Group       = DashboardText.Group_Layout,
                Enabled     = false,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_DeleteSelectedCells_svg,
                Size        = OptionItemSize.Big
            };

            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name         = typeof(Equalize),
                Text         = DashboardText.Label_Equalize,
                ToolTip      = DashboardText.ToolTip_Equalize,
                RichTooltip  = new RichTooltip(DashboardText.Label_Equalize,DashboardText.ToolTip_Equalize_Content, "T_Dashboard_Equalize"),
                SortOrder    = 110,
                Group        = DashboardText.Group_Layout,
                Enabled      = false,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_EqualizeCells_svg,
                Size         = OptionItemSize.Big
            };

            // Seeds the spin edit from the theme's cell content padding. The theme string is
            // parsed by System.Web.UI.WebControls.Unit, and its double Value is cast to int, so
            // "8px" gives 8; a string that Unit cannot parse makes the constructor throw. The
            // allowed range is 0 to 200.
            yield return new SpinEdit(EventHandlerLocation.Client)
            {
                Name           = typeof(CellPadding),
                ToolTip        = DashboardText.ToolTip_CellPadding,
                RichTooltip    = new RichTooltip(DashboardText.ToolTip_CellPadding_Title, DashboardText.ToolTip_CellPadding, "T_Dashboard_CellPadding"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_CellPadding_svg,
                SortOrder      = 120,
                Group          = DashboardText.Group_Layout,
                Size           = OptionItemSize.Small,
                Row            = RibbonItemRow.Top,
                Minimum        = 0,
                Maximum        = 200,
                IntegerOnly    = true,
                NumericValue   = (int)new Unit(file.ThemeManager[ThemeComponents.CommonComponents.Dashboards.Cell.ContentPadding]).Value
            };

            // Like padding, but read from the theme's cell spacing, with a minimum of 3, so
            // spacing cannot be lowered below 3 here.
            yield return new SpinEdit(EventHandlerLocation.Client)
            {
                Name           = typeof(CellSpacing),
                ToolTip        = DashboardText.ToolTip_CellSpacing,
                RichTooltip    = new RichTooltip(DashboardText.ToolTip_CellSpacing_Title, DashboardText.ToolTip_CellSpacing, "T_Dashboard_CellSpacing"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_CellSpacing_svg,
                SortOrder      = 130,
                Group          = DashboardText.Group_Layout,
                Size           = OptionItemSize.Small,
                Row            = RibbonItemRow.Bottom,
                Minimum        = 3,
                Maximum        = 200,
                IntegerOnly    = true,
                NumericValue   = (int)new Unit(file.ThemeManager[ThemeComponents.CommonComponents.Dashboards.Cell.Spacing]).Value
            };
        }

        /// <summary>
        /// Cell and display items are yielded in this fixed order, but their sort orders are not
        /// ascending: image display (160) comes after the centering pair (190, 191). Transparency
        /// is a bare slider in the new UI and a drop-down holding the slider in the old one.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> DesignCell()
        {
            yield return RenameCellButton();
            yield return ClearContentsButton();
            yield return CenterHorizontallyButton();
            yield return CenterVerticallyButton();
            yield return ImageDisplayItem();
            yield return this._profile.IsUsingNewUI()
                ? BackgroundTransparencySlider(this._profile)
                : BackgroundTransparencyItem(this._profile);
            yield return ShowSlicersInlineItem();
        }

        /// <summary>
        /// Server-side rename, handled through Ribbon_RenameCell in GetPostbackActions; it starts
        /// disabled.
        /// </summary>
        private static RibbonItem RenameCellButton()
        {
            return new RibbonItem(EventHandlerLocation.Server)
            {
                Name        = typeof(RenameCell),
                Text        = DashboardText.Label_RenameCell,
                ToolTip     = DashboardText.ToolTip_RenameCell,
                RichTooltip = new RichTooltip(DashboardText.ToolTip_RenameCell_Title, DashboardText.ToolTip_RenameCell, "T_Dashboard_RenameCell"),
                SortOrder   = 140,
                Group       = DashboardText.Group_Cell,
                Enabled     = false,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg,
                Size        = OptionItemSize.Big
            };
        }

        /// <summary>
        /// Client-side clear, mapped to onClearContentsClick; it starts disabled.
        /// </summary>
        private static RibbonItem ClearContentsButton()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name            = typeof(ClearCellContents),
                Text            = DashboardText.Label_ClearContents,
                ToolTip         = DashboardText.ToolTip_ClearContents,
                RichTooltip     = new RichTooltip(DashboardText.ToolTip_ClearContents_Title, DashboardText.ToolTip_ClearContents, "T_Dashboard_ClearContents"),
                SortOrder       = 150,
                Group           = DashboardText.Group_Cell,
                Enabled         = false,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_ClearSelectedCells_svg,
                Size            = OptionItemSize.Big
            };
        }

        /// <summary>
        /// Command toggle for horizontal centering, sent as CenterCellHorizontallyCommand, on the
        /// top row at 190 above the vertical toggle.
        /// </summary>
        private static PelvazoOptionItemBase CenterHorizontallyButton()
        {
            return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                Name        = typeof(CenterHorizontally),
                CommandTypeName = nameof(CenterCellHorizontallyCommand),
                Text        = DashboardText.Label_CenterHorizontally,
                ToolTip     = DashboardText.Tooltip_CenterHorizontally,
                RichTooltip = new RichTooltip(DashboardText.Tooltip_CenterHorizontally_Title, DashboardText.Tooltip_CenterHorizontally, "T_Dashboard_CenterHorizontally"),
                SortOrder   = 190,
                Group       = DashboardText.Group_Cell,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_CenterHorizontally_svg,
                Size        = OptionItemSize.Small,
                Row         = RibbonItemRow.Top,
            };
        }

        /// <summary>
        /// Command toggle for vertical centering, sent as CenterCellVerticallyCommand, on the
        /// bottom row at 191.
        /// </summary>
        private static PelvazoOptionItemBase CenterVerticallyButton()
        {
            return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                Name        = typeof(CenterVertically),
                CommandTypeName = nameof(CenterCellVerticallyCommand),
                Text        = DashboardText.Label_CenterVertically,
                ToolTip     = DashboardText.Tooltip_CenterVertically,
                RichTooltip = new RichTooltip(DashboardText.Tooltip_CenterVertically_Title, DashboardText.Tooltip_CenterVertically, "T_Dashboard_CenterVertically"),
                SortOrder   = 191,
                Group       = DashboardText.Group_Cell,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_CenterVertically_svg,
                Size        = OptionItemSize.Small,
                Row         = RibbonItemRow.Bottom,
            };
        }

        /// <summary>
        /// Yields the palette only when the factory produced one, then the background and
        /// foreground color buttons in all cases.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> CellColorButtons(Resources.Dashboards.Dashboard resourceInstance)
        {
            var colorPalette = this.ColorPaletteItem(resourceInstance);
            if (colorPalette != null)
            {
                yield return colorPalette;
            }

            yield return this.BackgroundColorButton();
            yield return this.ForegroundColorButton();
        }

        /// <summary>
        /// Public so other controls can build the same palette with their own owner id. A null from
        /// the factory is returned unchanged. Otherwise the palette gets sort order 170 and a
        /// "None" entry in front of the factory's entries.
        /// </summary>
        public RibbonItem ColorPaletteItem(Resources.Dashboards.Dashboard resourceInstance, string ownerId = null)
        {
            var colorPalette = this._colorPaletteFactory.Create(
                typeof(ColorPalette),
                DashboardText.Group_Display,
                typeof(CellColorSchemeCommand),
                resourceInstance,
                ownerId);

            if (colorPalette != null)
            {
                colorPalette.SortOrder = 170;
                // The argument is built before Insert runs, so DefaultColorPaletteItem sees only
                // the factory's entries when it sets its own Checked state.
                colorPalette.Items.Insert(0, DefaultColorPaletteItem(ownerId, resourceInstance, colorPalette.Items));
            }
            
            return colorPalette;
        }

        /// <summary>
        /// The "None" palette entry: an empty Theme and Guid.Empty as both Value and IdSuffix, sent
        /// with CellColorSchemeCommand. Checked comes from otherOptions.None applied to each
        /// entry's Checked flag.
        /// </summary>
        private static RibbonItem DefaultColorPaletteItem(string ownerId, Resources.Dashboards.Dashboard resourceInstance, IReadOnlyCollection<PelvazoOptionItemBase> otherOptions)
        {
            return new ColorThemeMenuItem(EventHandlerLocation.Command, new Theme(), resourceInstance)
            {
                Name            = typeof(ChangeCellColorScheme),
                CommandTypeName = nameof(CellColorSchemeCommand),
                Text            = DashboardText.Label_None,
                IdSuffix        = Guid.Empty.ToString(),
                Value           = Guid.Empty.ToString(),
                OwnerId         = ownerId,
                ToolTip         = DashboardText.Tooltip_None,
                Group           = DashboardText.Group_Display,
                Enabled         = true,
                Size            = OptionItemSize.VerySmall,
                SortOrder       = 0,
                Checked         = otherOptions.None(i => i.Checked)
            };
        }

        /// <summary>
        /// Background color button starting from "transparent" and using the current theme. In the
        /// new UI it has an icon name and a label; in the old UI both are null and it shows the
        /// generated 32-pixel fill image built with the variable color parameter. It sits on the
        /// top row at 171.
        /// </summary>
        private ColorButton BackgroundColorButton()
        {
            var file = this.GetController();
            return new ColorButton(EventHandlerLocation.Command, file.ThemeManager, "transparent")
            {
                Name            = typeof(BackgroundColor),
                CommandTypeName = nameof(CellBackgroundColorCommand),
                SortOrder       = 171,
                IconName        = this._profile.IsUsingNewUI() ? IconNames.BackgroundColor : null,
                ImageUrl        = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingFillColor.xaml",
                                                                        new UrlParameter("Size", "32"),
                                                                        ColorButton.VariableColorParameter),
                ToolTip         = DashboardText.Tooltip_BackgroundColor,
                RichTooltip     = new RichTooltip(DashboardText.Tooltip_BackgroundColor_Title, DashboardText.Tooltip_BackgroundColor, "T_Dashboard_BackgroundColor"),
                Group           = DashboardText.Group_Display,
                Enabled         = true,
                Size            = OptionItemSize.Small,
                Row             = RibbonItemRow.Top,
                Text            = this._profile.IsUsingNewUI() ? DashboardText.Label_BackgroundColor : null,
            };
        }

        /// <summary>
        /// Same as the background button, but for text color, sent as CellForegroundColorCommand,
        /// on the bottom row at 172.
        /// </summary>
        private ColorButton ForegroundColorButton()
        {
            var file = this.GetController();
            return new ColorButton(EventHandlerLocation.Command, file.ThemeManager, "transparent")
            {
                Name            = typeof(ForegroundColor),
                CommandTypeName = nameof(CellForegroundColorCommand),
                SortOrder       = 172,
                IconName        = this._profile.IsUsingNewUI() ? IconNames.ForegroundColor : null,
                ImageUrl        = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingFontColor.xaml",
                                                                        new UrlParameter("Size", "32"),
                                                                        ColorButton.VariableColorParameter),
                ToolTip         = DashboardText.Tooltip_ForegroundColor,
                RichTooltip     = new RichTooltip(DashboardText.Tooltip_ForegroundColor_Title, DashboardText.Tooltip_ForegroundColor, "T_Dashboard_ForegroundColor"),
                Group           = DashboardText.Group_Display,
                Enabled         = true,
                Size            = OptionItemSize.Small,
                Row             = RibbonItemRow.Bottom,
                Text            = this._profile.IsUsingNewUI() ? DashboardText.Label_ForegroundColor : null
            };
        }

        /// <summary>
        /// Builds one entry per available color scheme, sorted by scheme name, then adds the
        /// Default entry. Append comes after OrderBy, so Default is always last: schemes "Ocean"
        /// and "Autumn" give Autumn, Ocean, Default. ToList builds the entries once, so repeated
        /// enumeration returns the same instances.
        /// </summary>
        public static IEnumerable<RibbonItem> CellColorThemeItems(string ownerId = null)
        {
            var themeCollection = ThemeHelper.AvailableColorSchemes
                .Select(c => CreateCellColorSchemeItem(c, ownerId))
                .OrderBy(c => c.Text)
                .Append(DefaultCellColorSchemeItem(ownerId));

            return themeCollection.ToList();
        }

        /// <summary>
        /// The scheme id is used both as the value sent to CellColorSchemeCommand and as the id
        /// suffix, so each entry's id follows its scheme.
        /// </summary>
        private static RibbonItem CreateCellColorSchemeItem(Theme colorScheme, string ownerId)
        {
            return new RibbonItem(EventHandlerLocation.Command)
            {
                Name            = typeof(ChangeCellColorScheme),
                CommandTypeName = nameof(CellColorSchemeCommand),
                Value           = colorScheme.Id.ToString(),
                IdSuffix        = colorScheme.Id.ToString(),
                OwnerId         = ownerId,
                Text            = colorScheme.Name.Value,
                ToolTip         = colorScheme.Name.Value,
                Group           = UserControlText.Group_Cell,
                Enabled         = true,
                Size            = OptionItemSize.Small
            };
        }

        /// <summary>
        /// Uses Guid.Empty as value and suffix and the same command as DefaultColorPaletteItem,
        /// labeled "Default" and placed in the Cell group.
        /// </summary>
        private static RibbonItem DefaultCellColorSchemeItem(string ownerId)
        {
            return new RibbonItem(EventHandlerLocation.Command)
            {
                Name            = typeof(ChangeCellColorScheme),
                CommandTypeName = nameof(CellColorSchemeCommand),
                Text            = ControlText.Label_Default,
                IdSuffix        = Guid.Empty.ToString(),
                Value           = Guid.Empty.ToString(),
                OwnerId         = ownerId,
                ToolTip         = DashboardText.Tooltip_DefaultCellColorScheme,
                Group           = UserControlText.Group_Cell,
                Enabled         = true,
                Size            = OptionItemSize.Small,
                SortOrder       = 0
            };
        }

        /// <summary>
        /// Image display drop-down at sort order 160, with no entries of its own; the static
        /// ImageDisplayItems method builds the entries for a given owner id.
        /// </summary>
        private static RibbonItem ImageDisplayItem()
        {
            return new DropDown
            {
                Name             = typeof(OptionItemTypes.Cell.ImageDisplay),
                Text             = DashboardText.Label_ImageDisplay,
                ToolTip          = DashboardText.Tooltip_ImageDisplay,
                RichTooltip      = new RichTooltip(DashboardText.Tooltip_ImageDisplay_Title, DashboardText.Tooltip_ImageDisplay, "T_Dashboard_ImageDisplay"),
                SortOrder        = 160,
                Group            = DashboardText.Group_Display,
                Enabled          = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_FixedSize_svg,
                Size             = OptionItemSize.Big
            };
        }

        /// <summary>
        /// Old-UI transparency control. The collection initializer adds the slider to the
        /// drop-down's existing Items collection instead of replacing it.
        /// </summary>
        private static RibbonItem BackgroundTransparencyItem(IOrganizationScopedProfile profile)
        {
            return new DropDown
            {
                Name             = typeof(BackgroundTransparency),
                Text             = DashboardText.Label_Transparency,
                ToolTip          = DashboardText.Tooltip_Transparency,
                RichTooltip      = new RichTooltip(DashboardText.Label_Transparency, DashboardText.Tooltip_Transparency, "T_Dashboard_Transparency"),
                SortOrder        = 200,
                Group            = DashboardText.Group_Display,
                Enabled          = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_BackgroundTransparency_svg,
                Items            = { BackgroundTransparencySlider(profile) },
                Size             = OptionItemSize.Big
            };
        }

        /// <summary>
        /// Slider from 0 to 100 that starts at 0, shows its value and sends
        /// CellBackgroundTransparencyCommand. It has a text label only in the new UI, where it is
        /// placed directly in the ribbon.
        /// </summary>
        private static RibbonItem BackgroundTransparencySlider(IOrganizationScopedProfile profile)
        {
            return new ActionSlider(EventHandlerLocation.Command)
            {
                Name             = typeof(BackgroundTransparency),
                CommandTypeName  = nameof(CellBackgroundTransparencyCommand),
                IdSuffix         = "Slider",
                NumericValue     = 0,
                Minimum          = 0,
                Maximum          = 100,
                DisplayValue     = true,
                Text             = profile.IsUsingNewUI() ? DashboardText.Label_BackgroundTransparency : null,
                ToolTip          = DashboardText.Tooltip_Transparency,
                RichTooltip      = new RichTooltip(DashboardText.Label_Transparency, DashboardText.Tooltip_Transparency, "T_Dashboard_Transparency"),
                SortOrder        = 200,
                Group            = DashboardText.Group_Display,
                Enabled          = true,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_BackgroundTransparency_svg
            };
        }

        /// <summary>
        /// Command toggle for showing slicers inline, sent as CellShowSlicersInlineCommand at sort
        /// order 210, the last cell item.
        /// </summary>
        private static RibbonItem ShowSlicersInlineItem()
        {
            return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                Name            = typeof(ShowSlicersInline),
                CommandTypeName = nameof(CellShowSlicersInlineCommand),
                Text            = ResourceControlText.Label_ShowSlicersInline,
                ToolTip         = DashboardText.Tooltip_ShowSlicersInline,
                RichTooltip     = new RichTooltip(DashboardText.Tooltip_ShowSlicersInline_Title, DashboardText.Tooltip_ShowSlicersInline, "T_ShowSlicersInline"),
                SortOrder       = 210,
                Group           = DashboardText.Group_Display,
                Enabled         = true,
                ImageContentPath = PortalContent.Images_ShowSlicersInline_svg,
                Size            = OptionItemSize.Big
            };
        }

        /// <summary>
        /// Lazy iterator: sortOrder restarts at 0 on each enumeration, and post-increment gives 0
        /// to 5 in ImageDisplayOrdering order. Text and tooltip are looked up by key from the value
        /// name, for example "ImageDisplay_Tile" and "ImageDisplay_Tile_Desc";
        /// ResourceManager.GetString returns null when a key is missing.
        /// </summary>
        public static IEnumerable<RibbonItem> ImageDisplayItems(string ownerId)
        {
            int sortOrder = 0;
            foreach (Resources.Dashboards.ImageDisplay value in ImageDisplayOrdering())
            {
                yield return new RibbonItem(EventHandlerLocation.Command)
                {
                    CommandTypeName = nameof(CellImageDisplayCommand),
                    Name            = typeof(OptionItemTypes.Cell.ImageDisplay),
                    OwnerId         = ownerId,
                    IdSuffix        = value.ToString(),
                    SortOrder       = sortOrder++,
                    Value           = value.ToValueString(),
                    Text            = DashboardText.ResourceManager.GetString("ImageDisplay_" + value),
                    ToolTip         = DashboardText.ResourceManager.GetString($"ImageDisplay_{value}_Desc"),
                    Group           = DashboardText.Group_Display,
                    Enabled         = true,
                    Size            = OptionItemSize.VerySmall
                };
            }
        }

        /// <summary>
        /// Fixes the menu order of the six image display options, independent of the enum's
        /// declaration order.
        /// </summary>
        private static IEnumerable<Resources.Dashboards.ImageDisplay> ImageDisplayOrdering()
        {
            yield return Resources.Dashboards.ImageDisplay.Automatic;
            yield return Resources.Dashboards.ImageDisplay.Stretch;
            yield return Resources.Dashboards.ImageDisplay.Center;
            yield return Resources.Dashboards.ImageDisplay.Tile;
            yield return Resources.Dashboards.ImageDisplay.NoRepeat;
            yield return Resources.Dashboards.ImageDisplay.Monochrome;
        }

        /// <summary>
        /// Order matters: BuildPredefinedSizeItems turns the position into id suffix and sort
        /// order, so CurrentSize is entry 0 and PhoneLandscape entry 6; inserting a size here
        /// renumbers those after it.
        /// </summary>
        private static readonly IEnumerable<PredefinedSize> PredefinedFixedSizes = new List<PredefinedSize>
        {
            PredefinedSize.CurrentSize,
            PredefinedSize.Desktop,
            PredefinedSize.DesktopWide,
            PredefinedSize.TabletPortrait,
            PredefinedSize.TabletLandscape,
            PredefinedSize.PhonePortrait,
            PredefinedSize.PhoneLandscape
        };

        /// <summary>
        /// Minimum sizes offered for FitToScreen: None at index 0 and CurrentSize at index 1.
        /// </summary>
        private static readonly IEnumerable<PredefinedSize> PredefinedMinimumSizes = new List<PredefinedSize>
        {
            PredefinedSize.None,
            PredefinedSize.CurrentSize
        };
    }
}
