/*
 * Builds the server-side markup for an editor that fills in one template instance, and registers
 * it as an ASP.NET AJAX script control so a client object can drive it. CreateChildControls clears
 * the children and builds everything from Controller.Template: a header with name and description
 * inputs plus a caption with collapse buttons, an optional message, then a table of fields. Each
 * field is rendered by its FieldType, and advanced fields go into a collapsible options row.
 * Inputs carry FieldId attributes and a running tab index. GetScriptDescriptors then hands the
 * client the tooltip data and resource template field data, keyed by the same unique field ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Controls.UserControls.ColorPicker;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.ClientComboBox;
using GarmeFen.Resources.Themes;
using Pelvazo.Colors;
using Pelvazo.Helpers;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls
{
  /// <summary>
  /// A composite control whose children are rebuilt in CreateChildControls. Rendering also
  /// implements IScriptControl, so the page must host a ScriptManager.
  /// </summary>
  public class TemplateInstanceEditor : CompositeControl, IScriptControl
  {
    /// <summary>
    /// Passed to each DynamicColorButton created for ColorInput fields.
    /// </summary>
    private readonly IThemeManager _themeManager;
    /// <summary>
    /// Base key for the name input. It is passed through
    /// TemplateInstanceEditorController.GetUniqueFieldId before use as the control ID.
    /// </summary>
    internal const string NameControlId = "Name_10277ADC";
    internal const string DescriptionControlId = "Description_10277ADC";
    /// <summary>
    /// Attribute name written on every input, image and placeholder. Its value is the unique field
    /// id, the same key used for the ResourceTemplateFields dictionary in GetScriptDescriptors.
    /// </summary>
    private const string FieldIdKey = "FieldId";
    /// <summary>
    /// Attribute name carrying "true" or "false" on the parameter image buttons, so the client can
    /// tell numeric user-input fields apart.
    /// </summary>
    private const string IsNumericFieldKey = "IsNumericField";
    /// <summary>
    /// Set in OnInit. GetScriptDescriptors uses it to build the help link, so it is null until
    /// OnInit has run.
    /// </summary>
    private IFunctionHelpUrlBuilder _functionHelpUrlBuilder;
    /// <summary>
    /// Set in OnInit. CreateResourceTemplateFieldImageButton needs it, so image buttons can only be
    /// built after OnInit.
    /// </summary>
    private IContentUrlResolver _urlResolver;
    /// <summary>
    /// Key of the calculation order combo box in the options table. It is not a template field, but
    /// it goes through the same GetUniqueFieldId path.
    /// </summary>
    internal const string CalculationOrderKey = "CalculationOrder";
    public TemplateInstanceEditorController Controller { get; }

    /// <summary>
    /// Running tab order shared by every input the editor creates. It starts at 1 and is
    /// post-incremented per control, so the name input gets 1 and the description gets 2. Image
    /// buttons add 1000 to it, which places them after the ordinary inputs.
    /// </summary>
    private short _tabIndex = 1;

    /// <summary>
    /// Only stores its arguments. No children are built here; that waits until CreateChildControls.
    /// </summary>
    public TemplateInstanceEditor(string controlId, TemplateInstanceEditorController instanceController, IThemeManager themeManager)
    {
      _themeManager = themeManager;
      ID = controlId;
      Controller = instanceController;
    }

    /// <summary>
    /// Resolves the URL resolver and help URL builder after base initialisation. Child creation and
    /// script descriptors read these two fields later.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      FakeInjection.Construct.With<IContentUrlResolver, IFunctionHelpUrlBuilder>((urlResolver, functionHelpUrlBuilder) =>
      {
        _functionHelpUrlBuilder = functionHelpUrlBuilder;
        _urlResolver = urlResolver;
      });
    }

    /// <summary>
    /// Registers the control and its descriptors with the page's ScriptManager.
    /// ScriptManager.GetCurrent returns null when the page has none, so this step requires one to
    /// be present.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      var scriptManager = ScriptManager.GetCurrent(Page);
      scriptManager.RegisterScriptControl(this);
      scriptManager.RegisterScriptDescriptors(this);
    }

    /// <summary>
    /// Makes sure the field table exists before writing markup, even if nothing triggered child
    /// creation earlier in the lifecycle.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
      EnsureChildControls();
      base.Render(writer);
    }

    /// <summary>
    /// Writes the outer div itself instead of calling the base implementation, so WebControl
    /// attributes such as CssClass or Style set on this control are not emitted. The id must stay
    /// ClientID, because the script descriptor is bound to that same id.
    /// </summary>
    public override void RenderBeginTag(HtmlTextWriter writer)
    {
      writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
      writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
      writer.AddAttribute(HtmlTextWriterAttribute.Class, "TemplateInstanceEditor tie-enabled");
      writer.RenderBeginTag(HtmlTextWriterTag.Div);
    }

    /// <summary>
    /// Builds the form first and then asks the controller to bind placeholders. This runs after
    /// AddPlaceholderField has handed each QueryPlaceholder to Controller.PlaceholderHelper.
    /// </summary>
    protected override void CreateChildControls()
    {
      RenderForm();
      Controller.BindPlaceholders();
    }

    /// <summary>
    /// Clearing first makes a repeat call rebuild from scratch instead of appending a second copy.
    /// The resulting order is: header, optional message label, then the fields container with one
    /// main table.
    /// </summary>
    private void RenderForm()
    {
      Controls.Clear();

      // The header is the part that stays visible when the TemplateInstanceEditor is collapsed
      var headerContainer = new HtmlGenericControl("div");
      headerContainer.Attributes["class"] = "tie-header";
      Controls.Add(headerContainer);

      RenderNameAndDescription(headerContainer);

      // The message sits between the header and the fields. It is added only when the controller
      // supplies non-empty text.
      if (Controller.TemplateInstanceMessage.IsNotEmpty())
      {
        var message = new Label();
        message.Text = Controller.TemplateInstanceMessage;
        message.CssClass = "tie-message";
        Controls.Add(message);
      }

      // The fields container table which is hidden when the TemplateInstanceEditor is collapsed
      var fieldsContainer = new HtmlGenericControl("div");
      fieldsContainer.Attributes["class"] = "tie-fields";
      Controls.Add(fieldsContainer);

      // The fields table which showns fields which should be in the main view
      var table = new HtmlTable();
      fieldsContainer.Controls.Add(table);

      // Render Fields
      RenderFields(table);
    }

    /// <summary>
    /// Puts the name input and the template caption in a shared container, and puts the description
    /// input directly in the header after it. Because of this order, the name takes the first tab
    /// index and the description the next one.
    /// </summary>
    private void RenderNameAndDescription(HtmlGenericControl headerContainer)
    {
      var isNameDescriptionContainer = new HtmlGenericControl("div");
      isNameDescriptionContainer.Attributes["class"] = "tie-name-container";
      headerContainer.Controls.Add(isNameDescriptionContainer);
      var nameTextBox = AddHeaderInput(TemplateInstanceEditorController.GetUniqueFieldId(NameControlId), TemplateInfo.TypedTemplateInstance.Name.Value, "tie-name", ControlText.Label_Name);
      isNameDescriptionContainer.Controls.Add(nameTextBox);

      RenderTemplateCaption(isNameDescriptionContainer);

      // A template instance without a description gives a null value, so the input starts empty
      // and shows only its placeholder text.
      var descriptionTextBox = AddHeaderInput(TemplateInstanceEditorController.GetUniqueFieldId(DescriptionControlId), TemplateInfo.TypedTemplateInstance.Description?.Value, "tie-description", ControlText.Label_Description);
      headerContainer.Controls.Add(descriptionTextBox);
    }

    /// <summary>
    /// The caption label's Text is not HTML-encoded by Label, which is why the caption is escaped
    /// first. Double-clicking the caption toggles the editor. The expand arrow starts hidden and
    /// the collapse arrow visible, so the editor first renders expanded.
    /// </summary>
    private void RenderTemplateCaption(HtmlGenericControl headerContainer)
    {
      var templateCaptionContainer = new HtmlGenericControl("div");
      templateCaptionContainer.Attributes["class"] = "tie-caption-container";
      headerContainer.Controls.Add(templateCaptionContainer);
      var captionControl = new Label();
      captionControl.Text = Controller.Caption.EscapeForHtml();
      captionControl.CssClass = "tie-caption";
      captionControl.Attributes["ondblclick"] = $"{this.JavaScriptObjectName()}.toggleExpandCollapse();";
      templateCaptionContainer.Controls.Add(captionControl);
      // Image URLs here come from ContentUrlResolver.Instance, not from the injected _urlResolver
      // field.
      var expandButton = new HtmlImage { Src = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_ArrowDown_svg) };
      expandButton.Attributes["onclick"] = $"{this.JavaScriptObjectName()}.expand();";
      expandButton.Attributes["class"] = "expandButton";
      expandButton.Style[HtmlTextWriterStyle.Display] = "none";
      templateCaptionContainer.Controls.Add(expandButton);
      var collapseButton = new HtmlImage
      {
        Src = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_ArrowUp_svg)
      };
      collapseButton.Attributes["onclick"] = $"{this.JavaScriptObjectName()}.collapse();";
      collapseButton.Attributes["class"] = "collapseButton";
      templateCaptionContainer.Controls.Add(collapseButton);
    }

    // Adds an HTML input field to the pass header (aka. the part that stay visible when the TemplateInstanceEditor is collapsed)
    private HtmlInputText AddHeaderInput(string fieldId, string defaultValue, string cssClass, string placeholderText)
    {
      // The ID and the FieldId attribute get the same unique id. The tab index is the current
      // counter value, and the counter is incremented afterwards.
      var headerInput = new HtmlInputText
      {
        ID = fieldId,
        Attributes =
        {
          ["class"] = cssClass,
          ["TabIndex"] = (_tabIndex++).ToString(CultureInfo.InvariantCulture),
        }
      };
      headerInput.Attributes[FieldIdKey] = fieldId;
      headerInput.Attributes["placeholder"] = placeholderText;
      headerInput.Value = defaultValue;
      return headerInput;
    }

    /// <summary>
    /// Rendering happens in three steps. Non-advanced fields go into the main table. The options
    /// row is then appended below them, with advanced fields placed in its nested optionsTable.
    /// Last comes the hidden resource template field editor row. The options row is created before
    /// the advanced fields exist, so ShowHideOptions decides afterwards whether it stays visible.
    /// </summary>
    private void RenderFields(HtmlTable mainTable)
    {
      var optionsTable = new HtmlTable();
      var fieldsToRender = TemplateInfo.TypedTemplateInstance.FieldsForRendering();

      fieldsToRender.Where(sdf => sdf.Value.Advanced == false).ForEach(kv => RenderField(mainTable, optionsTable, kv));
      var optionsRow = RenderOptionsTable(mainTable, optionsTable);

      // This is a lazy query over fieldsToRender, so it is filtered again each time it is
      // enumerated: once for rendering and once inside ShowHideOptions.
      var advancedFields = fieldsToRender.Where(sdf => sdf.Value.Advanced);
      advancedFields.ForEach(kv => RenderField(mainTable, optionsTable, kv));
      ShowHideOptions(optionsTable, optionsRow, advancedFields);

      AddResourceTemplateFieldRow(mainTable);
    }

    /// <summary>
    /// Looks up the current value's position among the field's items. This index is only consumed
    /// by DropDown fields. The resource template button is offered unless the template is itself a
    /// parameter template or the field suppresses it.
    /// </summary>
    private void RenderField(HtmlTable mainTable, HtmlTable optionsTable, KeyValuePair<string, ExpressionTemplateField> field)
    {
      var currentValue = TemplateInfo.TypedTemplateInstance.GetInstanceValue(field.Key) as string;
      var currentIndex = field.Value.FieldItems.IndexOf(i => i.Value == currentValue);

      // In the first pass from RenderFields only non-advanced fields arrive, so the main table is
      // chosen. In the second pass only advanced ones arrive, so the options table is chosen.
      var outTable = field.Value.Advanced ? optionsTable : mainTable;
      AddFieldToTable(outTable, field.Key, field.Value.Name?.Value, field.Value.Description?.Value, field.Value.ExtendedDescription?.Value, field.Value.FieldType, !TemplateIsParameterTemplate && !field.Value.SuppressTemplateField, field.Value.IsNumericUserInput, field.Value.Optional, field.Value.FieldItems, currentIndex);
    }

    /// <summary>
    /// Used by callers to decide whether an instance has anything to edit. It returns false for an
    /// instance with no fields.
    /// </summary>
    public static bool HasRenderableFields(ExpressionTemplateInstance expressionTemplateInstance)
    {
      return expressionTemplateInstance.Fields.Any(kvp => expressionTemplateInstance.FieldIsRenderable(kvp.Key));
    }

    /// <summary>
    /// Keeps the options row visible when the template has a custom calculation order or at least
    /// one advanced field was rendered. In that case the calculation order combo box is appended
    /// after the advanced fields. The row starts expanded when a non-zero calculation order is
    /// stored or any advanced field already holds a value. Otherwise it starts collapsed, so
    /// filled-in options are not hidden.
    /// </summary>
    private void ShowHideOptions(HtmlTable optionsTable, HtmlTableRow optionsRow, IEnumerable<KeyValuePair<string, ExpressionTemplateField>> advancedFields)
    {
      var hasCustomCalculationOrder = TemplateInfo.TypedTemplateInstance.TemplateInstance.CustomCalculationOrder;
      if (hasCustomCalculationOrder || optionsTable.Rows.Count > 0)
      {
        if (hasCustomCalculationOrder)
        {
          AddCalculationOrderField(optionsTable);
        }
        // This cast assumes the typed instance is a NumericTemplateInstance whenever the options
        // row is kept.
        var expanded = ((NumericTemplateInstance)TemplateInfo.TypedTemplateInstance).CalculationOrder != 0 ||
                       advancedFields.Any(kv => kv.Value.Advanced && TemplateInfo.TypedTemplateInstance.GetInstanceValue(kv.Key) != null);
        optionsRow.Attributes["class"] = $"options-row {(expanded ? "expanded" : "collapsed")}";
      }
      else
      {
        // With nothing to show, the row is hidden on the server, so it produces no markup at all.
        optionsRow.Visible = false;
      }
    }

    /// <summary>
    /// Creates a row with a two-column cell plus an empty third cell, matching the caption, input
    /// and image-button layout of field rows. The label and expand-collapse icon go in the cell,
    /// followed by the nested options table at full width.
    /// </summary>
    private static HtmlTableRow RenderOptionsTable(HtmlTable table, HtmlTable optionsTable)
    {
      var optionsRow = new HtmlTableRow();
      table.Controls.Add(optionsRow);
      var optionsCell = new HtmlTableCell { ColSpan = 2 };
      optionsRow.Controls.Add(optionsCell);
      var emptyCell = new HtmlTableCell();
      optionsRow.Controls.Add(emptyCell);

      var optionsContainer = new HtmlGenericControl("div");
      optionsContainer.Attributes["class"] = "options-container";
      optionsContainer.InnerHtml = $"<span class=\"options-label\">{SettingsText.Label_Options}</span><span class=\"expand-collapse icon-16\"></span>";
      optionsCell.Controls.Add(optionsContainer);

      optionsTable.Style[HtmlTextWriterStyle.Width] = "100%";
      optionsCell.Controls.Add(optionsTable);
      return optionsRow;
    }

    private TemplateInstanceInfo TemplateInfo => Controller.Template;

    /// <summary>
    /// When the template instance is an ExpressionTemplateInstance, reads the TemplateField flag of
    /// its resource. A true value suppresses the parameter image buttons on every field.
    /// </summary>
    private bool TemplateIsParameterTemplate
    {
      get
      {
        return TemplateInfo.TypedTemplateInstance.TemplateInstance.IfIs((ExpressionTemplateInstance eti) => eti.TemplateResource.ResourceForRead.TemplateField);
      }
    }

    /// <summary>
    /// Dispatches on the field type to the matching row builder. Most builders receive the
    /// description and extended description merged by CombineDescriptions. Placeholder types
    /// receive them separately, because the extended text becomes its own row.
    /// AttributeOrHierarchyDropDown renders nothing. Any type not listed throws
    /// InvalidOperationException.
    /// </summary>
    private void AddFieldToTable(HtmlTable table, string key, string name, string description, string extendedDescription, FieldType fieldType, bool showResourceTemplateField, bool numericTemplateField, bool fieldOptional = false, IEnumerable<Item> fieldItems = null, int? selectedIndex = null)
    {
      switch (fieldType)
      {
        case FieldType.UserInput:
          AddUserInputRow(table, key, name, CombineDescriptions(description, extendedDescription), GetInitialString(key), false, showResourceTemplateField, numericTemplateField);
          break;

        case FieldType.GeneratedUserInput:
          AddGeneratedUserInputAndChildren(table, key, name, CombineDescriptions(description, extendedDescription));
          break;

        case FieldType.ColorInput:
          AddColorInputRow(table, key, name, CombineDescriptions(description, extendedDescription), GetInitialString(key));
          break;

        case FieldType.ReferenceDropDown:
        case FieldType.ReferenceMemberDropDown:
        case FieldType.ReferenceKpiPinDropDown:
          AddReferenceInputRow(table, key, name, CombineDescriptions(description, extendedDescription), fieldType, fieldOptional);
          break;

        case FieldType.GeneratedPlaceholder:
          AddGeneratedPlaceholderInputAndChildren(table, key, name, CombineDescriptions(description, extendedDescription));
          break;

        case FieldType.DropDown:
          // DropDown is the only type that requires items and a selected index. RenderField always
          // passes an index, so in practice only missing items make this throw.
          if (fieldItems == null)
          {
            throw new ArgumentException("DropDown field needs items to render", "fieldItems");
          }
          if (!selectedIndex.HasValue)
          {
            throw new ArgumentException("DropDown field needs a selected index", "selectedIndex");
          }
          AddDropDownRow(table, key, name, CombineDescriptions(description, extendedDescription), fieldOptional, fieldItems, selectedIndex.Value, null, showResourceTemplateField);
          break;

        case FieldType.RadioButtonList:
          AddRadioButtonFields(table, key, CombineDescriptions(description, extendedDescription), fieldItems);
          break;

        case FieldType.CheckBox:
          AddCheckBoxFields(table, key, name, CombineDescriptions(description, extendedDescription), showResourceTemplateField);
          break;

        case FieldType.FormulaMemberTextBox:
        case FieldType.FormulaCalculationTextBox:
        case FieldType.FormulaMemberPageTextBox:
        case FieldType.FormulaMemberSubPageTextBox:
        case FieldType.SetSupplierPlaceHolder:
        case FieldType.NumberFilterPlaceHolder:
        case FieldType.StringFilterPlaceHolder:
        case FieldType.FormulaFormatPlaceholder:
        case FieldType.GeneratedMultipleSetSupplierPlaceHolder:
        case FieldType.GeneratedMultipleNumberFilterPlaceHolder:
        case FieldType.GeneratedMultipleStringFilterPlaceHolder:
        case FieldType.MultipleSetSuppliersPlaceHolder:
        case FieldType.NamedSetFilterPlaceholder:
        case FieldType.FormulaCellColorBindingTextBox:
        case FieldType.MultipleInsertFunctionPlaceholder:
          AddPlaceholderField(table, key, name, description, extendedDescription, fieldType);
          break;

        case FieldType.AttributeOrHierarchyDropDown:
          break;

        default:
          throw new InvalidOperationException($"Unknown field type: {fieldType}");
      }
    }

    /// <summary>
    /// Convenience overload that reads from the current template instance.
    /// </summary>
    private string GetInitialString(string key, UserInputType? overrideUserInputType = null)
    {
      return GetInitialString(TemplateInfo.TypedTemplateInstance, key, overrideUserInputType);
    }

    /// <summary>
    /// Returns an empty string when the instance has no value for the key. Percentage values are
    /// scaled by 100 when either the caller overrides the type to Percentage, or the field itself
    /// is a Percentage field that is not GeneratedUserInput. The GeneratedUserInput exception keeps
    /// the parent's stored count unscaled, while its generated children pass the parent's type as
    /// the override. All other values are formatted with the portal's formatting culture.
    /// </summary>
    public static string GetInitialString(TypedTemplateInstance typedTemplateInstance, string key, UserInputType? userInputType)
    {
      var initialValue = string.Empty;
      var instanceValue = typedTemplateInstance.GetInstanceValue(key);
      var field = typedTemplateInstance.Fields.GetOrDefault(key);
      if (instanceValue != null)
      {
        if (userInputType == UserInputType.Percentage || (field != null && field.UserInputFieldType == UserInputType.Percentage && field.FieldType != FieldType.GeneratedUserInput))
        {
          // eg. 0.01 -> 1
          initialValue = (((double)instanceValue) * 100).ToString(GarmeFen.Core.Cultures.CurrentCultures.Formatting);
        }
        else
        {
          initialValue = Convert.ToString(instanceValue, GarmeFen.Core.Cultures.CurrentCultures.Formatting);
        }
      }
      return initialValue;
    }

    /// <summary>
    /// Numeric counterpart of GetInitialString, parsed with the invariant culture. For a Percentage
    /// field, a stored 0.25 returns 25. Without a stored value it falls back to the field's
    /// default, scaled the same way. With neither, it returns 0. The field must exist in Fields,
    /// since the indexer is used rather than GetOrDefault.
    /// </summary>
    public static double GetInitialDouble(TypedTemplateInstance typedTemplateInstance, string key)
    {
      var field = typedTemplateInstance.Fields[key];
      double multi = field.UserInputFieldType == UserInputType.Percentage ? 100 : 1;

      var instanceValue = typedTemplateInstance.GetInstanceValue(key);
      if (instanceValue != null)
        return multi * Convert.ToDouble(instanceValue, CultureInfo.InvariantCulture);

      var defaultValue = field.DefaultValue;
      if (defaultValue == null)
        return 0;

      return multi * Convert.ToDouble(defaultValue.Value, CultureInfo.InvariantCulture);
    }

    // eg. Final grand total x% = [placeholder for templated field]
    private static void AddResourceTemplateFieldRow(HtmlTable outerTable)
    {
      var outerMostRow = new HtmlTableRow();
      outerMostRow.Attributes["class"] = "ResourceTemplateFieldEditor";
      outerMostRow.Style[HtmlTextWriterStyle.Display] = "none";
      var outerMostCell = new HtmlTableCell { ColSpan = 2 };
      outerMostRow.Controls.Add(outerMostCell);
      var outerDiv = new HtmlGenericControl("div");
      outerDiv.Attributes["class"] = "slideDiv";
      var innerTable = new HtmlTable();
      outerDiv.Controls.Add(innerTable);
      var tableRow = new HtmlTableRow();
      innerTable.Controls.Add(tableRow);

      // name
      var tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      var captionLabel = new Label { Text = TemplateInstanceEditorText.ResourceTemplateField_Caption_Name, CssClass = "ui-form-label" };
      tableCell.Controls.Add(captionLabel);
      // ReSharper disable once RedundantAssignment
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      var inputTextbox = new HtmlInputText { Value = TemplateInstanceEditorText.ResourceTemplateField_Caption_Name };
      inputTextbox.Attributes["baseVal"] = TemplateInstanceEditorText.ResourceTemplateField_Caption_Name;
      inputTextbox.Attributes["class"] = "ResourceTemplateFieldName ui-input-box";
      inputTextbox.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Name;
      tableCell.Controls.Add(inputTextbox);

      // description
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      captionLabel = new Label { Text = TemplateInstanceEditorText.ResourceTemplateField_Caption_Description, CssClass = "ui-form-label" };
      tableCell.Controls.Add(captionLabel);
      // ReSharper disable once RedundantAssignment
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      inputTextbox = new HtmlInputText { Value = TemplateInstanceEditorText.ResourceTemplateField_Caption_Description };
      inputTextbox.Attributes["baseVal"] = TemplateInstanceEditorText.ResourceTemplateField_Caption_Description;
      inputTextbox.Attributes["class"] = "ResourceTemplateFieldDescription ui-input-box";
      inputTextbox.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Description;
      tableCell.Controls.Add(inputTextbox);

      // user input (ie. numeric) options if calculation template
      tableRow = new HtmlTableRow();
      innerTable.Controls.Add(tableRow);

      // user input type
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      captionLabel = new Label { Text = TemplateInstanceEditorText.ResourceTemplateField_Caption_UserInputType, ToolTip = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_UserInputType, CssClass = "ui-form-label" };
      tableCell.Controls.Add(captionLabel);
      // ReSharper disable once RedundantAssignment
      tableCell = new HtmlTableCell();
      tableCell.ColSpan = 3;
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      var numericInputType = new HtmlSelect();
      numericInputType.Attributes["class"] = "ResourceTemplateFieldControlType ui-input-box";
      numericInputType.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_UserInputType;
      PopulateResourceTemplateFieldControlTypes(numericInputType);
      tableCell.Controls.Add(numericInputType);

      tableRow = new HtmlTableRow();
      innerTable.Controls.Add(tableRow);

      // minimum
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      captionLabel = new Label { Text = TemplateInstanceEditorText.ResourceTemplateField_Caption_Minimum, ToolTip = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Minimum, CssClass = "ui-form-label" };
      tableCell.Controls.Add(captionLabel);
      // ReSharper disable once RedundantAssignment
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      inputTextbox = new HtmlInputText { Value = TemplateInstanceEditorText.ResourceTemplateField_Caption_Minimum};
      inputTextbox.Attributes["baseVal"] = TemplateInstanceEditorText.ResourceTemplateField_Caption_Minimum;
      inputTextbox.Attributes["class"] = "ResourceTemplateFieldMinimum ui-input-box";
      inputTextbox.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Minimum;
      tableCell.Controls.Add(inputTextbox);

      // maximum
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      captionLabel = new Label { Text = TemplateInstanceEditorText.ResourceTemplateField_Caption_Maximum, ToolTip = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Maximum, CssClass = "ui-form-label" };
      tableCell.Controls.Add(captionLabel);
      // ReSharper disable once RedundantAssignment
      tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.Attributes["class"] = "tie-template-field-numeric-only";
      inputTextbox = new HtmlInputText { Value = TemplateInstanceEditorText.ResourceTemplateField_Caption_Maximum };
      inputTextbox.Attributes["baseVal"] = TemplateInstanceEditorText.ResourceTemplateField_Caption_Maximum;
      inputTextbox.Attributes["class"] = "ResourceTemplateFieldMaximum ui-input-box";
      inputTextbox.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Maximum;
      tableCell.Controls.Add(inputTextbox);

      var buttonContainer = new HtmlGenericControl("div");
      buttonContainer.Attributes["class"] = "tie-template-field-buttons";

      // OK button
      var okButton = new HtmlButton { InnerText = TemplateInstanceEditorText.ResourceTemplateField_Caption_OK };
      okButton.Attributes["class"] = "button templateOkButton";
      okButton.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_OK;
      buttonContainer.Controls.Add(okButton);

      // Cancel button
      okButton = new HtmlButton { InnerText = TemplateInstanceEditorText.ResourceTemplateField_Caption_Cancel };
      okButton.Attributes["class"] = "button templateCancelButton";
      okButton.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Cancel;
      buttonContainer.Controls.Add(okButton);

      // Delete button
      okButton = new HtmlButton { InnerText = TemplateInstanceEditorText.ResourceTemplateField_Caption_Delete };
      okButton.Attributes["class"] = "button templateDeleteButton";
      okButton.Attributes["title"] = TemplateInstanceEditorText.ResourceTemplateField_ToolTip_Delete;
      buttonContainer.Controls.Add(okButton);

      outerDiv.Controls.Add(buttonContainer);

      outerMostCell.Controls.Add(outerDiv);
      outerTable.Controls.Add(outerMostRow);
    }

    /// <summary>
    /// Offers two control types. Each option's text is localized, and its value is the enum member
    /// name.
    /// </summary>
    private static void PopulateResourceTemplateFieldControlTypes(HtmlSelect numericInputType)
    {
      numericInputType.Items.Add(new ListItem(ResourceTemplateFieldUserInputControlType.SingleLineTextBox.GetLocalized(), ResourceTemplateFieldUserInputControlType.SingleLineTextBox.ToString()));
      numericInputType.Items.Add(new ListItem(ResourceTemplateFieldUserInputControlType.MultiLineTextBox.GetLocalized(), ResourceTemplateFieldUserInputControlType.MultiLineTextBox.ToString()));
    }

    /// <summary>
    /// Returns a cell holding two alternative icons for the same field. The "absent" icon creates a
    /// parameterized field and the "present" icon edits one. The row's templatePresent or
    /// templateAbsent class, set from IsTemplatedField, pairs with these icons' classes. Each image
    /// takes 1000 plus the counter, so with the counter at 5 the icons get 1005 and 1006 and the
    /// counter moves to 7.
    /// </summary>
    private HtmlTableCell CreateResourceTemplateFieldImageButton(string key, bool isNumericUserInput = false)
    {
      var tableCell = new HtmlTableCell();
      var img = new HtmlImage();
      img.ID = TemplateInstanceEditorController.GetUniqueFieldId(key) + "_TemplateFieldImage";
      img.Attributes["TabIndex"] = (1000 + _tabIndex++).ToPlainString();
      img.Src = _urlResolver.Create(PortalContent.Controls_QueryDesigners_TemplateInstanceEditors_Parameter_svg);
      img.Attributes["Title"] = TemplateInstanceEditorText.ToolTip_CreateAParameterizedField;
      img.Attributes["class"] = "templateFieldButton templateAbsentIcon";
      img.Attributes[FieldIdKey] = TemplateInstanceEditorController.GetUniqueFieldId(key);
      img.Attributes[IsNumericFieldKey] = isNumericUserInput ? "true" : "false";
      tableCell.Controls.Add(img);

      img = new HtmlImage {};
      img.ID = TemplateInstanceEditorController.GetUniqueFieldId(key) + "_TemplateFieldEnabledImage";
      img.Attributes["TabIndex"] = (1000 + _tabIndex++).ToPlainString();
      img.Src = _urlResolver.Create(PortalContent.Controls_QueryDesigners_TemplateInstanceEditors_ParameterEnabled_svg);
      img.Attributes["Title"] = TemplateInstanceEditorText.ToolTip_EditParameterizedField;
      img.Attributes["class"] = "templateFieldButton templatePresentIcon";
      img.Attributes[FieldIdKey] = TemplateInstanceEditorController.GetUniqueFieldId(key);
      img.Attributes[IsNumericFieldKey] = isNumericUserInput ? "true" : "false";
      tableCell.Controls.Add(img);
      return tableCell;
    }

    /// <summary>
    /// Renders a row with a caption cell and a text input, each 50% wide. The FieldId attribute
    /// matches the input ID. The row class records whether a resource template field already exists
    /// for this key on this instance.
    /// </summary>
    private void AddUserInputRow(HtmlTable table, string key, string name, string description, string defaultValue, bool addRefreshButton, bool showResourceTemplateField, bool numericTemplateField = false)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);

      tableRow.Attributes["class"] = $"normalfield {(IsTemplatedField(key, TemplateInfo.Id) ? "templatePresent" : "templateAbsent")}";

      var captionTableCell = new HtmlTableCell();
      captionTableCell.Width = "50%";
      tableRow.Controls.Add(captionTableCell);
      var captionLabel = new LiteralControl(name);

      captionTableCell.Attributes["title"] = description;
      captionTableCell.Attributes["class"] = "ui-form-label";
      captionTableCell.Controls.Add(captionLabel);

      var fieldTableCell = new HtmlTableCell();
      fieldTableCell.Width = "50%";
      tableRow.Controls.Add(fieldTableCell);
      var inputTextbox = new HtmlInputText();
      inputTextbox.ID = fieldId;
      inputTextbox.Attributes["TabIndex"] = (_tabIndex++).ToString(CultureInfo.InvariantCulture);
      inputTextbox.Attributes[FieldIdKey] = fieldId;
      inputTextbox.Attributes["class"] = "ui-input-box";
      inputTextbox.Value = defaultValue;
      inputTextbox.Style[HtmlTextWriterStyle.Width] = "100%";

      fieldTableCell.Controls.Add(inputTextbox);

      // Used by generated-field parents. The input shrinks to half width and an apply button is
      // inserted floated to the right, at position 0 so it comes before the input in the markup.
      if (addRefreshButton)
      {
        inputTextbox.Style[HtmlTextWriterStyle.Width] = "50%";
        inputTextbox.Attributes["class"] += " refreshTextbox";
        var buttonContainer = new HtmlGenericControl("div");
        buttonContainer.Style["float"] = "right";
        fieldTableCell.Controls.AddAt(0, buttonContainer);
        var refreshButton = new HtmlButton { InnerText = TemplateInstanceEditorText.Label_ApplyGeneratedFieldCount, ID = fieldId + "_refreshButton" };
        refreshButton.Attributes["title"] = TemplateInstanceEditorText.ToolTip_ApplyGeneratedFieldCount;
        refreshButton.Attributes["class"] = "button refreshButton";
        buttonContainer.Controls.Add(refreshButton);
      }

      // The third cell is added only when parameterizing is allowed, so rows without it have two
      // cells.
      if (showResourceTemplateField)
      {
        var tableCell = CreateResourceTemplateFieldImageButton(key, numericTemplateField);
        tableRow.Controls.Add(tableCell);
      }
    }

    /// <summary>
    /// Colour rows never get a parameter image button. An empty stored value leaves the picker with
    /// no selected colour; otherwise the stored cube colour is converted to an HTML colour. The
    /// client callback always returns true.
    /// </summary>
    private void AddColorInputRow(HtmlTable table, string key, string name, string description, string defaultValue)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);

      tableRow.Attributes["class"] = $"normalfield {(IsTemplatedField(key, TemplateInfo.Id) ? "templatePresent" : "templateAbsent")}";

      var captionTableCell = new HtmlTableCell();
      captionTableCell.Width = "50%";
      tableRow.Controls.Add(captionTableCell);
      var captionLabel = new LiteralControl(name);
      captionTableCell.Attributes["title"] = description;
      captionTableCell.Attributes["class"] = "ui-form-label";
      captionTableCell.Controls.Add(captionLabel);

      var fieldTableCell = new HtmlTableCell();
      fieldTableCell.Width = "50%";
      tableRow.Controls.Add(fieldTableCell);

      // The inline colour picker widget
      var colorPickerInput = new DynamicColorButton(_themeManager);
      colorPickerInput.ID = fieldId;
      colorPickerInput.ColorButton.FieldId = fieldId;
      colorPickerInput.ColorButton.ClientColorSelectedAction = "function() { return true; }";
      if (defaultValue.IsNotEmpty())
        colorPickerInput.ColorButton.SelectedColor = defaultValue.GetHtmlColorFromCubeColor();

      fieldTableCell.Controls.Add(colorPickerInput);        
    }

    /// <summary>
    /// The parent row stores how many child inputs to generate and gets the apply button. Children
    /// use keys made by appending 1 to the count. For example, key "V" with value 3 yields "V1",
    /// "V2" and "V3", with captions formatted from GeneratedUserInputFieldName. Children always
    /// offer the parameter button. They count as numeric unless the parent's user input type is
    /// String, and that type is also passed so Percentage children are scaled.
    /// </summary>
    private void AddGeneratedUserInputAndChildren(HtmlTable table, string key, string name, string description)
    {
      AddUserInputRow(table, key, name, description, GetInitialString(key), true, false);
      int fieldCount;
      if (!int.TryParse(TemplateInfo.TypedTemplateInstance.GetInstanceValue(key).ToString(), out fieldCount))
      {
        fieldCount = 4;  // we'll never need this since all fields either have a default or are populated, but can't leave it null
      }
      for (int i = 1; i <= fieldCount; i++)
      {
        AddUserInputRow(table, key + i, TemplateInfo.TypedTemplateInstance.Fields[key].GeneratedUserInputFieldName.Value.FormatWith(i), string.Empty, GetInitialString(key + i, TemplateInfo.TypedTemplateInstance.Fields[key].UserInputFieldType), false, true, TemplateInfo.TypedTemplateInstance.Fields[key].UserInputFieldType != UserInputType.String);
      }
    }

    /// <summary>
    /// Picks the candidate list by field type: set components, sets, or KPI pins. A value is
    /// matched by comparing the stored ReferenceId text with each item's Guid text. A missing value
    /// starts at index -1 for optional fields, which selects nothing, and at 0 otherwise.
    /// </summary>
    private void AddReferenceInputRow(HtmlTable table, string key, string name, string description, FieldType fieldType, bool optional)
    {
      List<Item> dropDownValues;
      if (fieldType == FieldType.ReferenceDropDown)
      {
        dropDownValues = BuildReferenceDropDownContent(TemplateInfo.GetReferenceableSetComponents());
      }
      else if (fieldType == FieldType.ReferenceMemberDropDown)
      {
        dropDownValues = BuildReferenceDropDownContent(TemplateInfo.GetReferenceableSets());
      }
      else
      {
        dropDownValues = BuildReferenceDropDownContent(TemplateInfo.GetReferenceableKpiPins());
      }

      var index = optional ? -1 : 0;

      var selectedPart = (ReferenceQueryPart)TemplateInfo.TypedTemplateInstance.GetInstanceValue(key);

      IQueryPart referencedPart = null;
      if (selectedPart != null)
      {
        index = dropDownValues.IndexOf(value => value.Value == selectedPart.ReferenceId.ToString());
        try
        {
          // Resolving the referenced part gives its current name. If resolution throws, the name
          // falls back to the stored snapshot or a generic deleted title below.
          referencedPart = selectedPart.GetBaseReference(TemplateInfo.Query.QueryParts);
        }
        catch (QueryPartDiagnosisException)
        {
          // Loading templates and reports failed if a quickTileTemplate (AKA "boxes")
          // referenced a given member. Updating one of the fields fixes it, so the
          // exception is ignored here.
        }
      }
      // Name shown for a stored reference, tried in this order: the live referenced part's name,
      // then the reference's stored name snapshot, then a generic deleted title. That title is
      // chosen by the reference's type: pin, member, or set for anything else. It only matters
      // when the stored reference is not among the dropdown items, because AddDropDownRow uses it
      // to append a "deleted reference" entry.
      var snapshotName = referencedPart != null
                         ? referencedPart.Name?.Value
                         : (selectedPart != null && selectedPart.ReferenceNameSnapshot.IsNotEmpty() ? selectedPart.ReferenceNameSnapshot.Value :
                             (selectedPart is ReferencePin ? TemplateInstanceEditorText.DeletedTitle_KpiPin :
                              (selectedPart is ReferenceMember ? TemplateInstanceEditorText.DeletedTitle_Member : TemplateInstanceEditorText.DeletedTitle_Set)));

      AddDropDownRow(table, key, name, description, optional, dropDownValues, index, selectedPart != null ? snapshotName : null, false);
    }

    /// <summary>
    /// Builds items whose values are Guid strings and whose texts are captions sorted
    /// alphabetically. Repeated captions get a counter from the second occurrence on. For example,
    /// captions Sales, Cost, Sales become Cost, Sales, "Sales (2)".
    /// </summary>
    private List<Item> BuildReferenceDropDownContent(IEnumerable<IQueryPart> queryParts)
    {
      var cubeDef = CubeDefinitionFactory.GetCubeDef(TemplateInfo.Connection);

      var displayItems = queryParts
        .Select(qp => new
        {
          qp.Guid,
          Caption = qp.GetCaption(cubeDef, TemplateInfo.Query)
        })
        .OrderBy(qp => qp.Caption)
        .GroupBy(qp => { return qp.Caption; })
        .SelectMany(g =>
        {
          return g.Select((qp, i) =>
          {
            return new Item(qp.Guid.ToString(), new LocalizableString(qp.Caption + (i == 0 ? string.Empty : string.Format(" ({0})", i + 1))), LocalizableString.Empty);
          });
        });
      return displayItems.ToList();
    }

    /// <summary>
    /// Offers three preset calculation orders, 1000, 2000 and 3000, each paired with its localized
    /// preset label and description. A stored order of 0 gives an empty current value, so no preset
    /// is checked. A stored value that matches no preset is still passed as the combo box value,
    /// but no item is checked.
    /// </summary>
    private void AddCalculationOrderField(HtmlTable table)
    {
      var dropDownValues = new List<Item>(3)
      {
        new (1000u.ToString(CultureInfo.InvariantCulture), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PreAggregation), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PreAggregation_Desc)),
        new (2000u.ToString(CultureInfo.InvariantCulture), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_Aggregation), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_Aggregation_Desc)),
        new (3000u.ToString(CultureInfo.InvariantCulture), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PostAggregation), new LocalizableString(Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PostAggregation_Desc))
      };
      var currentCalculationOrder = ((NumericTemplateInstance)TemplateInfo.TypedTemplateInstance).CalculationOrder;

      AddComboBoxRow(table, CalculationOrderKey, GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText.Label_CalculationOrderOptional, GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText.ToolTip_CalculationOrder,
        dropDownValues, currentCalculationOrder == 0 ? "" : currentCalculationOrder.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Unlike the other rows, the input here is a client-side ComboBox created through
    /// JavaScriptBootstrap, with one option per value. It gets no tab index and no parameter image
    /// button. An item is checked when its value text equals currentValue exactly.
    /// </summary>
    private void AddComboBoxRow(HtmlTable table, string key, string name, string description, IEnumerable<Item> dropDownValues, string currentValue)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      tableRow.Attributes["class"] = $"normalfield {(IsTemplatedField(key, TemplateInfo.TypedTemplateInstance.Guid) ? "templatePresent" : "templateAbsent")}";
      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);

      var captionTableCell = new HtmlTableCell();
      captionTableCell.Width = "50%";
      tableRow.Controls.Add(captionTableCell);
      var captionLabel = new LiteralControl(name);
      captionTableCell.Attributes["title"] = description;
      captionTableCell.Attributes["class"] = "ui-form-label";
      captionTableCell.Controls.Add(captionLabel);

      var fieldTableCell = new HtmlTableCell();
      fieldTableCell.Width = "50%";
      fieldTableCell.Style.Add("text-align", "right");
      tableRow.Controls.Add(fieldTableCell);

      var optionItems = new List<PelvazoOptionItem>();
      foreach (var dropDownValue in dropDownValues)
      {
        optionItems.Add(new PelvazoOptionItem()
        {
          Size = OptionItemSize.VerySmall,
          Name = typeof(ComboBoxItem),
          IdSuffix = dropDownValue.Value,
          Enabled = true,
          Text = dropDownValue.Name?.Value,
          ToolTip = dropDownValue.Description?.Value,
          Value = dropDownValue.Value,
          Checked = dropDownValue.Value == currentValue
        });
      }
      var field = new JavaScriptBootstrap()
      {
        ClientType = typeof(ComboBox),
        Options = new ComboBox()
        {
          Id = fieldId,
          Attributes = new List<string>() { fieldId },
          Items = optionItems,
          MultipleSelections = false,
          ReadOnly = false,
          Value = currentValue
        }
      };
      fieldTableCell.Controls.Add(field);
    }

    /// <summary>
    /// Renders a native select. For optional fields a blank first entry is inserted and a
    /// non-negative index is shifted by one, so index 2 becomes 3. A negative index selects
    /// nothing. In that case, if a snapshot name was given, a "deleted reference" entry with the
    /// controller's DeletedLink value is appended and selected. Otherwise nothing is marked
    /// selected, and the blank entry or the first item comes first in the list.
    /// </summary>
    private void AddDropDownRow(HtmlTable table, string key, string name, string description, bool optional, IEnumerable<Item> dropDownValues, int selectedIndex, string snapshotName, bool showResourceTemplateField)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      tableRow.Attributes["class"] = $"normalfield {(IsTemplatedField(key, TemplateInfo.TypedTemplateInstance.Guid) ? "templatePresent" : "templateAbsent")}";
      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);

      var captionTableCell = new HtmlTableCell();
      captionTableCell.Width = "50%";
      tableRow.Controls.Add(captionTableCell);
      var captionLabel = new LiteralControl(name);
      captionTableCell.Attributes["title"] = description;
      captionTableCell.Attributes["class"] = "ui-form-label";
      captionTableCell.Controls.Add(captionLabel);

      var fieldTableCell = new HtmlTableCell();
      fieldTableCell.Width = "50%";
      tableRow.Controls.Add(fieldTableCell);
      var dropDown = new HtmlSelect();
      dropDown.ID = fieldId;
      dropDown.Attributes[FieldIdKey] = fieldId;
      dropDown.Attributes["TabIndex"] = (_tabIndex++).ToString(CultureInfo.InvariantCulture);
      dropDown.Attributes["class"] = "ui-input";
      if (optional)
      {
        dropDown.Items.Add(new ListItem(string.Empty, string.Empty));
        if (selectedIndex >= 0)
        {
          selectedIndex++;
        }
      }
      foreach (var dropDownValue in dropDownValues)
      {
        var listItem = new ListItem(dropDownValue.Name?.Value, dropDownValue.Value);
        listItem.Attributes.Add("title", dropDownValue.Description?.Value);
        dropDown.Items.Add(listItem);
      }
      if (selectedIndex >= 0)
      {
        dropDown.SelectedIndex = selectedIndex;
      }
      else if (snapshotName != null)
      {
        dropDown.Items.Add(new ListItem(TemplateInstanceEditorText.DeletedReferenceTo.FormatWith(snapshotName), TemplateInstanceEditorController.DeletedLink));
        dropDown.SelectedIndex = dropDown.Items.Count - 1;
      }
      fieldTableCell.Controls.Add(dropDown);

      if (showResourceTemplateField)
      {
        var tableCell = CreateResourceTemplateFieldImageButton(key);
        tableRow.Controls.Add(tableCell);
      }
    }

    /// <summary>
    /// The parent row holds the count, as in AddGeneratedUserInputAndChildren. Each generated field
    /// with no value is first seeded with a constant FormulaMember named after its caption. Because
    /// of this, rendering writes into the template instance before the child placeholder is
    /// created.
    /// </summary>
    private void AddGeneratedPlaceholderInputAndChildren(HtmlTable table, string key, string name, string description)
    {
      AddUserInputRow(table, key, name, description, GetInitialString(key), true, false);
      foreach (var (fieldName, i) in TemplateInfo.TypedTemplateInstance.GeneratedFields(key))
      {
        var nameValue = TemplateInfo.TypedTemplateInstance.TemplateInstance.Fields[key].GeneratedUserInputFieldName.Value.FormatWith(i);
        // if no value, start off with a blank
        if (TemplateInfo.TypedTemplateInstance.GetInstanceValue(fieldName) == null)
        {
          TemplateInfo.TypedTemplateInstance.SetInstanceValue(fieldName, new FormulaMember(new Formula(FormulaType.Constant), new LocalizableString(nameValue)));
        }
        AddPlaceholderField(table, fieldName, nameValue, null, null, FieldType.GeneratedFormulaPlaceholder);
      }
    }

    /// <summary>
    /// Lays the placeholder out in a two-column cell with an inner full-width table, plus an empty
    /// third cell so rows stay aligned with rows that have image buttons. Formula fields default to
    /// the Constant resource and set-supplier fields to CustomSet. Insert-function types also get
    /// InsertFunction as a secondary template. The placeholder is registered with the controller's
    /// helper, which later takes part in BindPlaceholders.
    /// </summary>
    private void AddPlaceholderField(HtmlTable table, string key, string name, string description, string extendedDescription, FieldType fieldType)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);
      tableRow.Attributes["class"] = $"placeholderfield {(IsTemplatedField(key, TemplateInfo.Id) ? "templatePresent" : "templateAbsent")}";
      var tableCell = new HtmlTableCell();
      tableRow.Controls.Add(tableCell);
      tableCell.ColSpan = 2;
      var imageCell = new HtmlTableCell();
      tableRow.Controls.Add(imageCell);
      var innerTable = new HtmlTable();
      innerTable.Style[HtmlTextWriterStyle.Width] = "100%";
      tableCell.Controls.Add(innerTable);
      var innerTableRow = new HtmlTableRow();
      innerTable.Controls.Add(innerTableRow);
      var innerTableCell = new HtmlTableCell();
      innerTableRow.Controls.Add(innerTableCell);
      var placeholder = new QueryPlaceholder(name, description, string.Empty, false, fieldType.GetPlaceholderImagePath());
      if (fieldType.IsFormulaField())
      {
        placeholder.DefaultTemplate = Pelvazo.Query.SystemResources.Constant;
      }
      else if (fieldType == FieldType.SetSupplierPlaceHolder || fieldType == FieldType.MultipleSetSuppliersPlaceHolder)
      {
        placeholder.DefaultTemplate = Pelvazo.Query.SystemResources.CustomSet;
      }

      if (TypedQueryPlaceholder.IsInsertFunctionType(fieldType))
      {
        placeholder.SecondaryTemplate = Pelvazo.Query.SystemResources.InsertFunction;
      }

      placeholder.ID = fieldId;
      placeholder.Attributes[FieldIdKey] = fieldId;
      placeholder.AutoResize = true;
      innerTableCell.Controls.Add(placeholder);

      Controller.PlaceholderHelper.EnsureQueryPlaceholder(placeholder, fieldType, TemplateInfo.TypedTemplateInstance, key);

      // The extended description is shown as a separate row under the placeholder instead of being
      // merged into its tooltip.
      if (extendedDescription.IsNotEmpty())
      {
        var extendedDescriptionRow = new HtmlTableRow();
        extendedDescriptionRow.Cells.Add(new HtmlTableCell() { InnerText = extendedDescription });
        extendedDescriptionRow.Attributes["class"] = "tie-placeholder-desc";
        innerTable.Rows.Add(extendedDescriptionRow);
      }
    }

    // note: field items order must be guid1, guid2, guid3 or input number =1, 2, 3 to get initial value
    private void AddRadioButtonFields(HtmlTable table, string key, string description, IEnumerable<Item> fieldItems)
    {
      var selected = false;

      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);
      tableRow.Attributes["class"] = $"placeholderfield {(IsTemplatedField(key, TemplateInfo.Id) ? "templatePresent" : "templateAbsent")}";
      var tableCell = new HtmlTableCell();
      tableCell.ColSpan = 2;
      tableCell.Attributes["title"] = description;
      tableRow.Controls.Add(tableCell);
      foreach (var field in fieldItems)
      {
        var div = new HtmlGenericControl("div");
        div.Attributes["class"] = "radio-button-container";
        tableCell.Controls.Add(div);

        var radioButton = new HtmlInputRadioButton { ID = field.Value };
        radioButton.Attributes["TabIndex"] = (_tabIndex++).ToString(CultureInfo.InvariantCulture);
        radioButton.Attributes[FieldIdKey] = fieldId;
        radioButton.Attributes["class"] = "ui-input";
        radioButton.Name = fieldId;

        var label = new Label { Text = field.Name?.Value, AssociatedControlID = radioButton.ID, CssClass = "ui-form-label-inline" };

        if (TemplateInfo.TypedTemplateInstance.GetInstanceValue(key) != null)
        {
          radioButton.Checked = TemplateInfo.TypedTemplateInstance.GetInstanceValue(key).ToString() == field.Value;
        }
        else if (!selected)
        {
          radioButton.Checked = true;
          selected = true;
        }
        div.Controls.Add(radioButton);
        div.Controls.Add(label);
      }
    }

    /// <summary>
    /// The checkbox and its label sit together in the first cell, leaving the second cell empty. A
    /// stored value is converted with Convert.ToBoolean, so it accepts a bool or "true"/"false"
    /// text. With no stored value, the box stays unchecked.
    /// </summary>
    private void AddCheckBoxFields(HtmlTable table, string key, string name, string description, bool showResourceTemplateField)
    {
      var tableRow = new HtmlTableRow();
      table.Controls.Add(tableRow);

      var fieldId = TemplateInstanceEditorController.GetUniqueFieldId(key);
      tableRow.Attributes["class"] = $"placeholderfield {(IsTemplatedField(key, TemplateInfo.Id) ? "templatePresent" : "templateAbsent")}";
      var captionTableCell = new HtmlTableCell() { Width = "50%" };
      captionTableCell.Attributes["title"] = description;
      tableRow.Controls.Add(captionTableCell);
      var fieldTableCell = new HtmlTableCell() { Width = "50%" };
      tableRow.Controls.Add(fieldTableCell);
      var checkBox = new HtmlInputCheckBox();
      checkBox.ID = fieldId;
      checkBox.Attributes["TabIndex"] = (_tabIndex++).ToString(CultureInfo.InvariantCulture);
      checkBox.Attributes[FieldIdKey] = fieldId;
      checkBox.Attributes["class"] = "ui-input";

      var label = new Label { Text = name, AssociatedControlID = checkBox.ID, CssClass = "ui-form-label-inline ui-checkbox-label" };

      if (TemplateInfo.TypedTemplateInstance.GetInstanceValue(key) != null)
      {
        checkBox.Checked = Convert.ToBoolean(TemplateInfo.TypedTemplateInstance.GetInstanceValue(key), CultureInfo.InvariantCulture);
      }
      captionTableCell.Controls.Add(checkBox);
      captionTableCell.Controls.Add(label);

      if (showResourceTemplateField)
      {
        var tableCell = CreateResourceTemplateFieldImageButton(key);
        tableRow.Controls.Add(tableCell);
      }
    }

    /// <summary>
    /// True only when a resource template field exists for this exact key on the given template
    /// instance id. The same key used on another instance does not count.
    /// </summary>
    private bool IsTemplatedField(string key, Guid templateInstanceId)
    {
      return Controller.ResourceTemplateFields.Any(kv => kv.Key == key && kv.Value.TemplateInstanceId == templateInstanceId);
    }

    /// <summary>
    /// Drops missing parts and joins the rest with a blank line. For example, "A" and null give
    /// "A", while "A" and "B" give "A", a blank line, then "B".
    /// </summary>
    private static string CombineDescriptions(string description, string extendedDescription)
    {
      return new[] { description, extendedDescription }.NotNullOrEmpty().Join("\n\n");
    }

    /// <summary>
    /// The client type name equals this class's full name, and the descriptor is bound to ClientID.
    /// ResourceTemplateFields is re-keyed by unique field id, so it matches the FieldId attributes
    /// on inputs and image buttons. ToDictionary throws if two keys map to the same unique id.
    /// </summary>
    public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
    {
      var descriptor = new ExtractableScriptControlDescriptor(typeof(TemplateInstanceEditor).FullName, ClientID);
      descriptor.AddProperty("Enabled", true);
      descriptor.AddProperty("TooltipInfo", new
      {
        Title = TemplateResource.Name.Value,
        Description = TemplateResource.Description.Value,
        MoreHelpUrl = _functionHelpUrlBuilder.Build(TemplateResource),
        MoreHelpText = WebCoreText.Label_MoreHelp
      });

      descriptor.AddProperty("ResourceTemplateFields", Controller.ResourceTemplateFields.ToDictionary(
        kv => TemplateInstanceEditorController.GetUniqueFieldId(kv.Key),
        kv => new ResourceTemplateFieldInfo
        {
          Description = kv.Value.Description.Value,
          Name = kv.Value.Name.Value,
          ControlType = kv.Value.UserInputType,
          Minimum = kv.Value.Minimum,
          Maximum = kv.Value.Maximum
        }));
      yield return descriptor;
    }

    private ExpressionTemplate TemplateResource => Controller.Template.TypedTemplateInstance.TemplateResource;

    /// <summary>
    /// Registers no script files of its own.
    /// </summary>
    public IEnumerable<ScriptReference> GetScriptReferences()
    {
      yield break;
    }
  }
}
