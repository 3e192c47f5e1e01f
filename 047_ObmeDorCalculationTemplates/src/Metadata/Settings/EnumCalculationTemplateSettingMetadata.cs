using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Represents metadata for an enum setting within a calculation template, including its key, default value, labels, tooltips, and available
/// values.
/// </summary>
/// <remarks>Use this type to describe configuration options for calculation templates that require a selection from a
/// predefined set of enum values. All properties are immutable and are set via the constructor.</remarks>
/// <param name="Key">The unique key that identifies the enum setting.</param>
/// <param name="LabelKey">An optional key for localizing the label of the enum setting displayed to users.</param>
/// <param name="TooltipKey">An optional key for localizing the tooltip of the enum setting displayed to users.</param>
/// <param name="DefaultValue">The default value for the enum setting.</param>
/// <param name="Values">A read-only list of <see cref="EnumValueMetadata"/> representing the allowed values for the enum setting.</param>
public record EnumCalculationTemplateSettingMetadata(
	string Key,
	Maybe<string> LabelKey,
	Maybe<string> TooltipKey,
	string DefaultValue,
	IReadOnlyList<EnumValueMetadata> Values) : IEnumCalculationTemplateSettingMetadata;

/// <summary>
/// Represents a record that describes a single enum value, including its underlying value and associated label key for
/// display purposes.
/// </summary>
/// <remarks>The record is immutable and supports value equality.</remarks>
/// <param name="Value">The underlying value of the enum.</param>
/// <param name="LabelKey">The key used to retrieve the localized display label for the enum value.</param>
public record EnumValueMetadata(
	string Value,
	string LabelKey);
