using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Metadata of a setting whose value is a model parameter.
/// </summary>
/// <param name="Key">The unique key that identifies the setting.</param>
/// <param name="LabelKey">An optional localization key for the label displayed in the UI.</param>
/// <param name="TooltipKey">An optional localization key for the tooltip displayed in the UI.</param>
public record ParameterCalculationTemplateSettingMetadata(
	string Key,
	Maybe<string> LabelKey,
	Maybe<string> TooltipKey) : IParameterCalculationTemplateSettingMetadata;
