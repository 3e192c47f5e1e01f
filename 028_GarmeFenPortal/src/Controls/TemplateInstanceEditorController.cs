/*
 * Edits one template instance and keeps its state in a state pocket named by a GUID, so a later
 * request can rebuild the controller from that key alone. The first constructor stores the
 * template, registers a placeholder helper under a new child key and, for the query design panel,
 * makes sure every field has a query placeholder. The second constructor reattaches to existing
 * state and rebuilds the helper lazily. ApplyChanges writes posted values into the typed template
 * instance through FillTemplateInstanceField and ReadUserInput. Most bad input becomes
 * DisplayErrorAction entries, and full validation runs last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation;
using Pelvazo.Collections;
using Pelvazo.Colors;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls
{
	public class TemplateInstanceEditorController
	{
		/// <summary>
		/// Stored as the generated-field count when the posted count text does not parse as an
		/// unsigned integer.
		/// </summary>
		private const uint DefaultGeneratedFieldCount = 4u;

		/// <summary>
		/// Pocket key for the TemplateInstanceInfo. Template reads and writes through it, so
		/// controllers sharing the pocket see the same template.
		/// </summary>
		private const string TemplateKey = "Template";

		private const string TemplateInstanceMessageKey = "TemplateInstanceMessage";

		private TemplateInstanceQueryPlaceholderHelper _placeholderHelper;

		/// <summary>
		/// Text a client posts for a reference field to clear its value. It is compared for exact
		/// equality in FillTemplateInstanceField.
		/// </summary>
		internal const string DeletedLink = "DeletedLink";

		public IStatePocket StatePocket { get; }

		/// <summary>
		/// Has no backing field: each read casts whatever the pocket holds under TemplateKey. The
		/// init accessor lets only the constructor write it.
		/// </summary>
		public TemplateInstanceInfo Template
		{
			get
			{
				return (TemplateInstanceInfo)StatePocket[TemplateKey];
			}
			private init
			{
				StatePocket[TemplateKey] = value;
			}
		}

		/// <summary>
		/// Checks the child keys of this pocket, where InitializePlaceholderHelpers registers the
		/// helper's key.
		/// </summary>
		public bool ContainsHelperWithStatePocketKey(string helperStatePocketKey)
		{
			return StatePocket.ChildKeys().ContainsKey(helperStatePocketKey);
		}

		/// <summary>
		/// Returns an empty collection when no designer tab is open. Otherwise it holds one error
		/// aimed at the field whose placeholder owns the tab.
		/// </summary>
		public ActionCollection ValidateNoDesignerTabs()
		{
			ActionCollection actionCollection = new ActionCollection();
			string designerFieldId = GetDesignerFieldId();
			if (designerFieldId.IsNotEmpty())
			{
				actionCollection.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(TemplateInstanceEditorText.ErrorMessage_InlineTabStillOpen, designerFieldId));
			}
			return actionCollection;
		}

		/// <summary>
		/// Returns null when DesignerTabGuid has no value, which IsNotEmpty in the caller treats as
		/// no tab. Otherwise it resolves the placeholder by DesignerPlaceholderGuid and returns its
		/// field's unique id.
		/// </summary>
		private string GetDesignerFieldId()
		{
			if (PlaceholderHelper.DesignerTabGuid.HasValue)
			{
				return GetUniqueFieldId(((TemplateInstanceQueryPlaceholder)PlaceholderHelper.FindPlaceholderById(PlaceholderHelper.DesignerPlaceholderGuid)).Field);
			}
			return null;
		}

		/// <summary>
		/// The first constructor sets the helper directly. A controller rebuilt from a pocket key
		/// creates it on first access from the existing pocket named by
		/// Template.PlaceholderHelperStatePocketKey.
		/// </summary>
		public TemplateInstanceQueryPlaceholderHelper PlaceholderHelper
		{
			get
			{
				return _placeholderHelper ?? (_placeholderHelper = new TemplateInstanceQueryPlaceholderHelper(StaticStatePocketProvider.GetExisting(Template.PlaceholderHelperStatePocketKey)));
			}
			private set
			{
				_placeholderHelper = value;
			}
		}

		public void BindPlaceholders()
		{
			PlaceholderHelper.BindPlaceholders();
		}

		/// <summary>
		/// The new key is written both into this pocket's child keys and onto the template, which
		/// lets the lazy PlaceholderHelper getter find the same pocket later. It reads Template, so
		/// it must run after Template is assigned.
		/// </summary>
		private void InitializePlaceholderHelpers(TemplateInstanceStackController stackController)
		{
			string helperStatePocketKey = Guid.NewGuid().ToString();
			StatePocket.ChildKeys()[helperStatePocketKey] = (Template.PlaceholderHelperStatePocketKey = helperStatePocketKey);
			PlaceholderHelper = new TemplateInstanceQueryPlaceholderHelper(Template.Query, StaticStatePocketProvider.GetOrCreate(helperStatePocketKey), Template.Connection, stackController);
			if (stackController.UsingQueryDesignPanel)
			{
				EnsurePlaceholders();
			}
		}

		/// <summary>
		/// Each field gets a placeholder of its own field type. Formula fields also get one
		/// placeholder for each of their generated numeric fields.
		/// </summary>
		private void EnsurePlaceholders()
		{
			foreach (KeyValuePair<string, ExpressionTemplateField> field in Template.TypedTemplateInstance.Fields)
			{
				PlaceholderHelper.EnsureQueryPlaceholder(Template.TypedTemplateInstance, field.Value.FieldType, field.Key);
				if (field.Value.FieldType == FieldType.FormulaField)
				{
					EnsureGeneratedNumericPlaceholders(field.Key, field.Value);
				}
			}
		}

		/// <summary>
		/// For each (name, index) pair, a missing instance value is seeded with an XML formula
		/// member. Its name is GeneratedUserInputFieldName formatted with the index, so index 2
		/// fills the {0} slot with 2. Existing values are kept, and the placeholder is ensured
		/// either way.
		/// </summary>
		private void EnsureGeneratedNumericPlaceholders(string fieldKey, ExpressionTemplateField field)
		{
			foreach (var (fieldName, generatedFieldIndex) in Template.TypedTemplateInstance.GeneratedFields(fieldKey))
			{
				if (Template.TypedTemplateInstance.GetInstanceValue(fieldName) == null)
				{
					Template.TypedTemplateInstance.SetInstanceValue(fieldName, new FormulaMember(new Formula(FormulaType.Xml), new LocalizableString(string.Format(field.GeneratedUserInputFieldName.Value, generatedFieldIndex))));
				}
				PlaceholderHelper.EnsureQueryPlaceholder(Template.TypedTemplateInstance, FieldType.GeneratedNumericField, fieldName);
			}
		}

		public IEnumerable<KeyValuePair<string, ResourceTemplateField>> ResourceTemplateFields => Template.TypedTemplateInstance.ResourceTemplateFields;

		public string Caption
		{
			get
			{
				// Null when the referenced template resource has no name.
				return Template.TypedTemplateInstance.TemplateResourceReference.Name?.Value;
			}
		}

		public string TemplateInstanceMessage
		{
			get
			{
				// The as cast yields null when nothing, or something other than a string, is
				// stored under the key.
				return StatePocket[TemplateInstanceMessageKey] as string;
			}
			set
			{
				StatePocket[TemplateInstanceMessageKey] = value;
			}
		}

		/// <summary>
		/// StatePocket must be assigned before Template, because the Template setter writes into
		/// the pocket. InitializePlaceholderHelpers then reads Template.
		/// </summary>
		public TemplateInstanceEditorController(TemplateInstanceInfo template, TemplateInstanceStackController stackController)
		{
			StatePocket = StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString());
			Template = template;
			InitializePlaceholderHelpers(stackController);
		}

		/// <summary>
		/// Reattaches to an existing pocket without creating a placeholder helper; the
		/// PlaceholderHelper getter builds one when it is first needed.
		/// </summary>
		public TemplateInstanceEditorController(string statePocketKey)
		{
			StatePocket = StaticStatePocketProvider.GetExisting(statePocketKey);
			Template.Initialize();
		}

		/// <summary>
		/// Steps run in order: name and description, per-field values, calculation order, then full
		/// validation. With onlyValidateGeneratedUserInput set, values are still written, but the
		/// name-required error, errors from non-generated fields and ValidateFields are all
		/// skipped.
		/// </summary>
		public ActionCollection ApplyChanges(Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields, bool onlyValidateGeneratedUserInput)
		{
			ActionCollection actionCollection = new ActionCollection();
			FillNameAndDescription(fieldValues, onlyValidateGeneratedUserInput, actionCollection);
			FillSingleTemplateFields(fieldValues, templateFields, onlyValidateGeneratedUserInput, actionCollection);
			FillCalculationOrder(fieldValues, actionCollection);
			if (!onlyValidateGeneratedUserInput)
			{
				ValidateFields(actionCollection);
			}
			return actionCollection;
		}

		/// <summary>
		/// Template-field metadata takes one of three branches. If the instance's resource is
		/// itself a template field, each non-reserved field gets metadata built from the reserved
		/// keys. Otherwise posted metadata is applied when present, and any other metadata is
		/// cleared.
		/// </summary>
		private void FillSingleTemplateFields(Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields, bool onlyValidateGeneratedUserInput, ActionCollection response)
		{
			ExpressionTemplateInstance templateInstance = Template.TypedTemplateInstance.TemplateInstance;
			foreach (KeyValuePair<string, ExpressionTemplateField> field in Template.TypedTemplateInstance.TemplateInstance.Fields)
			{
				string uniqueFieldId = GetUniqueFieldId(field.Key);
				if (templateInstance != null && templateInstance.TemplateResource.ResourceForRead.TemplateField)
				{
					if (!ResourceTemplateField.TemplateFieldReservedKeys.Contains(field.Key))
					{
						ResourceTemplateField resourceTemplateField = BuildTemplateFieldMetadata(fieldValues, response);
						Template.TypedTemplateInstance.SetTemplateFieldValue(field.Key, resourceTemplateField);
					}
				}
				else if (templateFields.ContainsKey(uniqueFieldId))
				{
					SetTemplateFieldValue(templateFields, field.Key, uniqueFieldId);
				}
				else
				{
					Template.TypedTemplateInstance.ClearTemplateField(field.Key);
				}
				// A field with no posted value keeps its current instance value; only its metadata
				// was updated above.
				if (!fieldValues.ContainsKey(uniqueFieldId))
				{
					continue;
				}
				string errorMessage = FillTemplateInstanceField(Template, field.Key, field.Value, fieldValues.Get(uniqueFieldId));
				bool hasGeneratedFields = field.Value.FieldType == FieldType.FormulaField || field.Value.FieldType == FieldType.RepeatedQueryField;
				// The count is read back from the instance value that FillTemplateInstanceField
				// just stored, then re-parsed with the invariant culture. Non-generating field
				// types use 0.
				uint generatedFieldCount = (hasGeneratedFields ? uint.Parse(Template.TypedTemplateInstance.GetInstanceValue(field.Key).ToString(), CultureInfo.InvariantCulture) : 0u);
				// In full apply mode every error is shown. In generated-input-only mode, only
				// errors from formula and repeated query fields are shown.
				if (errorMessage.IsNotEmpty() && (!onlyValidateGeneratedUserInput || hasGeneratedFields))
				{
					response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(errorMessage, uniqueFieldId));
				}
				if (!hasGeneratedFields)
				{
					continue;
				}
				if (field.Value.FieldType == FieldType.RepeatedQueryField)
				{
					// Repeated query fields read one posted value per generated slot. Formula
					// field slots are not read here.
					ReadGeneratedInput(Template.TypedTemplateInstance, field.Key, field.Value.UserInputFieldType, generatedFieldCount, fieldValues, response, !onlyValidateGeneratedUserInput);
				}
				// Slot keys are the field key plus a 1-based index. A key "@Rows" with count 3
				// gives "@Rows1" to "@Rows3", whose unique ids are "Rows1" to "Rows3". Metadata is
				// set only for slots that were posted.
				for (uint slot = 1u; slot <= generatedFieldCount; slot++)
				{
					string key = field.Key + slot.ToString(CultureInfo.InvariantCulture);
					string slotUniqueFieldId = GetUniqueFieldId(key);
					if (templateFields.ContainsKey(slotUniqueFieldId))
					{
						SetTemplateFieldValue(templateFields, key, slotUniqueFieldId);
					}
				}
				// Slots above the count, up to MaximumGeneratedFields, are cleared. With count 2
				// and maximum 5, slots 3, 4 and 5 lose both metadata and value, so lowering the
				// count drops stale slots. When the count equals the maximum, nothing runs.
				for (uint slot = generatedFieldCount + 1; slot <= field.Value.MaximumGeneratedFields; slot++)
				{
					string instanceValueId = field.Key + slot.ToString(CultureInfo.InvariantCulture);
					Template.TypedTemplateInstance.ClearTemplateField(instanceValueId);
					Template.TypedTemplateInstance.SetInstanceValue(instanceValueId, null);
				}
			}
		}

		/// <summary>
		/// Starts from the instance's name and description and walks the reserved keys present in
		/// Fields. Each posted value is first written into the instance and then copied into the
		/// metadata. The minimum and maximum checks use UserInputType as set so far in this loop.
		/// </summary>
		private ResourceTemplateField BuildTemplateFieldMetadata(Dictionary<string, string> fieldValues, ActionCollection response)
		{
			ResourceTemplateField resourceTemplateField = new ResourceTemplateField
			{
				Name = Template.TypedTemplateInstance.Name,
				Description = Template.TypedTemplateInstance.Description,
				TemplateInstanceId = Template.Id
			};
			foreach (string item in ResourceTemplateField.TemplateFieldReservedKeys.Where((string key) => Template.TypedTemplateInstance.TemplateInstance.Fields.ContainsKey(key)))
			{
				string uniqueFieldId = GetUniqueFieldId(item);
				string errorMessage = FillTemplateInstanceField(Template, item, Template.TypedTemplateInstance.TemplateInstance.Fields[item], fieldValues.Get(uniqueFieldId));
				if (errorMessage.IsNotEmpty())
				{
					response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(errorMessage, uniqueFieldId));
					// A value that fails to parse is reported and skipped, so its metadata
					// property keeps its initial value.
					continue;
				}
				switch (item)
				{
				case "@InputType10277ADC":
					resourceTemplateField.UserInputType = (ResourceTemplateFieldUserInputControlType)Enum.Parse(typeof(ResourceTemplateFieldUserInputControlType), (string)Template.TypedTemplateInstance.GetInstanceValue("@InputType10277ADC"));
					continue;
				case "@Minimum10277ADC":
				{
					object minimumValue = Template.TypedTemplateInstance.GetInstanceValue("@Minimum10277ADC");
					// A minimum that is not a double, such as null from an empty optional input,
					// is an error only when a control type other than None was chosen.
					if (minimumValue is double)
					{
						resourceTemplateField.Minimum = (double)minimumValue;
						continue;
					}
					if (resourceTemplateField.UserInputType != ResourceTemplateFieldUserInputControlType.None)
					{
						response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(TemplateInstanceEditorText.ResourceTemplateField_Error_FieldTypeRequiresMinimum.FormatWith(resourceTemplateField.UserInputType.GetLocalized()), uniqueFieldId));
					}
					continue;
				}
				case "@Maximum10277ADC":
				{
					object maximumValue = Template.TypedTemplateInstance.GetInstanceValue("@Maximum10277ADC");
					if (maximumValue is double)
					{
						resourceTemplateField.Maximum = (double)maximumValue;
						continue;
					}
					if (resourceTemplateField.UserInputType != ResourceTemplateFieldUserInputControlType.None)
					{
						response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(TemplateInstanceEditorText.ResourceTemplateField_Error_FieldTypeRequiresMaximum.FormatWith(resourceTemplateField.UserInputType.GetLocalized()), uniqueFieldId));
					}
					continue;
				}
				default:
					// Any reserved key without a case here stops the apply with an exception
					// instead of an error action.
					throw new InvalidOperationException("Unknown resource template field type: " + item);
				}
			}
			return resourceTemplateField;
		}

		/// <summary>
		/// Stores posted metadata under the field key, which still has its '@', and stamps it with
		/// the template id.
		/// </summary>
		private void SetTemplateFieldValue(Dictionary<string, ResourceTemplateFieldInfo> templateFields, string fieldId, string uniqueFieldId)
		{
			ResourceTemplateFieldInfo fieldInfo = templateFields[uniqueFieldId];
			ResourceTemplateField resourceTemplateField = new ResourceTemplateField();
			resourceTemplateField.Name = new LocalizableString(fieldInfo.Name);
			resourceTemplateField.Description = new LocalizableString(fieldInfo.Description);
			resourceTemplateField.Minimum = fieldInfo.Minimum;
			resourceTemplateField.Maximum = fieldInfo.Maximum;
			resourceTemplateField.UserInputType = fieldInfo.ControlType;
			resourceTemplateField.TemplateInstanceId = Template.Id;
			Template.TypedTemplateInstance.SetTemplateFieldValue(fieldId, resourceTemplateField);
		}

		/// <summary>
		/// Applies only to numeric instances with CustomCalculationOrder. Empty text resets the
		/// order to 0. Text that does not parse under CurrentCultures.Formatting reports an error
		/// and leaves the previous order.
		/// </summary>
		private void FillCalculationOrder(Dictionary<string, string> fieldValues, ActionCollection response)
		{
			NumericTemplateInstance numericTemplateInstance = Template.TypedTemplateInstance as NumericTemplateInstance;
			if (numericTemplateInstance != null && numericTemplateInstance.TemplateInstance.CustomCalculationOrder)
			{
				string calculationOrderText = fieldValues.Get(GetUniqueFieldId("CalculationOrder"));
				if (calculationOrderText.IsNotEmpty())
				{
					if (uint.TryParse(calculationOrderText, NumberStyles.Integer, CurrentCultures.Formatting, out var result))
					{
						numericTemplateInstance.CalculationOrder = result;
					}
					else
					{
						response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(TemplateInstanceEditorText.ErrorMessage_InvalidUInt, GetUniqueFieldId("CalculationOrder")));
					}
				}
				else
				{
					numericTemplateInstance.CalculationOrder = 0u;
				}
			}
		}

		private void FillNameAndDescription(Dictionary<string, string> fieldValues, bool onlyValidateGeneratedUserInput, ActionCollection response)
		{
			// For the constant resource, the name comes from the text of the "@Constant" instance
			// value, and any posted name is ignored.
			if (Template.TypedTemplateInstance.TemplateInstance.TemplateResource.Id == SystemResources.Constant)
			{
				Template.TypedTemplateInstance.Name = new LocalizableString(Template.TypedTemplateInstance.GetInstanceValue("@Constant").ToString());
			}
			else
			{
				QueryPart.SetName(Template.TypedTemplateInstance, fieldValues.Get(GetUniqueFieldId("Name_10277ADC")));
			}
			if (!onlyValidateGeneratedUserInput && Template.TypedTemplateInstance.Name.IsNullOrEmpty())
			{
				// The id has no '@', so it is already its own unique id.
				response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(TemplateInstanceEditorText.NameIsARequiredField, "Name_10277ADC"));
			}
			QueryPart.SetDescription(Template.TypedTemplateInstance, fieldValues.Get(GetUniqueFieldId("Description_10277ADC")));
		}

		/// <summary>
		/// Reports formula errors first, keyed by unique id, then required fields that are still
		/// unqualified. The constant resource skips the required-field check. An unqualified key
		/// missing from Fields gets the generic generated-field message.
		/// </summary>
		private void ValidateFields(ActionCollection response)
		{
			foreach (KeyValuePair<string, FormulaValidationReport> invalidFormula in InvalidFormulae)
			{
				response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(invalidFormula.Value.Message, invalidFormula.Key));
			}
			if (Template.TypedTemplateInstance.TemplateInstance.TemplateResource.Id != SystemResources.Constant)
			{
				foreach (string unqualifiedField in Template.TypedTemplateInstance.UnqualifiedFields)
				{
					ExpressionTemplateField expressionTemplateField = Template.TypedTemplateInstance.Fields.GetOrDefault(unqualifiedField);
					string message = ((expressionTemplateField == null) ? TemplateInstanceEditorText.ErrorMessage_RequiredGeneratedField : TemplateInstanceEditorText.ErrorMessage_RequiredField.FormatWith(expressionTemplateField.Name));
					response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(message, GetUniqueFieldId(unqualifiedField)));
				}
			}
		}

		public static string GetUniqueFieldId(string fieldId)
		{
			return fieldId.Trim('@');
		}

		/// <summary>
		/// generatedFieldId keeps the '@' of the field key, while uniqueFieldId trims first and
		/// then appends the index. Both match the slot ids built in FillSingleTemplateFields. Every
		/// slot is parsed as required, and errors are added only when validationFailureCausesError
		/// is true.
		/// </summary>
		private static void ReadGeneratedInput(TypedTemplateInstance typedTemplateInstance, string fieldKey, UserInputType userInputType, uint valueCount, Dictionary<string, string> fieldValues, ActionCollection response, bool validationFailureCausesError)
		{
			for (int i = 1; i <= valueCount; i++)
			{
				string generatedFieldId = fieldKey + i.ToPlainString();
				string uniqueFieldId = GetUniqueFieldId(fieldKey) + i.ToPlainString();
				string errorMessage = ReadUserInput(typedTemplateInstance, generatedFieldId, userInputType, fieldValues.Get(uniqueFieldId), optional: false);
				if (validationFailureCausesError && errorMessage.IsNotEmpty())
				{
					response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(errorMessage, generatedFieldId));
				}
			}
		}

		/// <summary>
		/// Dispatches on field type and returns error text, or empty or null on success; callers
		/// test with IsNotEmpty. Reference fields parse their text with the Guid constructor, so
		/// malformed text throws instead of returning an error.
		/// </summary>
		private static string FillTemplateInstanceField(TemplateInstanceInfo template, string fieldId, ExpressionTemplateField field, string textValue)
		{
			switch (field.FieldType)
			{
			case FieldType.UserInputField:
			case FieldType.TextAreaField:
			case FieldType.RichTextField:
				return ReadUserInput(template.TypedTemplateInstance, fieldId, field.UserInputFieldType, textValue, field.Optional);
			case FieldType.ColorField:
				// The posted text is first evaluated by the current portal theme and then
				// converted from an HTML color into a cube color.
				template.TypedTemplateInstance.SetInstanceValue(fieldId, ColorExtensionMethods.GetCubeColorFromHtmlColor(PortalThemeManager.Current.EvaluateComponentValue(textValue)));
				return string.Empty;
			case FieldType.FormulaField:
			case FieldType.RepeatedQueryField:
			{
				// The count is parsed as an unsigned integer. Invalid text stores
				// DefaultGeneratedFieldCount and returns the error. A count above
				// MaximumGeneratedFields is clamped, so 12 with a maximum of 8 stores 8.
				string errorMessage = ReadUserInput(template.TypedTemplateInstance, fieldId, UserInputType.UnsignedInteger, textValue, optional: false);
				if (errorMessage.IsNotEmpty())
				{
					template.TypedTemplateInstance.SetInstanceValue(fieldId, DefaultGeneratedFieldCount);
					return errorMessage;
				}
				if ((ulong)template.TypedTemplateInstance.GetInstanceValue(fieldId) > (ulong)(long)field.MaximumGeneratedFields)
				{
					template.TypedTemplateInstance.SetInstanceValue(fieldId, (ulong)field.MaximumGeneratedFields);
				}
				return errorMessage;
			}
			case FieldType.MemberReferenceField:
				// DeletedLink clears the reference, and empty text leaves the current reference
				// unchanged. Any other text is resolved in the query by id.
				if (textValue == DeletedLink)
				{
					template.TypedTemplateInstance.SetInstanceValue(fieldId, null);
				}
				else if (textValue.IsNotEmpty())
				{
					Guid memberId = new Guid(textValue);
					template.TypedTemplateInstance.SetInstanceValue(fieldId, new ReferenceMember((ISetComponent)template.Query.FindQueryPart(memberId, false)));
				}
				return string.Empty;
			case FieldType.SetReferenceField:
				if (textValue == DeletedLink)
				{
					template.TypedTemplateInstance.SetInstanceValue(fieldId, null);
				}
				else if (textValue.IsNotEmpty())
				{
					Guid setId = new Guid(textValue);
					template.TypedTemplateInstance.SetInstanceValue(fieldId, new ReferenceSet((ISet)template.Query.FindQueryPart(setId, false)));
				}
				return string.Empty;
			case FieldType.PinReferenceField:
			{
				// Unlike member and set references, this case has no empty-text branch: any text
				// other than DeletedLink is parsed as a GUID.
				if (textValue == DeletedLink)
				{
					template.TypedTemplateInstance.SetInstanceValue(fieldId, null);
					return string.Empty;
				}
				Guid pinId = new Guid(textValue);
				template.TypedTemplateInstance.SetInstanceValue(fieldId, new ReferencePin((KpiPinTemplateInstance)template.Query.FindQueryPart(pinId, false)));
				return string.Empty;
			}
			case FieldType.CheckboxField:
			{
				// bool.TryParse accepts only true or false, ignoring case. Anything else returns
				// an error and leaves the stored value as it was.
				if (!bool.TryParse(textValue, out var result))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidCheckbox;
				}
				template.TypedTemplateInstance.SetInstanceValue(fieldId, result);
				return string.Empty;
			}
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns null on success and error text on failure. A failed parse leaves the stored
		/// value unchanged. Empty optional input clears the value for every type except String,
		/// which is stored as given and sanitized when the instance is HTML. Numeric types use the
		/// default TryParse overloads, so they follow the current culture.
		/// </summary>
		public static string ReadUserInput(TypedTemplateInstance typedTemplateInstance, string fieldId, UserInputType inputType, string textValue, bool optional)
		{
			if (optional && textValue.IsNullOrEmpty() && inputType != UserInputType.String)
			{
				typedTemplateInstance.SetInstanceValue(fieldId, null);
				return null;
			}
			switch (inputType)
			{
			case UserInputType.String:
				typedTemplateInstance.SetInstanceValue(fieldId, typedTemplateInstance.TemplateInstance.IsHtml ? HtmlSanitizer.Sanitize(textValue) : textValue);
				break;
			case UserInputType.Integer:
			{
				if (!long.TryParse(textValue, out var integerValue))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidInt;
				}
				typedTemplateInstance.SetInstanceValue(fieldId, integerValue);
				break;
			}
			case UserInputType.UnsignedInteger:
			{
				if (!ulong.TryParse(textValue, out var unsignedValue))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidUInt;
				}
				typedTemplateInstance.SetInstanceValue(fieldId, unsignedValue);
				break;
			}
			case UserInputType.Double:
			{
				if (!double.TryParse(textValue, out var doubleValue))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidDouble;
				}
				typedTemplateInstance.SetInstanceValue(fieldId, doubleValue);
				break;
			}
			case UserInputType.Percentage:
			{
				// Accepts a plain number or one with a trailing '%'. Either way the value is
				// divided by 100, so "25" and "25%" both store 0.25.
				if (!double.TryParse(textValue, out var percentage) && !(textValue.IsNotEmpty() && textValue.EndsWith("%", StringComparison.Ordinal) && double.TryParse(textValue.Substring(0, textValue.Length - 1), out percentage)))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidDouble;
				}
				typedTemplateInstance.SetInstanceValue(fieldId, percentage / 100.0);
				break;
			}
			case UserInputType.Currency:
			{
				if (!decimal.TryParse(textValue, out var currencyValue))
				{
					return TemplateInstanceEditorText.ErrorMessage_InvalidCurrency;
				}
				typedTemplateInstance.SetInstanceValue(fieldId, currencyValue);
				break;
			}
			default:
				throw new ArgumentOutOfRangeException("UserInputType");
			}
			return null;
		}

		/// <summary>
		/// Lazily yields unique-id and report pairs for each field whose instance value is a
		/// FormulaMember that fails validation against Template.Connection.
		/// </summary>
		private IEnumerable<KeyValuePair<string, FormulaValidationReport>> InvalidFormulae
		{
			get
			{
				TypedTemplateInstance typedTemplateInstance = Template.TypedTemplateInstance;
				foreach (string item in FormulaMemberFields(typedTemplateInstance))
				{
					FormulaValidationReport formulaValidationReport = ValidateFormula(typedTemplateInstance, item);
					if (!formulaValidationReport.IsValid)
					{
						yield return new KeyValuePair<string, FormulaValidationReport>(GetUniqueFieldId(item), formulaValidationReport);
					}
				}
			}
		}

		private static IEnumerable<string> FormulaMemberFields(TypedTemplateInstance typedTemplateInstance)
		{
			// Only keys in Fields are checked, and only those whose current value is a
			// FormulaMember.
			return typedTemplateInstance.Fields.Where((KeyValuePair<string, ExpressionTemplateField> kv) => typedTemplateInstance.GetInstanceValue(kv.Key) is FormulaMember).Select((KeyValuePair<string, ExpressionTemplateField> kv) => kv.Key);
		}

		private FormulaValidationReport ValidateFormula(TypedTemplateInstance typedTemplateInstance, string fieldKey)
		{
			return new FormulaValidator(((FormulaMember)typedTemplateInstance.GetInstanceValue(fieldKey)).Formula).Validate(Template.Connection);
		}
	}
}
