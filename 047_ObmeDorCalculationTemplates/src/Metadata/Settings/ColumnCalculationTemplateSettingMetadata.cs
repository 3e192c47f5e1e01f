using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Represents metadata for a column-based calculation template setting, including localization keys and join behavior options.
/// </summary>
/// <remarks>Use this type to describe a setting that references a column in calculation templates. All properties are immutable and set via the constructor.</remarks>
/// <param name="Key">The unique key that identifies the column setting.</param>
/// <param name="LabelKey">An optional localization key for the label displayed in the UI.</param>
/// <param name="TooltipKey">An optional localization key for the tooltip displayed in the UI.</param>
/// <param name="IncludeInJoin">A value indicating whether the column should be included in join operations.</param>
public record ColumnCalculationTemplateSettingMetadata(
	string Key,
	Maybe<string> LabelKey,
	Maybe<string> TooltipKey,
	bool IncludeInJoin
) : IColumnCalculationTemplateSettingMetadata;
