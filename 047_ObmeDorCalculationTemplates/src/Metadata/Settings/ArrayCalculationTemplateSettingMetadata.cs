using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata.Settings;

/// <summary>
/// Provides metadata for an array setting that defines the structure for a collection of
/// calculation template settings.
/// </summary>
/// <remarks>Use this type to describe a setting that accepts multiple items, where each item conforms to a
/// specified metadata definition. Array settings can include labels and tooltips that guide user interaction.</remarks>
/// <param name="Key">The unique key that identifies the array setting.</param>
/// <param name="LabelKey">An optional key for localizing the label of the array setting displayed to users.</param>
/// <param name="TooltipKey">An optional key for localizing the tooltip of the array setting displayed to users.</param>
/// <param name="ItemSettings">The collection of metadata that defines each item in the array.</param>
/// <param name="AddItemLabelKey">The key used to localize the label for the action that adds a new item to the array.</param>
/// <param name="AddItemTooltipKey">The key used to localize the tooltip for the action that adds a new item to the array.</param>
/// <param name="MinimumArrayLength">The minimum number of items required in the array.</param>
public record ArrayCalculationTemplateSettingMetadata(
	string Key,
	Maybe<string> LabelKey,
	Maybe<string> TooltipKey,
	IReadOnlyList<ICalculationTemplateSettingMetadata> ItemSettings,
	string AddItemLabelKey,
	string AddItemTooltipKey,
	int MinimumArrayLength) : IArrayCalculationTemplateSettingMetadata;
