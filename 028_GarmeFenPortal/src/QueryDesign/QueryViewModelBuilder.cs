/*
 * Turns a query design's state into view models for the query designer UI. The outer class is a
 * thin entry point: each call creates a fresh Builder and hands it the injected URL resolver and
 * template information factory along with the caller's theme manager. QueryModel fills one
 * QueryViewModel with measure groups and one placeholder entry per designed placeholder, each
 * carrying its converted query parts. TemplateInstanceModel builds a function view model whose
 * fields are dispatched by field type into text, number, checkbox, drop-down, radio, colour,
 * reference and nested placeholder models. Nested placeholders call back into the same query part
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Utilities;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.QueryDesign; public partial class QueryViewModelBuilder: IQueryViewModelBuilder
{
	/// <summary>
	/// These dependencies live as long as the facade and are passed to a new Builder on every call,
	/// while the theme manager is supplied per call instead.
	/// </summary>
	Pelvazo.Web.Core.IContentUrlResolver _urlResolver; GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.IPlaceholderHelperProvider _placeholderHelpers; GarmeFen.Portal.Controls.PlaceholderTemplateInformationFactory _templateInformationFactory;
	public QueryViewModelBuilder(Pelvazo.Web.Core.IContentUrlResolver urlResolver, GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.IPlaceholderHelperProvider placeholderHelpers, GarmeFen.Portal.Controls.PlaceholderTemplateInformationFactory templateInformationFactory)
	{
		_urlResolver = urlResolver; _placeholderHelpers = placeholderHelpers; _templateInformationFactory = templateInformationFactory;
	}
	public QueryViewModel QueryModel(QueryDesignState queryDesign, GarmeFen.Resources.Themes.IThemeManager themeManager, string statePocketKey)
	{
		// A new Builder per call means its Model starts empty. The stack state pocket key is
		// copied onto the model before any measure group or placeholder is added.
		var builder = new Builder(_urlResolver, _templateInformationFactory, themeManager) { TemplateInstanceStackControllerStatePocketKey = queryDesign.TemplateInstanceStackControllerStatePocketKey };
		// Measure groups are filled only when the request's own state pocket has already been
		// initialized; otherwise Model.MeasureGroups keeps whatever the QueryViewModel constructor
		// gave it.
		if (_placeholderHelpers.StatePocketHasBeenInitialized(statePocketKey))
			builder.PopulateMeasureGroups(_placeholderHelpers.ForStatePocket(statePocketKey));
		// Placeholders keep the design's order, and each one resolves its parts through the helper
		// for its own state pocket key, not the request's key.
		foreach (var placeholderInfo in queryDesign.Placeholders)
			builder.AddBasePlaceholder(placeholderInfo, _placeholderHelpers.ForStatePocket(placeholderInfo.StatePocketKey));
		// Returns the accumulated model, whose placeholder list has exactly one entry per design
		// placeholder.
		return builder.Model;
	}
	/// <summary>
	/// Single-part and template-instance requests also use a throwaway Builder, so its Model is
	/// never filled and only the returned view model matters.
	/// </summary>
	public QueryPartViewModel QueryPartModel(GarmeFen.Portal.Controls.PlaceholderHelper placeholderHelper, Pelvazo.Query.QueryParts.IQueryPart queryPart, GarmeFen.Resources.Themes.IThemeManager themeManager)
	=> new Builder(_urlResolver, _templateInformationFactory, themeManager).QueryPartViewModel(queryPart, placeholderHelper);
	public QueryFunctionViewModel TemplateInstanceModel(string templateEditorStatePocketKey, GarmeFen.Portal.Controls.TemplateInstanceInfo template, GarmeFen.Resources.Themes.IThemeManager themeManager)
	=> new Builder(_urlResolver, _templateInformationFactory, themeManager).TemplateInstance(templateEditorStatePocketKey, template);
	partial class Builder
	{
		Pelvazo.Web.Core.IContentUrlResolver _contentUrlResolver; GarmeFen.Portal.Controls.PlaceholderTemplateInformationFactory _templateInformationFactory; GarmeFen.Resources.Themes.IThemeManager _themeManager;
		public Builder(Pelvazo.Web.Core.IContentUrlResolver contentUrlResolver, GarmeFen.Portal.Controls.PlaceholderTemplateInformationFactory templateInformationFactory, GarmeFen.Resources.Themes.IThemeManager themeManager)
		{
			// Model is created once here and is the only state the builder accumulates across
			// calls to PopulateMeasureGroups and AddBasePlaceholder.
			_contentUrlResolver = contentUrlResolver; _templateInformationFactory = templateInformationFactory; _themeManager = themeManager; Model = new QueryViewModel();
		}
		public QueryViewModel Model { get; }
		/// <summary>
		/// Pass-through to Model.StackStatePocketKey, so setting it in an object initializer writes
		/// straight into the model being built.
		/// </summary>
		public string TemplateInstanceStackControllerStatePocketKey
		{
			get
			{
				return Model.StackStatePocketKey;
			}
			set
			{
				Model.StackStatePocketKey = value;
			}
		}
		/// <summary>
		/// Replaces the measure group list with the names found for the helper's query and
		/// connection, materialized into a list at this point.
		/// </summary>
		public void PopulateMeasureGroups(GarmeFen.Portal.Controls.PlaceholderHelper helper)
		=> Model.MeasureGroups = Pelvazo.Olap.Query.MeasureGroupNames.GetMeasureGroupNames(helper.Query, helper.Connection).ToList();
		public void AddBasePlaceholder(GarmeFen.Portal.QueryDesign.QueryPlaceholderInfo placeholderInfo, GarmeFen.Portal.Controls.PlaceholderHelper helper)
		{
			// The placeholder found by guid supplies the icon, the quick-access rule and the tab
			// query parts, while captions, helper text and the inline template type come from the
			// design info.
			var queryPlaceholder = helper.FindPlaceholderById(placeholderInfo.PlaceholderGuid);
			// QuickAccessOnly is true whenever the placeholder's secondary template is anything
			// other than InsertFunction.
			Model.Placeholders.Add(new QueryPlaceholderViewModel()
			{
				StatePocketKey = placeholderInfo.StatePocketKey,
				PlaceholderGuid = placeholderInfo.PlaceholderGuid,
				Caption = placeholderInfo.Caption,
				LongCaption = placeholderInfo.LongCaption,
				HelperText = placeholderInfo.HelperText,
				IconUrl = _contentUrlResolver.Create(queryPlaceholder.FieldType.GetPlaceholderImagePath()),
				QuickAccessType = placeholderInfo.InlineTemplateType,
				QuickAccess = QuickAccessTemplates(placeholderInfo.InlineTemplateType),
				QuickAccessOnly = queryPlaceholder.SecondaryTemplate != Pelvazo.Query.SystemResources.InsertFunction,
				IsSinglePartOnly = placeholderInfo.IsSinglePartOnly,
				Parts = QueryParts(helper, queryPlaceholder.GetTabQueryParts(helper))
			});
		}
		/// <summary>
		/// Yields the resource id behind a query part after looking past reference wrappers. Only
		/// calculated member and named set instances qualify; every other part, including parts
		/// that are not resource references at all, gives null.
		/// </summary>
		static Guid? GetResourceId(Pelvazo.Query.QueryParts.IQueryPart queryPart)
		{
			bool isResourceRef;
			var resourceReference = Pelvazo.Query.QueryParts.QueryPart.UnwrapPastReferencedQueryPart(queryPart, true) as Pelvazo.Query.QueryParts.IResourceReferenceQueryPart;
			if (resourceReference != null)
				switch (resourceReference)
				{
				case Pelvazo.Query.QueryParts.PelvazoCalculatedMemberInstance:
				case Pelvazo.Query.QueryParts.PelvazoNamedSetInstance:
					isResourceRef = true;
					break;
				default:
					isResourceRef = false;
					break;
				}
			else isResourceRef = false;
			// The id comes from whatever SingleOrDefaultIfMore returns for the reference list; a
			// null there also makes the whole result null through the ?. operator.
			return isResourceRef ? resourceReference.ResourceReferences.SingleOrDefaultIfMore()?.Id : null;
		}
		/// <summary>
		/// Fields are built in the instance's rendering order, and the calculation order drop-down,
		/// when present, is appended last. A missing description becomes an empty string rather
		/// than null.
		/// </summary>
		public QueryFunctionViewModel TemplateInstance(string templateEditorStatePocketKey, GarmeFen.Portal.Controls.TemplateInstanceInfo template)
		{
			var instance = template.TypedTemplateInstance;
			// ShowAdvancedByDefault is set when a custom calculation order is non-zero or any
			// advanced field already has a value.
			return new QueryFunctionViewModel()
			{
				Guid = instance.Guid,
				EditorStatePocketKey = templateEditorStatePocketKey,
				Name = instance.Name.Value,
				Description = instance.Description?.Value ?? string.Empty,
				TemplateName = instance.TemplateResourceReference.Name.Value,
				ResourceId = instance.TemplateResourceReference.Id,
				ShowAdvancedByDefault = AnyAdvancedOptionsModified(instance),
				Fields = instance.FieldsForRendering().SelectMany(field => TemplateField(template, field)).Concat(CalculationOrderField(instance)).ToList()
			};
		}
		/// <summary>
		/// Maps one template field to zero or more field view models by its FieldType. Most cases
		/// yield one model. Generated field types yield a count input followed by one entry per
		/// generated field, and AdvancedToggle or unknown types yield none.
		/// </summary>
		IEnumerable<QueryTemplateFieldViewModel> TemplateField(GarmeFen.Portal.Controls.TemplateInstanceInfo template, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		{
			var instance = template.TypedTemplateInstance;
			switch (field.Value.FieldType)
			{
			case Pelvazo.Query.QueryParts.FieldType.ReferenceMeasure:
			case Pelvazo.Query.QueryParts.FieldType.SelectHierarchy:
			case Pelvazo.Query.QueryParts.FieldType.SelectLevel:
			case Pelvazo.Query.QueryParts.FieldType.SelectMeasure:
			case Pelvazo.Query.QueryParts.FieldType.SelectMeasureGroup:
			case Pelvazo.Query.QueryParts.FieldType.SelectMember:
			case Pelvazo.Query.QueryParts.FieldType.SelectOlapDimension:
			case Pelvazo.Query.QueryParts.FieldType.SelectOlapLevel:
			case Pelvazo.Query.QueryParts.FieldType.SelectOlapMember:
			case Pelvazo.Query.QueryParts.FieldType.SelectPartitionedSlicerDimension:
				// Selection-style fields hold at most one query part, shown as a nested
				// placeholder.
				return SingleQueryPartPlaceholder(template, field);
			case Pelvazo.Query.QueryParts.FieldType.MemberSet:
				// Set-valued fields use the SetList's sets as the nested placeholder's parts. When
				// the value is absent or not a SetList, the placeholder is still emitted with an
				// empty part list.
				return FunctionPlaceholder(template, field, (instance.GetInstanceValue(field.Key) as Pelvazo.Query.QueryParts.SetList)?.Sets ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
			case Pelvazo.Query.QueryParts.FieldType.NewniSet:
				return SingleQueryPartPlaceholder(template, field);
			case Pelvazo.Query.QueryParts.FieldType.Formula:
				// Formula and Aggregate fields both read the components of a FormulaMember value
				// and fall back to an empty part list in the same way.
				return FunctionPlaceholder(template, field, (instance.GetInstanceValue(field.Key) as Pelvazo.Query.QueryParts.FormulaMember)?.Formula.Components ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
			case Pelvazo.Query.QueryParts.FieldType.Aggregate:
				return FunctionPlaceholder(template, field, (instance.GetInstanceValue(field.Key) as Pelvazo.Query.QueryParts.FormulaMember)?.Formula.Components ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
			case Pelvazo.Query.QueryParts.FieldType.GeneratedNumericTextField:
				return GeneratedNumericFields(template, field);
			case Pelvazo.Query.QueryParts.FieldType.InputField:
				return InputField(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.GeneratedUserInputField:
				return GeneratedUserInputFields(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.CheckboxField:
				return Checkbox(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.DropDownField:
				return DropDown(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.RadioButtons:
				return RadioButtons(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.ReferenceMember:
				// Reference fields take the template's placeholder helper so the referenced part's
				// current caption can be looked up.
				return ReferenceMember(instance, field, template.PlaceholderHelper);
			case Pelvazo.Query.QueryParts.FieldType.ReferenceSet:
				return ReferenceSet(instance, field, template.PlaceholderHelper);
			case Pelvazo.Query.QueryParts.FieldType.ReferencePin:
				return ReferencePin(instance, field, template.PlaceholderHelper);
			case Pelvazo.Query.QueryParts.FieldType.SelectDistinctSetOfTuples:
				return FunctionPlaceholder(template, field, (instance.GetInstanceValue(field.Key) as Pelvazo.Query.QueryParts.SetList)?.Sets ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
			case Pelvazo.Query.QueryParts.FieldType.ColorField:
				return ColorField(instance, field);
			case Pelvazo.Query.QueryParts.FieldType.AdvancedToggle:
				// AdvancedToggle produces no field of its own.
				return Enumerable.Empty<QueryTemplateFieldViewModel>();
			case Pelvazo.Query.QueryParts.FieldType.SelectMeasureSet:
				return FunctionPlaceholder(template, field, (instance.GetInstanceValue(field.Key) as Pelvazo.Query.QueryParts.SetList)?.Sets ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
			default:
				return Enumerable.Empty<QueryTemplateFieldViewModel>();
			}
		}
		static bool AnyAdvancedOptionsModified(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance)
		=> CalculationOrderModified(templateInstance) || AnyAdvancedFieldsModified(templateInstance);
		/// <summary>
		/// Needs the instance to be a NumericTemplateInstance whenever CustomCalculationOrder is
		/// set, because the cast throws otherwise. A custom order of 0 counts as unmodified.
		/// </summary>
		static bool CalculationOrderModified(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance)
		=> templateInstance.TemplateInstance.CustomCalculationOrder && ((Pelvazo.Query.QueryParts.TemplateInstances.NumericTemplateInstance)templateInstance).CalculationOrder != 0;
		/// <summary>
		/// Checks every declared field, not only those from FieldsForRendering. An advanced field
		/// counts as modified as soon as it holds any non-null instance value, even one equal to
		/// its default.
		/// </summary>
		static bool AnyAdvancedFieldsModified(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance)
		=> templateInstance.Fields.Any(f => f.Value.Advanced && templateInstance.GetInstanceValue(f.Key) is not null);
		IEnumerable<ColorFieldViewModel> ColorField(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		{
			// An unset stored value falls back to the field's default, so an untouched field shows
			// the default as selected. Both values are converted from cube colour to HTML colour
			// through Safe.
			var defaultColor = (field.Value.DefaultValue?.Value as string);
			var selectedColor = (templateInstance.GetInstanceValue(field.Key) as string) ?? defaultColor;
			// Only a PropertyName of exactly "Fore_Color" selects the foreground icon; every other
			// colour field gets the background icon. Swatches are copied into a new list for each
			// colour field.
			yield return new ColorFieldViewModel(templateInstance.Guid, field)
			{
				DefaultColor = defaultColor.Safe(Pelvazo.Colors.ColorExtensionMethods.GetHtmlColorFromCubeColor),
				SelectedColor = selectedColor.Safe(Pelvazo.Colors.ColorExtensionMethods.GetHtmlColorFromCubeColor),
				IconName = field.Value.PropertyName == "Fore_Color" ? Pelvazo.Web.Core.IconNames.ForegroundColor : Pelvazo.Web.Core.IconNames.BackgroundColor,
				Swatches = _themeManager.SwatchColors.ToList()
			};
		}
		static IEnumerable<ReferenceQueryPartFieldViewModel> ReferenceMember(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field, GarmeFen.Portal.Controls.PlaceholderHelper helper)
		=> ReferenceQueryPartField(new ReferenceMemberFieldViewModel(templateInstance.Guid, field), templateInstance, field, helper);
		static IEnumerable<ReferenceQueryPartFieldViewModel> ReferenceSet(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field, GarmeFen.Portal.Controls.PlaceholderHelper helper)
		=> ReferenceQueryPartField(new ReferenceSetFieldViewModel(templateInstance.Guid, field), templateInstance, field, helper);
		static IEnumerable<ReferenceQueryPartFieldViewModel> ReferencePin(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field, GarmeFen.Portal.Controls.PlaceholderHelper helper)
		=> ReferenceQueryPartField(new ReferencePinFieldViewModel(templateInstance.Guid, field), templateInstance, field, helper);
		static IEnumerable<ReferenceQueryPartFieldViewModel> ReferenceQueryPartField(ReferenceQueryPartFieldViewModel referenceField, Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field, GarmeFen.Portal.Controls.PlaceholderHelper helper)
		{
			// The stored value is cast directly, so it must be null or a ReferenceQueryPart. With
			// no reference, the view model is still returned with its id and caption properties
			// left as constructed.
			var reference = (Pelvazo.Query.QueryParts.ReferenceQueryPart)templateInstance.GetInstanceValue(field.Key);
			if (reference != null)
			{
				referenceField.FieldQueryPartId = reference.Guid;
				// When the target can no longer be found, the caption falls back to the name
				// snapshot saved on the reference. ReferencedQueryPartId keeps the stored id
				// either way.
				var referenceTarget = helper.FindQueryPart(reference.ReferenceId);
				referenceField.ReferencedQueryPartId = reference.ReferenceId;
				referenceField.ReferencedQueryPartCaption = referenceTarget?.Caption ?? reference.ReferenceNameSnapshot.Value;
			}
			yield return referenceField;
		}
		static IEnumerable<RadioButtonViewModel> RadioButtons(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		{
			// An unset value falls back to the first item's value, so a radio group with items
			// always has a selection; with no items, Value stays null.
			yield return new RadioButtonViewModel(templateInstance.Guid, field)
			{
				Value = (templateInstance.GetInstanceValue(field.Key) as string) ?? field.Value.FieldItems.FirstOrDefault()?.Value,
				Items = field.Value.FieldItems.Select(item => new FieldItemViewModel
				{
					Caption = item.Name.Value,
					Tooltip = item.Description?.Value ?? string.Empty,
					Value = item.Value
				}).ToList()
			};
		}
		/// <summary>
		/// Unlike radio buttons, an unset drop-down gets an empty string as its value. The model
		/// passes through ResourceTemplateField and is then wrapped as a one-element sequence.
		/// </summary>
		static IEnumerable<DropDownFieldViewModel> DropDown(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		=> ResourceTemplateField(templateInstance, field, new DropDownFieldViewModel(templateInstance.Guid, field)
		{
			Value = (templateInstance.GetInstanceValue(field.Key) as string) ?? string.Empty,
			Items = field.Value.FieldItems.Select(item => new FieldItemViewModel
			{
				Caption = item.Name.Value,
				Tooltip = item.Description?.Value ?? string.Empty,
				Value = item.Value
			}).ToList()
		}).ToEnumerable();
		/// <summary>
		/// Convert.ToBoolean with the invariant culture turns a null value into false and parses
		/// strings such as "True" or "false". Any other text throws a FormatException.
		/// </summary>
		static IEnumerable<CheckboxFieldViewModel> Checkbox(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		=> ResourceTemplateField(templateInstance, field, new CheckboxFieldViewModel(templateInstance.Guid, field) { Checked = Convert.ToBoolean(templateInstance.GetInstanceValue(field.Key), System.Globalization.CultureInfo.InvariantCulture) }).ToEnumerable();
		/// <summary>
		/// Yields an int input for the field itself, then one input per generated field. Each name
		/// is GeneratedUserInputFieldName with the tuple's second item placed at {0}; for example,
		/// "Value {0}" with 3 gives "Value 3". Each generated field inherits the parent's
		/// UserInputFieldType, so InputField picks the same editor for all of them.
		/// </summary>
		static IEnumerable<QueryTemplateFieldViewModel> GeneratedUserInputFields(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		=> NumberInput<int>(templateInstance, field, false).ToEnumerable().Concat<QueryTemplateFieldViewModel>(templateInstance.GeneratedFields(field.Key).SelectMany(generated => InputField(templateInstance, KeyValuePair.Create(generated.Item1, new Pelvazo.Query.QueryParts.ExpressionTemplateField
		{
			Name = new GarmeFen.Core.Localization.LocalizableString(string.Format(field.Value.GeneratedUserInputFieldName.Value, generated.Item2)),
			UserInputFieldType = field.Value.UserInputFieldType
		}))));
		static IEnumerable<QueryTemplateFieldViewModel> InputField(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		{
			// Chooses the numeric type for the number editor from the user input type. Only String
			// gets a text model, and any type not listed falls back to double.
			switch (field.Value.UserInputFieldType)
			{
			case Pelvazo.Query.QueryParts.UserInputType.String:
				return ResourceTemplateField(templateInstance, field, new TextInputFieldViewModel(templateInstance.Guid, field)
				{
					Value = (templateInstance.GetInstanceValue(field.Key) as string) ?? string.Empty
				}).ToEnumerable();
			case Pelvazo.Query.QueryParts.UserInputType.Integer:
				// Integer and UnsignedInteger are the only cases that pass true as NumberInput's
				// third argument.
				return NumberInput<long>(templateInstance, field, true).ToEnumerable();
			case Pelvazo.Query.QueryParts.UserInputType.UnsignedInteger:
				return NumberInput<ulong>(templateInstance, field, true).ToEnumerable();
			case Pelvazo.Query.QueryParts.UserInputType.Double:
				return NumberInput<double>(templateInstance, field, false).ToEnumerable();
			case Pelvazo.Query.QueryParts.UserInputType.Currency:
				return NumberInput<decimal>(templateInstance, field, false).ToEnumerable();
			case Pelvazo.Query.QueryParts.UserInputType.Percentage:
				// Percentage uses double and passes an extra argument of 100 to NumberInput.
				return NumberInput<double>(templateInstance, field, false, 100).ToEnumerable();
			default:
				return NumberInput<double>(templateInstance, field, false).ToEnumerable();
			}
		}
		/// <summary>
		/// Wraps the stored value with Maybe and keeps it only if it is an IQueryPart, which gives
		/// a part list of zero or one entries.
		/// </summary>
		IEnumerable<QueryTemplateFieldViewModel> SingleQueryPartPlaceholder(GarmeFen.Portal.Controls.TemplateInstanceInfo template, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		=> FunctionPlaceholder(template, field, MaybeEx.Maybe<object>(template.TypedTemplateInstance.GetInstanceValue(field.Key)).OfType<Pelvazo.Query.QueryParts.IQueryPart>());
		IEnumerable<QueryTemplateFieldViewModel> GeneratedNumericFields(GarmeFen.Portal.Controls.TemplateInstanceInfo template, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field)
		=> NumberInput<int>(template.TypedTemplateInstance, field, false).ToEnumerable().Concat<QueryTemplateFieldViewModel>(template.TypedTemplateInstance.GeneratedFields(field.Key).SelectMany(generated =>
		{
			// Each generated field is shown as a nested formula placeholder named after its
			// FormulaMember. FieldType is forced to Formula so the formula icon is used. A missing
			// member gives a null name, which FunctionPlaceholder turns into an empty caption, and
			// no parts.
			var formulaMember = template.TypedTemplateInstance.GetInstanceValue(generated.Item1) as Pelvazo.Query.QueryParts.FormulaMember;
			return FunctionPlaceholder(template, KeyValuePair.Create(generated.Item1, new Pelvazo.Query.QueryParts.ExpressionTemplateField
			{
				Name = formulaMember?.Name,
				FieldType = Pelvazo.Query.QueryParts.FieldType.Formula
			}), formulaMember?.Formula.Components ?? Enumerable.Empty<Pelvazo.Query.QueryParts.IQueryPart>());
		}));
		IEnumerable<QueryPlaceholderFieldViewModel> FunctionPlaceholder(GarmeFen.Portal.Controls.TemplateInstanceInfo template, KeyValuePair<string, Pelvazo.Query.QueryParts.ExpressionTemplateField> field, IEnumerable<Pelvazo.Query.QueryParts.IQueryPart> queryParts)
		{
			// The placeholder registered for this field key supplies the guid and quick-access
			// settings. When none is found, the guid is Guid.Empty, the quick-access type is the
			// enum default, and QuickAccessOnly is true because a null CanInsertFunction is not
			// true.
			var templateKey = template.PlaceholderHelper.FindPlaceholderForField(field.Key);
			// Nested placeholders carry the template's helper state pocket key, and their parts
			// are converted with the same helper as the template.
			yield return new QueryPlaceholderFieldViewModel(template.TypedTemplateInstance.Guid, field)
			{
				Model = new QueryPlaceholderViewModel()
				{
					StatePocketKey = template.PlaceholderHelperStatePocketKey,
					PlaceholderGuid = templateKey?.PlaceholderGuid ?? Guid.Empty,
					Caption = field.Value.Name?.Value ?? string.Empty,
					LongCaption = field.Value.Description?.Value ?? string.Empty,
					HelperText = field.Value.ExtendedDescription?.Value ?? string.Empty,
					IconUrl = _contentUrlResolver.Create(field.Value.FieldType.GetPlaceholderImagePath()),
					QuickAccessType = templateKey?.InlineTemplateType ?? default(InlineTemplateType),
					QuickAccess = QuickAccessTemplates(templateKey?.InlineTemplateType ?? default(InlineTemplateType)),
					QuickAccessOnly = templateKey?.CanInsertFunction != true,
					Parts = QueryParts(template.PlaceholderHelper, queryParts)
				}
			};
		}
		/// <summary>
		/// Each inline template description from the factory becomes a quick-access entry through
		/// QuickAccessTemplate, in the factory's order.
		/// </summary>
		List<QuickAccessTemplateInfo> QuickAccessTemplates(GarmeFen.Portal.Controls.InlineTemplateType inlineTemplateType)
		=> _templateInformationFactory.InlineTemplateInformation(inlineTemplateType).Select(QuickAccessTemplate).ToList();
		/// <summary>
		/// Converts the parts right away, so the view model holds a list rather than a deferred
		/// query.
		/// </summary>
		List<QueryPartViewModel> QueryParts(GarmeFen.Portal.Controls.PlaceholderHelper placeholderHelper, IEnumerable<Pelvazo.Query.QueryParts.IQueryPart> queryParts)
		=> queryParts.Select(qp => QueryPartViewModel(qp, placeholderHelper)).ToList();
		static IEnumerable<QueryTemplateFieldViewModel> CalculationOrderField(Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance)
		{
			// Emitted only for instances with a custom calculation order; the value is read
			// through the same NumericTemplateInstance cast as in CalculationOrderModified.
			if (!templateInstance.TemplateInstance.CustomCalculationOrder)
				yield break;
			var calculationOrder = ((Pelvazo.Query.QueryParts.TemplateInstances.NumericTemplateInstance)templateInstance).CalculationOrder;
			// The field key is the literal "CalculationOrder" taken from nameof, and the field is
			// flagged Advanced. Its items are an empty choice followed by the pre-aggregation,
			// aggregation and post-aggregation presets of 1000, 2000 and 3000, with parameters
			// disallowed.
			yield return new DropDownFieldViewModel(templateInstance.Guid, KeyValuePair.Create(nameof(Pelvazo.Query.QueryParts.TemplateInstances.NumericTemplateInstance.CalculationOrder), new Pelvazo.Query.QueryParts.ExpressionTemplateField
			{
				Name = new GarmeFen.Core.Localization.LocalizableString(GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText.Label_CalculationOrderOptional),
				Description = new GarmeFen.Core.Localization.LocalizableString(GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText.ToolTip_CalculationOrder),
				Advanced = true
			}))
			{
				// An order of 0 shows as the empty item, and any other order shows as its plain
				// string. For example, 2000 gives "2000" and matches the aggregation preset, while
				// 1500 gives "1500" and matches none of the four items.
				Value = calculationOrder == 0 ? string.Empty : calculationOrder.ToPlainString(),
				Items = new List<FieldItemViewModel> { new FieldItemViewModel() { Caption = string.Empty, Tooltip = string.Empty, Value = string.Empty }, new FieldItemViewModel() { Caption = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PreAggregation, Tooltip = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PreAggregation_Desc, Value = 1000u.ToPlainString() }, new FieldItemViewModel() { Caption = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_Aggregation, Tooltip = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_Aggregation_Desc, Value = 2000u.ToPlainString() }, new FieldItemViewModel() { Caption = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PostAggregation, Tooltip = Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText.PresetCalculationOrder_PostAggregation_Desc, Value = 3000u.ToPlainString() } },
				Parameter = new QueryParameterViewModel { IsAllowed = false },
				Editable = true
			};
		}
	}
}
