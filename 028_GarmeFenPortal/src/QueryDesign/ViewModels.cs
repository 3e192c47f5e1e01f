/*
 * Holds the data types that carry a query design between server and client. QueryDesignState is
 * filled through chained calls: SetStackControllerStatePocketKey and AddPlaceholder each change
 * the instance and return it. AddPlaceholder turns a helper and a typed placeholder into a
 * QueryPlaceholderInfo, and these are kept in insertion order. QueryViewModel and
 * QueryPlaceholderViewModel describe a query and its placeholders, with their parts and
 * quick-access templates. QueryFunctionViewModel lists its fields as QueryTemplateFieldViewModel
 * subclasses. Their shared constructor copies the key and texts of one template field, and each
 * subclass adds its own value and, where it can be parameterized, a Parameter.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.QueryDesign;

/// <summary>
/// Pairs a placeholder helper with the diagnosis exception raised for it; being a record, two
/// instances are equal when both members are equal.
/// </summary>
public record QueryPlaceholderDiagnosis(PlaceholderHelper PlaceholderHelper, QueryPartDiagnosisException DiagnosisException);
public class QueryDesignState
{
	/// <summary>
	/// Starts as null and stays null until SetStackControllerStatePocketKey is called, since the
	/// private setter leaves that method as the only way to change it.
	/// </summary>
	public string TemplateInstanceStackControllerStatePocketKey { get; private set; } = null;

	/// <summary>
	/// Overwrites any earlier key, null included, and returns this same instance so the call can be
	/// chained with AddPlaceholder.
	/// </summary>
	public QueryDesignState SetStackControllerStatePocketKey(string statePocketKey)
	{
		this.TemplateInstanceStackControllerStatePocketKey = statePocketKey;
		return this;
	}

	/// <summary>
	/// Appends one entry per call without checking for duplicates, so adding the same placeholder
	/// twice gives two entries with the same PlaceholderGuid. StatePocketKey comes from the helper,
	/// while the guid, inline template type and single-part flag come from the placeholder. The
	/// optional texts stay null when omitted.
	/// </summary>
	public QueryDesignState AddPlaceholder(QueryPlaceholderHelper placeholderHelper, TypedQueryPlaceholder placeholder, string caption, string? longCaption = null, string? helperText = null)
	{
		_placeholders.Add(new QueryPlaceholderInfo()
		{
			StatePocketKey = placeholderHelper.StatePocketKey,
			PlaceholderGuid = placeholder.PlaceholderGuid,
			Caption = caption,
			LongCaption = longCaption,
			HelperText = helperText,
			InlineTemplateType = placeholder.InlineTemplateType,
			IsSinglePartOnly = placeholder.FieldType.IsSingleQueryPartField(),
		});
		return this;
	}

	/// <summary>
	/// Exposes the backing list as a read-only collection in the order AddPlaceholder added the
	/// entries.
	/// </summary>
	public IReadOnlyCollection<QueryPlaceholderInfo> Placeholders => _placeholders;
	private readonly List<QueryPlaceholderInfo> _placeholders = new();
}

/// <summary>
/// One registered placeholder as recorded by QueryDesignState.AddPlaceholder; every object
/// initializer must set the required members, while LongCaption and HelperText may stay null.
/// </summary>
public class QueryPlaceholderInfo
{
	public required string StatePocketKey { get; set; }
	public required string Caption { get; set; }
	public string? LongCaption { get; set; }
	public string? HelperText { get; set; }
	public required Guid PlaceholderGuid { get; set; }
	public required InlineTemplateType InlineTemplateType { get; set; }
	public required bool IsSinglePartOnly { get; set; }
}

/// <summary>
/// Both lists start empty rather than null, whereas StackStatePocketKey has no default and may be
/// null.
/// </summary>
[UsedInTypeScript]
public class QueryViewModel
{
	public string? StackStatePocketKey { get; set; }
	public IList<QueryPlaceholderViewModel> Placeholders { get; set; } = new List<QueryPlaceholderViewModel>();
	public IList<string> MeasureGroups { get; set; } = new List<string>();
}

[UsedInTypeScript]
public abstract class QueryTemplateFieldViewModel
{
	public Guid QueryPartId { get; }
	public string FieldKey { get; }
	public string Caption { get; }
	public string Description { get; }
	public string LongDescription { get; }
	public bool IsAdvanced { get; }
	public bool IsOptional { get; }

	/// <summary>
	/// Copies the field key and the Advanced and Optional flags from the template field. A missing
	/// Name, Description or ExtendedDescription becomes an empty string, so the three text
	/// properties are never null. QueryPartId takes the templateInstanceId argument.
	/// </summary>
	protected QueryTemplateFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field)
	{
		this.QueryPartId = templateInstanceId;
		this.FieldKey = field.Key;
		this.Caption = field.Value.Name?.Value ?? string.Empty;
		this.Description = field.Value.Description?.Value ?? string.Empty;
		this.LongDescription = field.Value.ExtendedDescription?.Value ?? string.Empty;
		this.IsAdvanced = field.Value.Advanced;
		this.IsOptional = field.Value.Optional;
	}

	/// <summary>
	/// Runtime type name of the concrete subclass, so a TextInputFieldViewModel reports
	/// "TextInputFieldViewModel" even when held through this base type.
	/// </summary>
	public string ClientType => this.GetType().Name;

}

[UsedInTypeScript]
public class QueryPlaceholderViewModel
{
	public string StatePocketKey { get; set; }
	public Guid PlaceholderGuid { get; set; }
	public string Caption { get; set; }
	public string? LongCaption { get; set; }
	public string HelperText { get; set; }
	public string IconUrl { get; set; }

	/// <summary>
	/// Defaults to None, just as QuickAccessOnly and IsSinglePartOnly default to false.
	/// </summary>
	public InlineTemplateType QuickAccessType { get; set; } = InlineTemplateType.None;

	public bool QuickAccessOnly { get; set; } = false;

	public bool IsSinglePartOnly { get; set; } = false;

	/// <summary>
	/// QuickAccess starts as an empty list, whereas Parts has no default and stays null unless
	/// assigned.
	/// </summary>
	public IReadOnlyCollection<QuickAccessTemplateInfo> QuickAccess { get; set; } = new List<QuickAccessTemplateInfo>();

	public IReadOnlyCollection<QueryPartViewModel>? Parts { get; set; }
}

[UsedInTypeScript]
public class QuickAccessTemplateInfo
{
	public Guid ResourceId { get; set; }
	public string Caption { get; set; }
	public string Tooltip { get; set; }
	public string? IconUrl { get; set; }
	public IconName IconName { get; set; }
	public IReadOnlyCollection<string> AlternativeNames { get; set; } = new List<string>();
	public bool IsSymbol { get; set; }
}

[UsedInTypeScript]
public class QueryPlaceholderFieldViewModel : QueryTemplateFieldViewModel
{
	public QueryPlaceholderFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field)
		: base(templateInstanceId, field)
	{
	}

	/// <summary>
	/// Not set by the constructor, so it is null until the caller assigns it.
	/// </summary>
	public QueryPlaceholderViewModel Model { get; set; }
}

[UsedInTypeScript]
public class QueryPartViewModel
{
	public Guid Guid { get; set; }
	public Guid? ResourceId { get; set; }
	public string IconUrl { get; set; }
	public string Caption { get; set; }
	public string Tooltip { get; set; }
}

[UsedInTypeScript]
public class QueryFunctionViewModel
{
	public Guid Guid { get; set; }
	public string EditorStatePocketKey { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public string TemplateName { get; set; }
	public Guid ResourceId { get; set; }
	public bool ShowAdvancedByDefault { get; set; } = false;
	/// <summary>
	/// Has no default and stays null until assigned, unlike the list defaults on the other view
	/// models.
	/// </summary>
	public IReadOnlyCollection<QueryTemplateFieldViewModel> Fields { get; set; }
}

[UsedInTypeScript]
public class TextInputFieldViewModel : QueryTemplateFieldViewModel, IParameterizableFieldViewModel
{
	public TextInputFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
	{
	}

	public string Value { get; set; }

	/// <summary>
	/// Not set by the constructor and null until assigned; the same holds for Parameter on the
	/// other parameterizable field models.
	/// </summary>
	public QueryParameterViewModel Parameter { get; set; }
}

[UsedInTypeScript]
public class NumberInputFieldViewModel : QueryTemplateFieldViewModel, IParameterizableFieldViewModel
{
	public NumberInputFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
	{
	}

	/// <summary>
	/// Value is always a double; the Integer flag is stored beside it and is not applied to Value
	/// by this class.
	/// </summary>
	public double Value { get; set; }
	public bool Integer { get; set; }

	public QueryParameterViewModel Parameter { get; set; }
}

[UsedInTypeScript]
public class CheckboxFieldViewModel : QueryTemplateFieldViewModel, IParameterizableFieldViewModel
{
	public CheckboxFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
	{
	}

	public bool Checked { get; set; }

	public QueryParameterViewModel Parameter { get; set; }
}

[UsedInTypeScript]
public class DropDownFieldViewModel : QueryTemplateFieldViewModel, IParameterizableFieldViewModel
{
	/// <summary>
	/// Items starts as an empty list, while Value, Parameter and Editable keep their type defaults
	/// until assigned.
	/// </summary>
	public IReadOnlyCollection<FieldItemViewModel> Items { get; set; } = new List<FieldItemViewModel>();

	public DropDownFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
	{
	}

	public string Value { get; set; }

	public QueryParameterViewModel Parameter { get; set; }

	public bool Editable { get; set; }
}
