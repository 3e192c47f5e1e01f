/*
 * Describe one template setting by its Key and optional label and tooltip keys, with
 * sub-interfaces adding data by kind: a placeholder and optional default for expressions, a join
 * flag for columns, a fixed default and allowed values for enums, and nested settings with a
 * minimum length for arrays.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// A setting of a calculation template; one of the five kinds below
/// (see <see cref="CalculationTemplateSettingMetadataExtensions.Match{T}"/>).
/// </summary>
public interface ICalculationTemplateSettingMetadata
{
	string Key { get; }
	Maybe<string> LabelKey { get; }
	Maybe<string> TooltipKey { get; }
}

public interface IExpressionCalculationTemplateSettingMetadata : ICalculationTemplateSettingMetadata
{
	bool CanBeEmpty { get; }
	string PlaceholderLabelKey { get; }
	Maybe<string> DefaultValue { get; }
}

public interface IParameterCalculationTemplateSettingMetadata : ICalculationTemplateSettingMetadata
{
}

public interface IColumnCalculationTemplateSettingMetadata : ICalculationTemplateSettingMetadata
{
	bool IncludeInJoin { get; }
}

public interface IEnumCalculationTemplateSettingMetadata : ICalculationTemplateSettingMetadata
{
	/// <summary>
	/// This default is a plain string, unlike the expression setting's Maybe.
	/// </summary>
	string DefaultValue { get; }
	IReadOnlyList<EnumValueMetadata> Values { get; }
}

public interface IArrayCalculationTemplateSettingMetadata : ICalculationTemplateSettingMetadata
{
	/// <summary>
	/// Items are themselves settings of any kind, so arrays can hold arrays.
	/// </summary>
	IReadOnlyList<ICalculationTemplateSettingMetadata> ItemSettings { get; }
	string AddItemLabelKey { get; }
	string AddItemTooltipKey { get; }
	int MinimumArrayLength { get; }
}
