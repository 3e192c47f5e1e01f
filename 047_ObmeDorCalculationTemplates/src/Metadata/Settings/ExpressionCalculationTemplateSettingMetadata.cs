using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Represents metadata for an expression-based calculation template setting, including keys, labels, tooltips, and configuration flags.
/// </summary>
/// <remarks>Use this record to describe the structure and behavior of a setting that accepts an expression
/// within a calculation template.</remarks>
/// <param name="Key">The unique key that identifies the setting.</param>
/// <param name="LabelKey">An optional key for a localized label displayed for the setting in the user interface.</param>
/// <param name="TooltipKey">An optional key for a localized tooltip displayed for the setting in the user interface.</param>
/// <param name="CanBeEmpty">true if the setting can be left empty; otherwise, false.</param>
/// <param name="PlaceholderLabelKey">The key for a localized placeholder label shown when the setting is empty.</param>
/// <param name="DefaultValue">An optional default value for the setting.</param>
public record ExpressionCalculationTemplateSettingMetadata(
	string Key,
	Maybe<string> LabelKey,
	Maybe<string> TooltipKey,
	bool CanBeEmpty,
	string PlaceholderLabelKey,
	Maybe<string> DefaultValue) : IExpressionCalculationTemplateSettingMetadata;
