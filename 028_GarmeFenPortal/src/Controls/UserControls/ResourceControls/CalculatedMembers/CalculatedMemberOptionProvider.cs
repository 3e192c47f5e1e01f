/*
 * Builds the Home ribbon tab for the calculated member editor and maps each option type to the
 * view handler that receives its postback. Init pulls the legacy deploy flag and the organization
 * profile from the control state pocket. It must run before GetItems, because RibbonTabHome
 * dereferences both fields. Number-format, display-folder and calculation-order items appear only
 * when the profile enables the new design panel. The prompt-on-import item is always added. Each
 * builder reads its current value from ResourceInstance, which resolves the member from the state
 * pocket on every access.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.RibbonHelpers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.OptionItemTypes.TableFormatting;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Presentation;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using static Pelvazo.Olap.NumberFormatSupport;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using OptionText = GarmeFen.Portal.Controls.ControlText;
using ExpressionTemplateText = GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText;
using PresetExpressionTemplateText = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers
{
	[Serializable]
	public class CalculatedMemberOptionProvider : ControlOptionProvider<CalculatedMemberView> {
		/// <summary>
		/// Panel row keys that lay the number-style items out in two rows. Format and display units
		/// share the first row, and decimal places and currency share the second.
		/// </summary>
		private const string NumberFormatRow = "NumberFormat";
		private const string NumberFormatDetailsRow = "NumberFormatDetails";

		private LegacyDeployToCube _legacyDeployToCube;
		private IOrganizationScopedProfile _profile;

		public CalculatedMemberOptionProvider() : base() { }

		protected CalculatedMemberOptionProvider(SerializationInfo info, StreamingContext context) : base(info, context) { }


		protected override void Init() {
			base.Init();
			// Both dependencies are resolved from the state pocket under the control's key. If the
			// callback never runs, both fields stay null and RibbonTabHome throws on its first
			// use.
			FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<LegacyDeployToCube, IOrganizationScopedProfile>((legacyDeployToCube, profile) => {
				_legacyDeployToCube = legacyDeployToCube;
				_profile = profile;
			});
		}

		protected override IEnumerable<PelvazoOptionItemBase> GetItems() {
			yield return RibbonTabHome();
		}

		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions() {
			// Nothing is mapped for controller actions, so every option here is handled through
			// the postback mappings below.
			yield break;
		}

		/// <summary>
		/// Each mapping is matched by type to the Name an item sets. For example, the spin edit
		/// named typeof(DecimalPlaces) reaches DecimalPlaces_Changed. Renaming an item's type
		/// without updating its mapping detaches its handler.
		/// </summary>
		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(CalculatedMemberView control) {	
			yield return new PelvazoOptionItemMapping(typeof(NumberFormat), control.NumberFormat_Changed);
			yield return new PelvazoOptionItemMapping(typeof(DisplayUnits), control.DisplayUnits_Changed);
			yield return new PelvazoOptionItemMapping(typeof(DecimalPlaces), control.DecimalPlaces_Changed);
			yield return new PelvazoOptionItemMapping(typeof(CurrencySymbol), control.CurrencySymbol_Changed);
			yield return new PelvazoOptionItemMapping(typeof(CustomNumberFormat), control.CustomNumberFormat_Changed);
			yield return new PelvazoOptionItemMapping(typeof(RedNegativesFormat), control.RedNegativesFormat_Changed);
			yield return new PelvazoOptionItemMapping(typeof(DisplayFolder), control.DisplayFolder_Changed);
			yield return new PelvazoOptionItemMapping(typeof(CalculationOrder), control.CalculationOrder_Changed);
			yield return new PelvazoOptionItemMapping(typeof(PromptOnImport), control.PromptOnImport_Action);
			yield return new PelvazoOptionItemMapping(typeof(DeployByDefault), control.DefaultDeployAction_Action);
		}

		private RibbonItem RibbonTabHome() {
			var home = Home.CreateOptionItem();

			if (_profile.Options.IsUsingNewCalcMemberDesignPanel()) {
				home.Items.Add(NumberFormatCombo());
				home.Items.Add(DisplayUnitOption());
				home.Items.Add(DecimalPlacesSpinEdit());
				home.Items.Add(CurrencyFormatCombo());

				// Custom sections and red negatives are each gated by their own profile option, on
				// top of the new-panel check.
				if (_profile.Options.IsUsingSectionsForNumberFormatting()) {
					home.Items.Add(CustomFormatSections());
				}

				if (_profile.Options.IsUsingRedNegativeNumberFormatting()) {
					home.Items.Add(RedNegatives());
				}

				home.Items.Add(DisplayFolder());
				home.Items.Add(CalculationOrderCombo());
			}

			var promptOnImportItem = RibbonPelvazoCalculationHelper.BuildPromptOnImportItem();
			// The checkbox state is seeded from the member, so the ribbon reflects the saved
			// setting on each rebuild.
			promptOnImportItem.Checked = ResourceInstance.PromptOnImport;
			home.Items.Add(promptOnImportItem);

			// The deploy item is added only when the legacy deploy setting is on, independent of
			// the new design panel.
			if (_legacyDeployToCube.Value) {
				home.Items.Add(RibbonPelvazoCalculationHelper.BuildDeployableItem(ResourceInstance));
			}

			return home;
		}

		private ClientControls.Ribbon.ComboBox NumberFormatCombo() {
			var numberFormat = RibbonNumberFormatComboHelper.CreateNumberFormatCombo(EventHandlerLocation.Server, typeof(NumberFormat), OptionText.Label_NumberFormat, ResourceInstance.NumberFormat, _profile);

			// The helper already receives the number format, but Value is overwritten with the
			// display text the pivot table provider derives from the same format and profile.
			numberFormat.Value = PivotTableOptionProvider.GetNumberFormatText(ResourceInstance.NumberFormat, _profile);
			numberFormat.Group = UserControlText.Group_NumberStyle;
			numberFormat.PanelRow = NumberFormatRow;
			// Within NumberFormatRow the format combo has flex 3 against flex 2 for display units.
			numberFormat.PanelRowFlex = 3;
			numberFormat.RichTooltip = new RichTooltip(ControlText.Label_NumberFormat, CalculatedMemberText.Tooltip_NumberFormat, "T_CalculatedMember_NumberFormat");

			return numberFormat;
		}

		private ClientControls.Ribbon.DropDown DisplayUnitOption() {
			var displayUnits = RibbonNumberFormatComboHelper.CreateDisplayUnitFormatOption(EventHandlerLocation.Server, typeof(DisplayUnits), ResourceInstance.NumberFormat, _profile);

			displayUnits.Text = ControlText.Label_DisplayUnits;
			displayUnits.Group = UserControlText.Group_NumberStyle;
			displayUnits.PanelRow = NumberFormatRow;
			displayUnits.PanelRowFlex = 2;
			displayUnits.RichTooltip = new RichTooltip(CalculatedMemberText.Tooltip_DisplayUnits_Title, CalculatedMemberText.Tooltip_DisplayUnits, "T_CalculatedMember_DisplayUnits");

			return displayUnits;
		}

		/// <summary>
		/// Decimal places are limited to 0–100. The control is disabled rather than hidden when the
		/// current format does not support decimal formatting, so it still shows the stored digit
		/// count.
		/// </summary>
		private ClientControls.Ribbon.SpinEdit DecimalPlacesSpinEdit() {
			return new ClientControls.Ribbon.SpinEdit(EventHandlerLocation.Server) {
				Name = typeof(DecimalPlaces),
				ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_DecimalDigit_svg,
				Group = UserControlText.Group_NumberStyle,
				PanelRow = NumberFormatDetailsRow,
				RichTooltip = new RichTooltip(CalculatedMemberText.Tooltip_DecimalPlaces_Title, CalculatedMemberText.Tooltip_DecimalPlaces, "T_CalculatedMember_DecimalPlaces"),
				Minimum = 0,
				Maximum = 100,
				NumericValue = ResourceInstance.NumberFormat.NumberDecimalDigits,
				Enabled = (ResourceInstance.NumberFormat).SupportsDecimalFormatting(),
				Width = "5em",
			};
		}

		private ClientControls.Ribbon.ComboBox CurrencyFormatCombo() {
			var dropDown = RibbonNumberFormatComboHelper.CreateCurrencyFormatCombo(EventHandlerLocation.Server, typeof(CurrencySymbol), null, ResourceInstance.NumberFormat, _profile);

			dropDown.Group = UserControlText.Group_NumberStyle;
			dropDown.PanelRow = NumberFormatDetailsRow;
			dropDown.RichTooltip = new RichTooltip(CalculatedMemberText.Tooltip_CurrencySymbol_Title, CalculatedMemberText.Tooltip_CurrencySymbol, "T_CalculatedMember_CurrencySymbol");
			// Like the decimal spin edit, the currency combo stays visible but disabled when the
			// format does not support a currency symbol.
			dropDown.Enabled = ResourceInstance.NumberFormat.SupportsCurrencySymbol();

			return dropDown;
		}

		/// <summary>
		/// The sections editor is hidden unless the format type is Custom. Its Value is always
		/// filled from CustomFormat, so switching to Custom shows the stored text.
		/// </summary>
		private ClientControls.Ribbon.CustomNumberFormat CustomFormatSections() {
			return new ClientControls.Ribbon.CustomNumberFormat(EventHandlerLocation.Server) {
				Name = typeof(CustomNumberFormat),
				Group = UserControlText.Group_NumberStyle,
				Accelerator = "n",
				Hidden = ResourceInstance.NumberFormat.FormatType != Pelvazo.Olap.NumberFormatType.Custom,
				Value = ResourceInstance.NumberFormat.CustomFormat,
			};
		}

		private ToggleRibbonButton RedNegatives() {
			return new ToggleRibbonButton(EventHandlerLocation.Server) {
				Name = typeof(RedNegativesFormat),
				Group = UserControlText.Group_NumberStyle,
				Text = PivotTableText.Label_RedNegatives,
				ToolTip = PivotTableText.Tooltip_RedNegatives,
				RichTooltip = new RichTooltip(PivotTableText.Tooltip_RedNegatives_Title, PivotTableText.Tooltip_RedNegatives, "T_CalculatedMember_RedNegatives"),
				Checked = ResourceInstance.NumberFormat.HasRedNegatives,
				IconName = IconNames.NegativeOne,
			};
		}

		private ClientControls.Ribbon.TextBox DisplayFolder() {
			return new ClientControls.Ribbon.TextBox(EventHandlerLocation.Server)
			{
				Name = typeof(DisplayFolder),
				Text = ControlText.Label_DisplayFolder,
				ToolTip = ControlText.ToolTip_DisplayFolder,
				RichTooltip = new RichTooltip(ControlText.Label_DisplayFolder, CalculatedMemberText.Tooltip_DisplayFolder, "T_CalculatedMember_DisplayFolder"),
				IconName = IconNames.FolderOpen,
				Group = UserControlText.Group_Options,
				Value = ResourceInstance.DisplayFolder.Value,
			};
		}

		/// <summary>
		/// A calculation order of 0 is shown as an empty string. Any other value uses
		/// ToPlainString, so the empty "None" preset and the stored value display consistently.
		/// </summary>
		private ClientControls.Ribbon.ComboBox CalculationOrderCombo()
		{
			return new ClientControls.Ribbon.ComboBox(EventHandlerLocation.Server)
			{
				Name = typeof(CalculationOrder),
				Text = ExpressionTemplateText.Label_CalculationOrder,
				ToolTip = ExpressionTemplateText.ToolTip_CalculationOrder,
				RichTooltip = new RichTooltip(ExpressionTemplateText.Label_CalculationOrder,
					ExpressionTemplateText.ToolTip_CalculationOrder, "T_CalculatedMember_CalculationOrder"),
				IconName = IconNames.Sigma,
				Group = UserControlText.Group_Options,
				Value = ResourceInstance.CalculationOrder == 0
					? ""
					: ResourceInstance.CalculationOrder.ToPlainString(),
				Items = {
					new ToggleRibbonButton(EventHandlerLocation.None) {
						// The presets share the combo's Name and differ only by IdSuffix. Each is
						// created with EventHandlerLocation.None, while the combo itself uses
						// Server, and its Value is the preset's value string.
						Name = typeof(CalculationOrder),
						IdSuffix = nameof(PresetCalculationOrder.None),
						Text = "",
						Value = PresetCalculationOrder.None.ToValueString(),
					},
					new ToggleRibbonButton(EventHandlerLocation.None) {
						Name = typeof(CalculationOrder),
						IdSuffix = nameof(PresetCalculationOrder.PreAggregation),
						Text = PresetExpressionTemplateText.PresetCalculationOrder_PreAggregation,
						Value = PresetCalculationOrder.PreAggregation.ToValueString(),
					},
					new ToggleRibbonButton(EventHandlerLocation.None) {
						Name = typeof(CalculationOrder),
						IdSuffix = nameof(PresetCalculationOrder.Aggregation),
						Text = PresetExpressionTemplateText.PresetCalculationOrder_Aggregation,
						Value = PresetCalculationOrder.Aggregation.ToValueString(),
					},
					new ToggleRibbonButton(EventHandlerLocation.None) {
						Name = typeof(CalculationOrder),
						IdSuffix = nameof(PresetCalculationOrder.PostAggregation),
						Text = PresetExpressionTemplateText.PresetCalculationOrder_PostAggregation,
						Value = PresetCalculationOrder.PostAggregation.ToValueString(),
					},
				}
			};
		}

		/// <summary>
		/// Read on every access from the control state pocket, so each builder sees the member
		/// currently held for this control rather than a copy taken at construction; the cast
		/// assumes the stored reference always points at a PelvazoCalculatedMember.
		/// </summary>
		private PelvazoCalculatedMember ResourceInstance {
			get { return (PelvazoCalculatedMember)((IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite; }
		}
	}
}
