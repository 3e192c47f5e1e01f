/*
 * Lets a user view or edit an expression template resource: its top-level properties (select and
 * with expressions, template type, default, dimension and format fields, reference and calculation
 * options) and its keyed collection of template fields, shown in a grid with an editor panel.
 * OnInitSafe builds the popups and drop-downs and chooses between a read-only summary and the
 * editor. PopulateControlValues copies the resource into the controls, UpdateResource copies them
 * back, and ProceedWithSave can block a save over an unparsable reference order. Field editing
 * flows from add or grid selection through SaveField_Clicked, an optional replace confirmation,
 * and SaveField into ResourceInstance.TemplateFields, with deletes going through a confirmation
 * popup. IsNewField, kept in StatePocket, and _ignoreSelectionChangedEvent carry state between
 * these handlers, and OnPreRenderSafe sets final visibility from the selections.
 */
using DevExpress.Web.ASPxGridView;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.UserControls.ColorPicker;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.ClientComboBox;
using GarmeFen.Portal.WebServices;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// A UI to display an Expression Template.
    /// </summary>
    public class ExpressionTemplateView : InteractiveResourceControl<ExpressionTemplate>
    {
        #region fields

        /// <summary>
        /// Both popups are created in OnInitSafe as SimpleMessageBox containers; their Closed
        /// handlers do the real work only when the user answers Yes.
        /// </summary>
        private ModalPopupContainer _confirmReplacePopup;
        private ModalPopupContainer _confirmDeletePopup;

        /// <summary>
        /// Set only around the programmatic unselect and select in PopulateTemplateFieldGridView,
        /// so TemplateFieldGridView_SelectionChanged skips that selection change instead of
        /// reloading the editor.
        /// </summary>
        private bool _ignoreSelectionChangedEvent = false;
        /// <summary>
        /// Key under which IsNewField keeps its flag in StatePocket.
        /// </summary>
        private const string _isNewKey = "IsNewField";

        protected HtmlGenericControl ExpressionTemplateEditor;
        protected HtmlImage HideExpressions;
        protected HtmlImage ShowExpressions;

        protected Label WithExpressionLabel;
        protected TextBox WithExpression;
        protected DropDownList Type;
        protected Image SelectImage;

        protected HtmlInputCheckBox WithRequired;
        protected TextBox SelectExpression;
        protected HtmlImage AdvancedHide;
        protected HtmlImage AdvancedShow;
        protected HtmlInputHidden AdvancedOptionsVisible;
        protected Label AbbreviatedNameLabel;
        protected TextBox AbbreviatedName;
        protected CheckBox SelectionType;
        protected CheckBox ReferenceTemplate;
        protected CheckBox SummaryOverLeaves;
        protected Label DefaultFieldLabel;
        protected PelvazoUpdatePanel DefaultFieldPanel;
        protected DropDownList DefaultField;
        protected HtmlTableRow DimensionFieldArea;
        protected Label DimensionFieldLabel;
        protected PelvazoUpdatePanel DimensionFieldPanel;
        protected DropDownList DimensionField;

        protected HtmlTableRow CalculationOrderArea;
        protected Label CalculationOrderLabel;
        protected HtmlTableCell CalculationOrderWrapper;
        protected JavaScriptBootstrap calculationOrderBootstrap;
        protected HiddenField CalculationOrderHiddenField;

        protected HtmlTableRow FormatStringArea;
        protected Label FormatStringLabel;
        protected TextBox FormatString;
        protected HtmlTableRow FormatFieldArea;
        protected Label FormatFieldLabel;
        protected DropDownList FormatField;
        protected HtmlTableRow ReferenceTemplateToggleTypeArea;
        protected Label ReferenceTemplateToggleTypeLabel;
        protected DropDownList ReferenceTemplateToggleType;
        protected HtmlTableRow ReferenceTemplateToggleGroupIdArea;
        protected Label ReferenceTemplateToggleGroupIdLabel;
        protected TextBox ReferenceTemplateToggleGroupId;
        protected HtmlTableRow ReferenceOrderArea;
        protected Label ReferenceOrderLabel;
        protected TextBox ReferenceOrder;
        protected RangeValidator ReferenceOrderValidator;
        protected HtmlTableRow IsHtmlArea;
        protected Label IsHtmlLabel;
        protected CheckBox IsHtml;
        protected HtmlImage FieldsHide;
        protected HtmlImage FieldsShow;
        protected PelvazoUpdatePanel TemplateFieldGridViewPanel;
        protected ASPxGridView TemplateFieldGridView;
        protected PelvazoUpdatePanel FieldButtonsPanel;
        protected Button AddField;
        protected Button deleteField;

        //ExpressionTemplateField
        protected PelvazoUpdatePanel expressionTemplateFieldPanel;
        protected HtmlGenericControl FieldArea;
        protected Label KeyLabel;
        protected TextBox KeyValue;
        protected CheckBox Optional;
        protected CheckBox ContextTimeMember;
        protected CheckBox SuppressTemplateField;
        protected Label FieldNameLabel;
        protected TextBox NameValue;
        protected TextBox DescriptionValue;
        protected TextBox ExtendedDescriptionValue;
        protected Label FieldTypeLabel;
        protected DropDownList FieldTypeList;
        protected HtmlTableRow GenerateUserInputArea;
        protected Label GenerateUserInputField;
        protected TextBox GenerateUserInput;
        protected HtmlTableRow UserInputTypeArea;
        protected Label UserInputTypeLabel;
        protected DropDownList UserInputTypeList;
        protected HtmlTableRow FieldItemInputArea;
        protected HtmlAnchor SaveFieldEntry;
        protected HtmlInputHidden FieldItemsHiddenField;
        protected HtmlTableRow DefaultValueArea;
        protected TextBox DefaultFieldValue;
        protected ColorButton DefaultColor;
        protected HtmlTableRow AttributeTypeArea;
        protected Label AttributeTypeLabel;
        protected TextBox AttributeType;
        protected HtmlTableRow MaxGeneratedFieldsArea;
        protected Label MaximumGeneratedFieldsLabel;
        protected SpinEdit MaximumGeneratedFields;
        protected Label DimensionTypeLabel;
        protected TextBox DimensionType;
        protected Label SortOrderLabel;
        protected SpinEdit SortOrder;
        protected Button fieldSave;
        protected Button fieldCancel;
        protected HtmlGenericControl ExpressionTemplateSummary;

        #endregion fields

        #region Initialization

        /// <summary>
        /// OnInit event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnInitSafe(EventArgs e)
        {
            // The base initialization runs first, before any child control is configured here.
            base.OnInitSafe(e);
            FunctionSummaryHtmlBuilder functionSummaryBuilder = null;
            IContentUrlResolver contentUrlResolver = null;

            FakeInjection.Construct.With<IUrlResolver>(
                urlResolver =>
                {
                    contentUrlResolver = new ContentUrlResolver(urlResolver);
                    functionSummaryBuilder = new FunctionSummaryHtmlBuilder(contentUrlResolver);
                });

            // The same name is sent to client script through ScriptControlDescriptor, so the
            // script can find the grid.
            TemplateFieldGridView.ClientInstanceName = FieldGridClientInstance;
            SelectImage.ImageUrl = ContentUrlResolver.Create(DefaultIconPath);

            AddField.Click += AddField_Click;
            // The save button only calls the client _saveField method and returns false, which
            // cancels the button's own form submit.
            fieldSave.OnClientClick = this.JavaScriptObjectName() + "._saveField(); return false;";
            deleteField.Click += DeleteField_Clicked;
            fieldCancel.Click += FieldCancel_Clicked;

            _confirmDeletePopup = new ModalPopupContainer
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "ConfirmDeletesPopup"
            };
            _confirmDeletePopup.Closed += ConfirmDeletePopup_Closed;
            Controls.Add(_confirmDeletePopup);

            _confirmReplacePopup = new ModalPopupContainer
            {
                ControlType = typeof(SimpleMessageBox),
                ID = "ConfirmReplacePopup"
            };
            _confirmReplacePopup.Closed += ConfirmReplacePopup_Closed;
            Controls.Add(_confirmReplacePopup);

            DefaultColor.ThemeManager = PortalThemeManager.Current;
            DefaultColor.DefaultColor = string.Empty;

            // The arrow images pair up: the hide icons use the up arrow and the show icons the
            // down arrow, for the fields, expressions and advanced sections.
            FieldsHide.Src = HideExpressions.Src = contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_ArrowUp_svg);
            AdvancedHide.Src = contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_ArrowUp_svg);

            FieldsShow.Src = ShowExpressions.Src = contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_ArrowDown_svg);
            AdvancedShow.Src = contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_ArrowDown_svg);

            // Every list is rebuilt on each init; PopulateFieldLists runs with false here, so no
            // update panel is refreshed during initialization.
            PopulateDropDowns();
            if (FirstTimeLoaded)
            {
                // The field editor starts hidden, and delete starts disabled because no grid row
                // is selected yet.
                FieldArea.Style["display"] = "none";
                deleteField.Enabled = false;
            }

            // Build up the summary based on the information in the resource
            if (!ResourceSwitch.FunctionEditing.Enabled)
            {
                // When function editing is switched off, the summary is rebuilt from scratch on
                // each init from ResourceInstance and shown in place of the editor.
                ExpressionTemplateSummary.Controls.Clear();
                functionSummaryBuilder.CreateFunctionSummaryControls(ResourceInstance).ForEach(c => ExpressionTemplateSummary.Controls.Add(c));
                ExpressionTemplateSummary.Style["display"] = "";
                ExpressionTemplateEditor.Style["display"] = "none";
            }
            else
            {
                ExpressionTemplateSummary.Style["display"] = "none";
                ExpressionTemplateEditor.Style["display"] = "";
            }

            this.RequestUpdate();
        }

        #endregion Initialization

        #region Methods

        /// <summary>
        /// OnPreRender Event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPreRenderSafe(EventArgs e)
        {
            base.OnPreRenderSafe(e);
            // Visibility is decided at prerender so it reflects every selection and flag that this
            // request's event handlers changed.
            ShowHideFields();
        }

        protected void Type_SelectionChanged(object sender, EventArgs e)
        {
            // Only the dimension label and list are toggled here; the rest of the dependent rows
            // are handled at prerender.
            ShowHideDimensionField();
        }

        protected void TemplateFieldGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Returns at once during the programmatic reselection in
            // PopulateTemplateFieldGridView.
            if (_ignoreSelectionChangedEvent)
            {
                return;
            }

            // If you added a new field, add it to the grid view by refreshing it.
            if (IsNewField)
            {
                // Choosing a row while a new field is pending drops the pending blank row: the
                // flag is cleared before the rebind, so the grid is rebuilt from the saved fields
                // only.
                IsNewField = false;
                PopulateTemplateFieldGridView();
            }

            var selectedCount = 0;
            var selectedRowKey = string.Empty;

            // Get the selected rows. Select one row populates the values of that row, select multiple rows allows user to delete them.
            for (int i = 0; i < TemplateFieldGridView.VisibleRowCount; i++)
            {
                if (TemplateFieldGridView.Selection.IsRowSelected(i))
                {
                    // Every selected row overwrites selectedRowKey, so it ends as the last
                    // selected key; it is used only when exactly one row is selected.
                    selectedRowKey = TemplateFieldGridView.GetRowValues(i, new string[] { TemplateFieldGridView.KeyFieldName }) as string;
                    selectedCount++;
                }
            }

            // Don't display anything until we're done.
            FieldArea.Style["display"] = "none";

            // Enable or disable the delete button based on selection.
            deleteField.Enabled = true;

            // Only populate fields when we have one selection.
            if (selectedCount == 1)
            {
                PopulateFieldValues(selectedRowKey);
                FieldArea.Style["display"] = "";
            }
            else if (selectedCount < 1)
            {
                // With no selection delete is disabled. Example: three selected rows keep delete
                // enabled and the editor hidden, and one selected row loads that field and shows
                // the editor.
                deleteField.Enabled = false;
            }

            // Both panels are refreshed because this handler changes the editor contents and the
            // delete button state.
            expressionTemplateFieldPanel.Update();
            TemplateFieldGridViewPanel.Update();
        }

        /// <summary>
        /// Event handling for when the replace popup is closed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event args.</param>
        protected void ConfirmReplacePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            // Closed arguments of any other type are ignored; only a Yes answer saves, and
            // SaveField reads the editor values that were posted with the current request.
            var args = e as SimpleMessageBoxClosedEventArgs;
            if (args == null)
            {
                return;
            }

            if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                SaveField();
            }
        }

        /// <summary>
        /// Event handling for when the delete popup is closed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event args.</param>
        protected void ConfirmDeletePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var args = e as SimpleMessageBoxClosedEventArgs;
            if (args == null)
            {
                return;
            }

            if (args.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                // The resource is marked unsaved only after a confirmed delete; the No answer
                // leaves it untouched.
                DeleteSelectedFields();
                ResourceInstance.MarkAsUnsaved();
            }
        }

        /// <summary>
        /// Clar all the fields values on add click.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void AddField_Click(object sender, EventArgs e)
        {
            // The editor is emptied and the new-field flag set; at prerender this disables Add and
            // shows the editor panel.
            ClearFieldsValues();
            IsNewField = true;
        }

        /// <summary>
        /// Called when the field's entry save link is clicked.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        protected void SaveField_Clicked(object sender, EventArgs e)
        {
            // Stays false on every path except a direct SaveField call; it decides whether
            // fixed-array item entries are sent back to the client below.
            var requiredItemTypesEntriesConditionMet = false;

            if (string.IsNullOrEmpty(KeyValue.Text) || string.IsNullOrEmpty(NameValue.Text))
            {
                // An empty key or name stops the save at this point with a message.
                ShowSimpleMessage(ExpressionTemplateText.Message_MissingInputsTitle, ExpressionTemplateText.Message_MissingInputs);
            }
            else
            {
                // Prefix the keys with @ by default, if it's missing.
                if (!KeyValue.Text.StartsWith("@", StringComparison.Ordinal))
                {
                    // Example: "Total" becomes "@Total", while "@Total" is kept as it is.
                    KeyValue.Text = "@" + KeyValue.Text;
                }

                // Only allowing for word characters in the field key.
                if (!Regex.IsMatch(KeyValue.Text, "^@[A-Za-z0-9_]+$"))
                {
                    // Example: "@Total_2" passes; "@net sales" fails on the space, and "@" alone
                    // fails because the pattern needs at least one character after it.
                    ShowSimpleMessage(ExpressionTemplateText.Message_InvalidKeyTitle, ExpressionTemplateText.Message_InvalidKey);
                }
                // Warn them about replacing a field.
                else if (IsNewField && ResourceInstance.TemplateFields.ContainsKey(KeyValue.Text))
                {
                    // Only a new field whose key already exists triggers the prompt; editing an
                    // existing field under the same key replaces it without asking. A Yes answer
                    // reaches SaveField through ConfirmReplacePopup_Closed.
                    _confirmReplacePopup.Show(new SimpleMessageBoxDisplayArgs
                    {
                        Title = ExpressionTemplateText.Message_ConfirmReplaceTitle,
                        Message = ExpressionTemplateText.Message_ConfirmReplaceText,
                        PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
                    });
                }
                else
                {
                    SaveField();
                    requiredItemTypesEntriesConditionMet = true;
                }
            }

            // Use JavaScript to repopulate the entry fields so that the data entered is not lost upon validation condition met.
            if (!requiredItemTypesEntriesConditionMet)
            {
                // For the two fixed-array types the client receives the posted item entries again,
                // so the list the user typed reappears after the message or prompt.
                if (FieldTypeList.SelectedValue == FieldType.FixedArrayOfChars.ToString() ||
                    FieldTypeList.SelectedValue == FieldType.FixedArrayOfNumbers.ToString())
                {
                    this.CallClientMethod("_populateFieldItemEntries(" + SerializePostedFieldItems(FieldItemsHiddenField.Value) + ");");
                }
            }
        }

        /// <summary>
        /// Reads the posted field item entries and writes them back as JSON for the client.
        /// </summary>
        /// <param name="json">The posted field item entries.</param>
        /// <returns>The field item entries as JSON.</returns>
        private static string SerializePostedFieldItems(string json)
        {
            // Empty input yields an empty string, so the client call becomes
            // "_populateFieldItemEntries();".
            if (string.IsNullOrEmpty(json))
            {
                return string.Empty;
            }

            // Deserializing into FieldItem and serializing again means only the FieldValue and
            // FieldName members reach the client script.
            return JavaScriptHelper.GetJsonString(JavaScriptHelper.GetJsonObject<List<FieldItem>>(json));
        }

        /// <summary>
        /// Called when the user clicks the cancel button while editing a field.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void FieldCancel_Clicked(object sender, EventArgs e)
        {
            // Cancel drops any pending new field, rebinds the grid from the resource without the
            // blank row, and clears the selection.
            IsNewField = false;
            FieldArea.Style["display"] = "none";
            PopulateTemplateFieldGridView();
            TemplateFieldGridView.Selection.UnselectAll();
            TemplateFieldGridViewPanel.Update();
        }

        /// <summary>
        /// Called when the delete field is clicked, prompts a confirmation popup.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void DeleteField_Clicked(object sender, EventArgs e)
        {
            _confirmDeletePopup.Show(new SimpleMessageBoxDisplayArgs
            {
                Title = ExpressionTemplateText.Message_ConfirmFieldDeleteTitle,
                Message = ExpressionTemplateText.Message_ConfirmFieldDelete,
                PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
            });
        }

        /// <summary>
        /// Removes the selected fields from the grid and the resource.
        /// </summary>
        private void DeleteSelectedFields()
        {
            // The grid is not rebound inside the loop, so row indices stay valid while entries are
            // removed from TemplateFields; the rebind happens afterwards.
            for (int i = 0; i < TemplateFieldGridView.VisibleRowCount; i++)
            {
                if (TemplateFieldGridView.Selection.IsRowSelected(i))
                {
                    var fieldKey = TemplateFieldGridView.GetRowValues(i, new string[] { TemplateFieldGridView.KeyFieldName }) as string;
                    // A key missing from TemplateFields, such as the empty key of a pending blank
                    // row, is skipped.
                    if (ResourceInstance.TemplateFields.ContainsKey(fieldKey))
                    {
                        ResourceInstance.TemplateFields.Remove(fieldKey);
                    }
                }
            }

            ClearFieldsValues();
            PopulateTemplateFieldGridView();
            TemplateFieldGridViewPanel.Update();
        }

        /// <summary>
        /// Update the binding.
        /// </summary>
        public override void UpdateResource()
        {
            // Uses the current formatting culture. An unparsable value such as "abc" clears the
            // box and stores 0; ProceedWithSave normally rejects such text before this runs.
            if (!int.TryParse(ReferenceOrder.Text, NumberStyles.Integer, CurrentCultures.Formatting, out var referenceOrder))
            {
                ReferenceOrder.Text = string.Empty;
                referenceOrder = 0;
            }

            // The unsaved mark depends on the old flag, so the comparison must come before
            // ReferenceTemplate is overwritten below.
            if (ResourceInstance.ReferenceTemplate != ReferenceTemplate.Checked)
            {
                ResourceInstance.MarkAsUnsaved();
            }

            ResourceInstance.SelectExpression = SelectExpression.Text;
            // Unchecking WithRequired stores an empty with expression even if text remains in the
            // box.
            ResourceInstance.WithExpression = WithRequired.Checked ? WithExpression.Text : string.Empty;
            ResourceInstance.DefaultField = DefaultField.SelectedValue;
            ResourceInstance.DimensionField = DimensionField.SelectedValue;
            ResourceInstance.SelectionType = SelectionType.Checked;
            ResourceInstance.ReferenceTemplate = ReferenceTemplate.Checked;
            ResourceInstance.SummaryOverLeaves = SummaryOverLeaves.Checked;
            // The list values are enum names written by PopulateToggleTypes, so the parse matches
            // an existing ToggleType name.
            ResourceInstance.ReferenceTemplateToggleType = (ToggleType)Enum.Parse(typeof(ToggleType), ReferenceTemplateToggleType.SelectedValue);

            if (CalculationOrderHiddenField.Value.IsNotEmpty())
            {
                // An empty hidden field leaves CalculationOrder unchanged; otherwise the value is
                // parsed as an unsigned integer with invariant culture, matching how
                // PopulateCalculationOrder writes item values.
                ResourceInstance.CalculationOrder = uint.Parse(CalculationOrderHiddenField.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            ResourceInstance.ReferenceTemplateToggleGroupId = ReferenceTemplateToggleGroupId.Text;
            // A missing AbbreviatedName is created first so the text can be assigned to its Value.
            if (ResourceInstance.AbbreviatedName == null)
            {
                ResourceInstance.AbbreviatedName = new LocalizableString();
            }
            ResourceInstance.AbbreviatedName.Value = AbbreviatedName.Text;
            ResourceInstance.FormatString = FormatString.Text;
            ResourceInstance.FormatField = FormatField.SelectedValue;
            ResourceInstance.ReferenceOrder = referenceOrder;
            ResourceInstance.IsHtml = IsHtml.Checked;
            // Type list values are TemplateType names from PopulateTypes, so the parse matches one
            // of the five listed types.
            ResourceInstance.Type = (TemplateType)Enum.Parse(typeof(TemplateType), Type.SelectedValue);
        }

        /// <summary>
        /// Retrieve Properties of the resource.
        /// </summary>
        internal override void PopulateControlValues()
        {
            SelectExpression.Text = ResourceInstance.SelectExpression;

            // The with checkbox is only set to checked here, when the resource has a with
            // expression; it is not cleared otherwise.
            if (!string.IsNullOrEmpty(ResourceInstance.WithExpression))
            {
                WithRequired.Checked = true;
                WithExpression.Text = ResourceInstance.WithExpression;
            }

            SelectionType.Checked = ResourceInstance.SelectionType;
            ReferenceTemplate.Checked = ResourceInstance.ReferenceTemplate;
            SummaryOverLeaves.Checked = ResourceInstance.SummaryOverLeaves;
            ReferenceTemplateToggleType.SelectedValue = ResourceInstance.ReferenceTemplateToggleType.ToString();
            // Rebuilds the client combo box, whose checked item is the resource's current
            // calculation order.
            PopulateCalculationOrder();

            ReferenceTemplateToggleGroupId.Text = ResourceInstance.ReferenceTemplateToggleGroupId;
            AbbreviatedName.Text = ResourceInstance.AbbreviatedName?.Value;
            FormatString.Text = ResourceInstance.FormatString;
            ReferenceOrder.Text = ResourceInstance.ReferenceOrder.ToString(CurrentCultures.Formatting);
            IsHtml.Checked = ResourceInstance.IsHtml;

            // The field lists must be refilled before the selections below, which only apply a
            // stored value that exists among the new items.
            PopulateFieldLists(true);

            // Set the default selected values after the dropdowns have been populated.
            if (FormatField.Items.Cast<ListItem>().Any(li => li.Value == ResourceInstance.FormatField))
            {
                // A stored value missing from the list, such as a field key that no longer exists,
                // leaves the list at its default selection.
                FormatField.SelectedValue = ResourceInstance.FormatField;
            }

            if (Type.Items.Cast<ListItem>().Any(li => li.Value == ResourceInstance.Type.ToString()))
            {
                Type.SelectedValue = ResourceInstance.Type.ToString();
            }

            if (DefaultField.Items.Cast<ListItem>().Any(li => li.Value == ResourceInstance.DefaultField))
            {
                DefaultField.SelectedValue = ResourceInstance.DefaultField;
            }

            if (DimensionField.Items.Cast<ListItem>().Any(li => li.Value == ResourceInstance.DimensionField))
            {
                DimensionField.SelectedValue = ResourceInstance.DimensionField;
            }

            ShowHideDimensionField();
            PopulateTemplateFieldGridView();
        }

        /// <summary>
        /// Should we proceed with the save.
        /// </summary>
        /// <returns>Should we proceed with the save.</returns>
        public override bool ProceedWithSave()
        {
            var referenceOrder = 0;
            // Empty text passes, and UpdateResource then stores 0. Non-empty text that does not
            // parse as an integer in the formatting culture blocks the save with a message.
            if (ReferenceOrder.Text.IsNotEmpty() && !int.TryParse(ReferenceOrder.Text, NumberStyles.Integer, CurrentCultures.Formatting, out referenceOrder))
            {
                ShowSimpleMessage(
                    UserControlText.Message_CannotSaveTitle,
                    ExpressionTemplateText.Message_InvalidReferenceOrder.FormatWith(ExpressionTemplateText.Label_ReferenceOrder));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Show hide fields based on condition.
        /// </summary>
        private void ShowHideFields()
        {
            // Show hide dependent fields.
            DimensionFieldArea.Visible = Type.SelectedValue != TemplateType.DrillableArray.ToString();
            // The calculation order row follows the Type list, while the format rows below follow
            // the Type stored on the resource.
            CalculationOrderArea.Visible = Type.SelectedValue == TemplateType.Function.ToString();
            FormatStringArea.Visible = ResourceInstance.Type == TemplateType.Function;
            FormatFieldArea.Visible = ResourceInstance.Type == TemplateType.Function;
            // The toggle type, reference order and its validator depend on ReferenceTemplate being
            // checked; the group id also needs the RadioButton toggle type.
            ReferenceTemplateToggleType.Enabled = ReferenceTemplate.Checked;
            ReferenceTemplateToggleGroupId.Enabled = ReferenceTemplate.Checked && (ReferenceTemplateToggleType.SelectedValue == ToggleType.RadioButton.ToString());
            ReferenceOrder.Enabled = ReferenceTemplate.Checked;
            ReferenceOrderValidator.Enabled = ReferenceTemplate.Checked;
            // The reference template option appears only for Array and FixedArray, and the
            // selection type option only for Array.
            ReferenceTemplate.Visible = (Type.SelectedValue == TemplateType.Array.ToString()) || (Type.SelectedValue == TemplateType.FixedArray.ToString());
            SelectionType.Visible = Type.SelectedValue == TemplateType.Array.ToString();
            SummaryOverLeaves.Visible = false;
            // Add stays disabled while a new field is pending, and the editor stays shown.
            AddField.Enabled = !IsNewField;

            if (IsNewField)
            {
                FieldArea.Style["display"] = "";
            }

            //ExpressionTemplateField
            AttributeTypeArea.Visible = (FieldTypeList.SelectedValue == FieldType.Attribute.ToString()) || (FieldTypeList.SelectedValue == FieldType.Attributes.ToString());
            // The remaining rows follow the field type chosen in the editor: attribute type for
            // Attribute or Attributes, user input name for UserInput, user input type for
            // UserInputOfType, and maximum generated fields for GeneratedArray or UserInput.
            GenerateUserInputArea.Visible = FieldTypeList.SelectedValue == FieldType.UserInput.ToString();
            UserInputTypeArea.Visible = FieldTypeList.SelectedValue == FieldType.UserInputOfType.ToString();
            MaxGeneratedFieldsArea.Visible = (FieldTypeList.SelectedValue == FieldType.GeneratedArray.ToString()) || (FieldTypeList.SelectedValue == FieldType.UserInput.ToString());
            // A Color field uses the color picker as its default editor; other types that allow a
            // default use the text box.
            DefaultValueArea.Visible = ExpressionTemplateField.AllowsDefaultField(FieldTypeList.SelectedValue);
            DefaultColor.Visible = FieldTypeList.SelectedValue == FieldType.Color.ToString();
            DefaultFieldValue.Visible = !DefaultColor.Visible;

            if (FieldTypeList.SelectedValue == FieldType.FixedArrayOfChars.ToString() ||
                FieldTypeList.SelectedValue == FieldType.FixedArrayOfNumbers.ToString())
            {
                // The item entry area is shown with style display rather than Visible so it is
                // still rendered for the client script, which handles the save link.
                FieldItemInputArea.Style["display"] = "";
                SaveFieldEntry.Attributes["onclick"] = this.JavaScriptObjectName() + "._onSaveFieldItemEntry()";
            }
            else
            {
                FieldItemInputArea.Style["display"] = "none";
            }
        }

        /// <summary>
        /// Determines whether to show or hide the dimension field.
        /// </summary>
        private void ShowHideDimensionField()
        {
            // Both controls are hidden first, then shown for FixedArray, FixedRangeArray, Function
            // or Array, so DrillableArray leaves them hidden.
            DimensionField.Visible = false;
            DimensionFieldLabel.Visible = false;
            if ((Type.SelectedValue == System.Enum.GetName(typeof(TemplateType), TemplateType.FixedArray))
                || (Type.SelectedValue == System.Enum.GetName(typeof(TemplateType), TemplateType.FixedRangeArray))
                || (Type.SelectedValue == System.Enum.GetName(typeof(TemplateType), TemplateType.Function))
                || (Type.SelectedValue == System.Enum.GetName(typeof(TemplateType), TemplateType.Array))
                )
            {
                DimensionField.Visible = true;
                DimensionFieldLabel.Visible = true;
            }
        }

        /// <summary>
        /// Do the save field work.
        /// </summary>
        private void SaveField()
        {
            // Builds a fresh field from the editor; it replaces any stored field with the same
            // key, so values not set here do not carry over from the old entry.
            var newField = new ExpressionTemplateField
            {
                Name = new LocalizableString(NameValue.Text),
                Description = new LocalizableString(DescriptionValue.Text),
                ExtendedDescription = new LocalizableString(ExtendedDescriptionValue.Text),
                Optional = Optional.Checked,
                ContextTimeMember = ContextTimeMember.Checked,
                SuppressTemplateField = SuppressTemplateField.Checked,
                DimensionType = DimensionType.Text,
                SortOrder = SortOrder.IntValue
            };

            // The maximum is stored only when its row is visible, that is for GeneratedArray or
            // UserInput as set by ShowHideFields.
            if (MaxGeneratedFieldsArea.Visible)
            {
                newField.MaximumGeneratedFields = MaximumGeneratedFields.IntValue;
            }

            // Enum.IsDefined with a string checks for an exact member name; an unmatched value
            // leaves FieldType at its default.
            if (Enum.IsDefined(typeof(FieldType), SelectedFieldType))
            {
                newField.FieldType = (FieldType)Enum.Parse(typeof(FieldType), SelectedFieldType);
            }

            // The user input type is read only for UserInputOfType; UserInput instead stores the
            // generated input field name.
            if (newField.FieldType == FieldType.UserInputOfType && Enum.IsDefined(typeof(UserInputType), SelectedUserInputType))
            {
                newField.UserInputFieldType = (UserInputType)Enum.Parse(typeof(UserInputType), SelectedUserInputType);
            }
            else if (newField.FieldType == FieldType.UserInput)
            {
                newField.GeneratedUserInputFieldName = new LocalizableString(GenerateUserInput.Text);
            }

            if (DefaultFieldValue.Text.IsNotEmpty())
            {
                if ((newField.FieldType == FieldType.FixedArrayOfChars) || (newField.FieldType == FieldType.FixedArrayOfNumbers))
                {
                    // Check if the default value is part of the given item fields. If not, display an error message.
                    var listFieldItems = JavaScriptHelper.GetJsonObject<List<FieldItem>>(FieldItemsHiddenField.Value);
                    // Each posted entry becomes an Item with the value, the name as a
                    // LocalizableString and an empty description.
                    listFieldItems.ForEach(item => newField.FieldItems.Add(new Item(item.FieldValue, new LocalizableString(item.FieldName), LocalizableString.Empty)));
                    // Example: entries with values "A" and "B" and a default of "C" fail this
                    // check, show the message, resend the entries to the client and stop before
                    // the resource is changed.
                    if (!listFieldItems.Exists(item => item.FieldValue == DefaultFieldValue.Text))
                    {
                        ShowSimpleMessage(
                            ExpressionTemplateText.MessageTitle_CannotSave,
                            string.Format(ExpressionTemplateText.Message_InvalidDefaultValue, ExpressionTemplateText.Label_DefaultValue, ExpressionTemplateText.Label_FieldType));

                        // Repopulate the item fields on validation error.
                        if ((newField.FieldType == FieldType.FixedArrayOfChars) || (newField.FieldType == FieldType.FixedArrayOfNumbers))
                        {
                            this.CallClientMethod($"_populateFieldItemEntries({JavaScriptHelper.GetJsonString(listFieldItems)});");
                        }

                        return;
                    }
                }

                // A type that allows a default must also accept the text for its field type and
                // user input type, otherwise the save stops with the same message.
                if (ExpressionTemplateField.AllowsDefaultField(newField.FieldType) &&
                    !ExpressionTemplateField.IsValidDefaultField(newField.FieldType, newField.UserInputFieldType, DefaultFieldValue.Text))
                {
                    ShowSimpleMessage(
                        ExpressionTemplateText.MessageTitle_CannotSave,
                        string.Format(ExpressionTemplateText.Message_InvalidDefaultValue, ExpressionTemplateText.Label_DefaultValue, ExpressionTemplateText.Label_FieldType));
                    return;
                }

                // Check if it's allowed to have a default field, where we are not checking the overrides (eg. UserInput with defaultfieldvalue can not be saved) for now.
                if (ExpressionTemplateField.AllowsDefaultField(FieldTypeList.SelectedValue))
                {
                    // The default is stored only when the type selected in the list allows one.
                    newField.DefaultValue = DefaultFieldValue.Text;
                }
            }

            if (newField.FieldType == FieldType.Color)
            {
                // The color picker value overrides any text default; an empty evaluated color
                // stores null.
                var colorValue = PortalThemeManager.Current.EvaluateComponentValue(DefaultColor.SelectedColor);
                newField.DefaultValue = colorValue.IsNullOrEmpty() ? null : colorValue;
            }

            // Save this to the resource. If key is the same, replace it, otherwise add to the field list.
            if (ResourceInstance.TemplateFields.ContainsKey(KeyValue.Text))
            {
                // Removing first lets the same key be replaced instead of being added a second
                // time.
                ResourceInstance.TemplateFields.Remove(KeyValue.Text);
            }

            ResourceInstance.TemplateFields.Add(KeyValue.Text, newField);

            // The field lists are rebuilt because the new field can change which keys appear in
            // the default, format and dimension lists.
            PopulateFieldLists(true);
            PopulateTemplateFieldGridView();
            TemplateFieldGridView.Selection.UnselectAll();
            TemplateFieldGridViewPanel.Update();

            // The flag is cleared after the rebind above, so that rebind still appended and
            // selected a blank row while the flag was set; the unselect before it then cleared
            // that selection.
            IsNewField = false;

            expressionTemplateFieldPanel.Update();
            FieldArea.Style["display"] = "none";

            ResourceInstance.MarkAsUnsaved();
        }

        /// <summary>
        /// Clears all the fields editor values.
        /// </summary>
        private void ClearFieldsValues()
        {
            // Resets every editor value but leaves the field type and user input type selections
            // and the item entries as they were.
            KeyValue.Text = string.Empty;
            NameValue.Text = string.Empty;
            DescriptionValue.Text = string.Empty;
            ExtendedDescriptionValue.Text = string.Empty;
            Optional.Checked = false;
            ContextTimeMember.Checked = false;
            SuppressTemplateField.Checked = false;
            MaximumGeneratedFields.InitialValue = 0;
            DimensionType.Text = string.Empty;
            // The suggested sort order is one past the current field count; with three fields it
            // starts at 4.
            SortOrder.InitialValue = ResourceInstance.TemplateFields.Count + 1;
            AttributeType.Text = string.Empty;
            GenerateUserInput.Text = string.Empty;
            DefaultFieldValue.Text = string.Empty;
            expressionTemplateFieldPanel.Update();
        }

        /// <summary>
        /// Populates drop down lists
        /// </summary>
        private void PopulateDropDowns()
        {
            // The field types and user input types are filled before the lists that depend on the
            // resource's fields.
            PopulateFieldUserInputTypes();
            PopulateFieldTypes();
            PopulateTypes();
            PopulateToggleTypes();
            PopulateFieldLists(false);
        }

        /// <summary>
        /// Populates the grid view with the template fields.
        /// </summary>
        private void PopulateTemplateFieldGridView()
        {
            // Each stored field becomes one grid row carrying its key, localized name, localized
            // type and description.
            var fields = new List<FieldInformation>();
            foreach (var key in ResourceInstance.TemplateFields.Keys)
            {
                var field = ResourceInstance.TemplateFields[key];
                var fieldInfo = new
                    FieldInformation
                {
                    FieldKey = key,
                    FieldName = field.Name?.Value,
                    FieldType = field.FieldType.GetLocalized(),
                    FieldDescription = field.Description?.Value
                };
                fields.Add(fieldInfo);
            }

            // Add blank field when adding a new field
            if (IsNewField)
            {
                // A pending new field appears as a blank row with an empty key.
                fields.Add(new FieldInformation
                {
                    FieldKey = string.Empty,
                    FieldDescription = string.Empty,
                    FieldName = string.Empty,
                    FieldType = string.Empty
                });
            }

            TemplateFieldGridView.DataSource = fields;
            TemplateFieldGridView.DataBind();

            if (IsNewField)
            {
                // Don't call selectionchanged event when you unselect and select to show UI.
                _ignoreSelectionChangedEvent = true;
                TemplateFieldGridView.Selection.UnselectAll();
                TemplateFieldGridView.Selection.SelectRow(0);
                TemplateFieldGridViewPanel.Update();
                _ignoreSelectionChangedEvent = false;
            }
        }

        /// <summary>
        /// Filles the UI with the field values. Called when you select one row.
        /// </summary>
        private void PopulateFieldValues(string fieldKey)
        {
            // Clearing first means a key missing from TemplateFields leaves an empty editor; the
            // flag is cleared because an existing field is being edited.
            ClearFieldsValues();
            IsNewField = false;
            UserInputTypeArea.Visible = false;
            GenerateUserInputArea.Visible = false;

            if (ResourceInstance.TemplateFields.ContainsKey(fieldKey))
            {
                var field = ResourceInstance.TemplateFields[fieldKey];
                KeyValue.Text = fieldKey;
                NameValue.Text = field.Name?.Value;
                DescriptionValue.Text = field.Description?.Value;
                ExtendedDescriptionValue.Text = field.ExtendedDescription?.Value;
                // The setter selects the type only when the list has an item with that name;
                // otherwise the previous selection stays.
                SelectedFieldType = Enum.GetName(typeof(FieldType), field.FieldType);
                Optional.Checked = field.Optional;
                ContextTimeMember.Checked = field.ContextTimeMember;
                SuppressTemplateField.Checked = field.SuppressTemplateField;
                MaximumGeneratedFields.InitialValue = field.MaximumGeneratedFields;
                DimensionType.Text = field.DimensionType;
                SortOrder.InitialValue = field.SortOrder;

                if (field.FieldType.Equals(FieldType.UserInputOfType))
                {
                    SelectedUserInputType = Enum.GetName(typeof(UserInputType), field.UserInputFieldType);
                    UserInputTypeArea.Visible = true;
                }
                else if (field.FieldType.Equals(FieldType.UserInput))
                {
                    GenerateUserInput.Text = field.GeneratedUserInputFieldName?.Value;
                    GenerateUserInputArea.Visible = true;
                }
                else if (field.FieldType.Equals(FieldType.Color) && field.DefaultValue != null)
                {
                    // A stored color default that is not a string shows as no color.
                    DefaultColor.SelectedColor = field.DefaultValue.Value as string ?? string.Empty;
                }
                else if (field.FieldType.Equals(FieldType.FixedArrayOfChars) || field.FieldType.Equals(FieldType.FixedArrayOfNumbers))
                {
                    if (field.FieldItems.Count > 0)
                    {
                        var fieldItems = new List<FieldItem>();
                        // Fixed-array items are sent to client script as JSON, because the item
                        // entry list is built on the client by _populateFieldItemEntries.
                        field.FieldItems.ForEach(item => fieldItems.Add(new FieldItem(item.Value, item.Name.ToString())));

                        // Is only here because there is no way to serialize the fielditem from server side and populateFieldItemEntries is very much javascript function.
                        this.CallClientMethod("_populateFieldItemEntries(" + JavaScriptHelper.GetJsonString(fieldItems) + ");");
                    }
                }

                // The text default is filled only for types that allow a default and when a stored
                // value is present.
                if (ExpressionTemplateField.AllowsDefaultField(field.FieldType) && field.DefaultValue != null && field.DefaultValue.HasValue)
                {
                    DefaultFieldValue.Text = field.DefaultValue.Value.ToString();
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the selected field type.  The currently selected field type.
        /// </summary>
        private string SelectedFieldType
        {
            get => FieldTypeList.SelectedValue;
            set
            {
                // Clearing SelectedIndex before selecting the found item keeps a single selection;
                // a value with no matching item leaves the list unchanged.
                if (FieldTypeList.Items.FindByValue(value) != null)
                {
                    FieldTypeList.SelectedIndex = -1;
                    FieldTypeList.Items.FindByValue(value).Selected = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected user input type.  The currently selected field type.
        /// </summary>
        private string SelectedUserInputType
        {
            get => UserInputTypeList.SelectedValue;
            set
            {
                if (UserInputTypeList.Items.FindByValue(value) != null)
                {
                    UserInputTypeList.SelectedIndex = -1;
                    UserInputTypeList.Items.FindByValue(value).Selected = true;
                }
            }
        }

        /// <summary>
        /// Used in OnInitSafe for the SelectImage icon.
        /// </summary>
        public static ContentPath DefaultIconPath
        {
            get
            {
                return PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_IconExpressionTemplate_svg;
            }
        }

        #endregion Properties

        #region Overrides of ScriptControlBase

        /// <summary>
        /// Gets the script descriptor whose settings will be used to construct the client script behavior.
        /// </summary>
        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // Passes the values the client script needs, including the grid's client name and
                // the calculation order hidden field id.
                var extractableScriptControlDescriptor = new ExtractableScriptControlDescriptor(typeof(ExpressionTemplateView).FullName, ClientID);
                extractableScriptControlDescriptor.AddProperty("CurrentMember", TemplateTokens.OppositeAxisCurrentTuple);
                extractableScriptControlDescriptor.AddProperty("Hierarchy", TemplateTokens.OppositeAxisDefaultHierarchy);
                extractableScriptControlDescriptor.AddProperty("DeleteText", ExpressionTemplateText.Label_Remove);
                extractableScriptControlDescriptor.AddProperty("FieldGridClientInstance", TemplateFieldGridView.ClientInstanceName);
                // Enum names joined by a pipe, giving "FixedArrayOfChars|FixedArrayOfNumbers".
                extractableScriptControlDescriptor.AddProperty("RequireItemFieldsTypes", FieldType.FixedArrayOfChars + "|" + FieldType.FixedArrayOfNumbers);
                extractableScriptControlDescriptor.AddProperty("CalculationOrderHiddenFieldId", CalculationOrderHiddenField.ClientID);

                return extractableScriptControlDescriptor;
            }
        }

        #endregion Overrides of ScriptControlBase

        #region Javascript contracts

        /// <summary>
        /// Shape of one item entry exchanged as JSON with client script; FieldValue is the stored
        /// item value and FieldName its display name.
        /// </summary>
        [Serializable]
        private class FieldItem
        {
            public string FieldValue;
            public string FieldName;

            public FieldItem(string value, string name)
            {
                FieldValue = value;
                FieldName = name;
            }
        }

        #endregion Javascript contracts

        /// <summary>
        /// Row model bound to the field grid; the selection and delete handlers read each row's key
        /// through the grid's key field.
        /// </summary>
        class FieldInformation
        {
            public string FieldKey { get; set; }

            public string FieldName { get; set; }

            public string FieldType { get; set; }

            public string FieldDescription { get; set; }

        }

        #region Expression Template Helpers

        /// <summary>
        /// Populates the UI for calculation order options.
        /// </summary>
        private void PopulateCalculationOrder()
        {
            var pelvazoOptionItems = new List<PelvazoOptionItem>();
            // Every PresetCalculationOrder except None becomes one combo box option.
            PresetCalculationOrder[] comboBoxOptions = EnumExtensions.AllEnumValuesAsT<PresetCalculationOrder>().Where(calcOrder => calcOrder != PresetCalculationOrder.None).ToArray();

            foreach (var calcOrder in comboBoxOptions)
            {
                // The option value is the enum's numeric value in invariant culture; for example a
                // member numbered 2 gets value and id suffix "2", and it is checked when the
                // resource's CalculationOrder is 2.
                var idSuffix = ((uint)calcOrder).ToString(System.Globalization.CultureInfo.InvariantCulture);
                pelvazoOptionItems.Add(new PelvazoOptionItem
                {
                    Size = OptionItemSize.VerySmall,
                    Name = typeof(ComboBoxItem),
                    Value = idSuffix,
                    IdSuffix = idSuffix,
                    Enabled = true,
                    Text = calcOrder.GetLocalized(),
                    ToolTip = calcOrder.GetLocalizedDescription(),
                    Checked = (uint)calcOrder == ResourceInstance.CalculationOrder,
                });
            }

            // The combo box value starts at the resource's current order, written the same way as
            // the option values.
            var comboBox = new ComboBox
            {
                Id = "CalculationOrder",
                MultipleSelections = false,
                ReadOnly = false,
                Value = ResourceInstance.CalculationOrder.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Items = pelvazoOptionItems,
                Attributes = new[] { "calculationOrder" },
                Width = 10
            };

            // The bootstrap receives the options and client type, so the combo box itself is built
            // by client script.
            calculationOrderBootstrap.ClientType = typeof(ClientControls.ComboBox);
            calculationOrderBootstrap.Options = comboBox;
        }

        #endregion Expression Template Helpers

        #region Drop down populations

        /// <summary>
        /// Populate the FieldUserInputTypes list.
        /// </summary>
        private void PopulateFieldUserInputTypes()
        {
            UserInputTypeList.Items.Clear();
            foreach (UserInputType entry in Enum.GetValues(typeof(UserInputType)))
            {
                // The display text is localized while the value is the enum name, which
                // SelectedUserInputType and SaveField match against.
                UserInputTypeList.Items.Add(new ListItem(entry.GetLocalized(), Enum.GetName(typeof(UserInputType), entry)));
            }
        }

        private void PopulateTypes()
        {
            // Only these five template types are offered, ordered by their localized text, with
            // enum names as values.
            IOrderedEnumerable<ListItem> types = new[] { TemplateType.DrillableArray, TemplateType.Function, TemplateType.FixedArray, TemplateType.FixedRangeArray, TemplateType.Array }.Select(tt => new ListItem(tt.GetLocalized(), Enum.GetName(typeof(TemplateType), tt))).OrderBy(li => li.Text);
            Type.Items.Clear();
            Type.Items.AddRange(types.ToArray());
        }

        /// <summary>
        /// Populate the FieldTypes list.
        /// </summary>
        private void PopulateFieldTypes()
        {
            FieldTypeList.Items.Clear();
            // All field types except the listed ones are offered, sorted by localized text, with
            // enum names as values.
            IOrderedEnumerable<ListItem> fieldTypes = Enum.GetValues(typeof(FieldType)).Cast<FieldType>().Except(new[] { FieldType.ExtensionAttribute, FieldType.MemberPropertyExtension, FieldType.MemberParameterReference, FieldType.MemberGroupIndexLongest, FieldType.MemberGroupIndex, FieldType.MemberGroupIndexShortest, FieldType.Unknown, FieldType.Show }).Select(e => new ListItem(e.GetLocalized(), Enum.GetName(typeof(FieldType), e))).OrderBy(i => i.Text);

            FieldTypeList.Items.AddRange(fieldTypes.ToArray());
        }

        #endregion Drop down populations

        /// <summary>
        /// Populates the toggle types.
        /// </summary>
        private void PopulateToggleTypes()
        {
            ReferenceTemplateToggleType.Items.Clear();
            foreach (ToggleType entry in Enum.GetValues(typeof(ToggleType)))
            {
                // Values are the enum names that UpdateResource parses back into a ToggleType.
                ReferenceTemplateToggleType.Items.Add(new ListItem(entry.GetLocalized(), entry.ToString()));
            }
        }

        /// <summary>
        /// Populates the field drop down lists. Populates defaultfield, formatfield, and dimensionfield.
        /// </summary>
        /// <param name="requestUpdate"></param>
        private void PopulateFieldLists(bool requestUpdate)
        {
            // DefaultField and FormatField start with a None item whose value is empty;
            // DimensionField gets one item per field key and then a last item with value
            // "[Measures]".
            DefaultField.Items.Clear();
            DimensionField.Items.Clear();
            FormatField.Items.Clear();

            DefaultField.Items.Add(new ListItem(ExpressionTemplateText.Label_None, string.Empty));
            FormatField.Items.Add(new ListItem(ExpressionTemplateText.Label_None, string.Empty));

            foreach (var key in ResourceInstance.TemplateFields.Keys)
            {
                // Only field types accepted by ExpressionTemplate.IsValidDefaultFieldType can be
                // the default field.
                if (ExpressionTemplate.IsValidDefaultFieldType(ResourceInstance.TemplateFields[key].FieldType))
                {
                    DefaultField.Items.Add(new ListItem(key));
                }

                // Only Array and FixedRangeArray fields can be the format field. Example: with @A
                // as an Array and @B as a Color field, FormatField lists None and @A while
                // DimensionField lists @A, @B and the measures item.
                if (ResourceInstance.TemplateFields[key].FieldType == FieldType.Array ||
                    ResourceInstance.TemplateFields[key].FieldType == FieldType.FixedRangeArray)
                {
                    FormatField.Items.Add(new ListItem(key));
                }

                DimensionField.Items.Add(new ListItem(key));
            }

            // The members from the members template editor.
            DimensionField.Items.Add(new ListItem(ExpressionTemplateText.Message_UseMeasuresDimension, "[Measures]"));

            // The panels are refreshed only on postback paths; the call from initialization passes
            // false.
            if (requestUpdate)
            {
                DefaultFieldPanel.Update();
                DimensionFieldPanel.Update();
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the Expression Template is a new field.
        /// </summary>
        private bool IsNewField
        {
            get
            {
                // The first read stores false under _isNewKey, so later reads always find a
                // boolean.
                if (StatePocket[_isNewKey] == null)
                {
                    StatePocket[_isNewKey] = false;
                }

                return (bool)StatePocket[_isNewKey];
            }
            set => StatePocket[_isNewKey] = value;
        }

        #endregion Properties

        /// <summary>
        /// Example: a control whose ClientID is "main_view" names its grid "main_view_FieldsGrid".
        /// </summary>
        private string FieldGridClientInstance { get { return ClientID + "_FieldsGrid"; } }

        /// <summary>
        /// Gets the stylesheets
        /// </summary>
        public static IEnumerable<string> StyleSheets { get { return Array.Empty<string>(); } }
        /// <summary>
        /// No style sheets are returned for this resource control.
        /// </summary>
        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return StyleSheets; }
        }
    }
}
