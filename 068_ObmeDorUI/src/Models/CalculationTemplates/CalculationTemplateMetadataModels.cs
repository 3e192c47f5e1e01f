/*
 * Builds the view models that describe a calculation template and its settings to the client, from
 * the domain metadata models. The factory's Create copies the template's label keys and maps each
 * setting through Match into one of five setting view models, recursing for array item settings.
 * The constructors turn each Maybe value into a nullable string with OrNull and call ToList on
 * every sequence, so the lazy Select pipelines built by the factory run once, when the view model
 * is constructed. Each setting view model carries a fixed Type value that the client can switch on
 * to tell the kinds apart.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.CalculationTemplates;

/// <summary>
/// Metadata about how a <see cref="ObmeDor.CalculationTemplates.Metadata.CalculationTemplateMetadataModel" /> should be
/// displayed in the client.
/// </summary>
[UsedInTypeScript]
public class CalculationTemplateMetadataViewModel
{
    public CalculationTemplateMetadataViewModel(
        CalculationTemplateId id,
        string nameLabelKey,
        string tooltipKey,
        Maybe<string> groupLabelKey,
        IEnumerable<ICalculationTemplateSettingMetadataViewModel> settings)
    {
        // The typed id is cast to TypedString and then to string, so the client receives a plain
        // string id.
        Id = (string)(TypedString)id;
        NameLabelKey = nameLabelKey;
        TooltipKey = tooltipKey;
        // A group label that is absent in the domain metadata becomes null here.
        GroupLabelKey = groupLabelKey.OrNull();
        // ToList runs the factory's lazy Select here, so each setting is mapped once rather than
        // every time Settings is enumerated.
        Settings = settings.ToList();
    }

    public string Id { get; }
    public string NameLabelKey { get; }
    public string TooltipKey { get; }
    public string? GroupLabelKey { get; }
    public IEnumerable<ICalculationTemplateSettingMetadataViewModel> Settings { get; }
}

/// <summary>
/// The factory has no fields, so one shared container instance can serve every caller.
/// </summary>
[SingleInstance]
public class CalculationTemplateMetadataViewModelFactory
{
    /// <summary>
    /// Passes the template's label keys through unchanged and lets the local SettingViewModel
    /// function translate each domain setting into its client view model.
    /// </summary>
    public CalculationTemplateMetadataViewModel Create(
        ObmeDor.CalculationTemplates.CalculationTemplateId id,
        ObmeDor.CalculationTemplates.Metadata.CalculationTemplateMetadataModel metadata)
    {
        return new CalculationTemplateMetadataViewModel(
            id,
            metadata.NameLabelKey,
            metadata.TooltipKey,
            metadata.GroupLabelKey,
            metadata.Settings.Select(SettingViewModel));

        // Array settings call this function again for their item settings, so nested arrays are
        // mapped to any depth.
        ICalculationTemplateSettingMetadataViewModel SettingViewModel(ICalculationTemplateSettingMetadata metadata)
        {
            // Each named arm handles one setting kind, and every arm builds its own view model
            // class; a new setting kind needs a new arm here and a matching view model class.
            return metadata.Match<ICalculationTemplateSettingMetadataViewModel>(
                expression: expression => new ExpressionCalculationTemplateSettingMetadataViewModel(
                    key: expression.Key,
                    labelKey: expression.LabelKey,
                    tooltipKey: expression.TooltipKey,
                    canBeEmpty: expression.CanBeEmpty,
                    placeholderLabelKey: expression.PlaceholderLabelKey),


                parameter: parameter => new ParameterCalculationTemplateSettingMetadataViewModel(
                    key: parameter.Key,
                    labelKey: parameter.LabelKey,
                    tooltipKey: parameter.TooltipKey),

                column: column => new ColumnCalculationTemplateSettingMetadataViewModel(
                    key: column.Key,
                    labelKey: column.LabelKey,
                    tooltipKey: column.TooltipKey),

                @enum: @enum => new EnumCalculationTemplateSettingMetadataViewModel(
                    key: @enum.Key,
                    labelKey: @enum.LabelKey,
                    tooltipKey: @enum.TooltipKey,
                    values: @enum.Values.Select(v => new EnumCalculationTemplateSettingOptionViewModel(v.Value, v.LabelKey))
                ),

                array: array => new ArrayCalculationTemplateSettingMetadataViewModel(
                    key: array.Key,
                    groupSettings: array.ItemSettings.Select(SettingViewModel),
                    labelKey: array.LabelKey,
                    tooltipKey: array.TooltipKey,
                    addItemLabelKey: array.AddItemLabelKey,
                    addItemTooltipKey: array.AddItemTooltipKey,
                    minimumArrayLength: array.MinimumArrayLength));
        }
    }
}

/// <summary>
/// Describes a repeatable group of settings: GroupSettings holds the already mapped item settings,
/// and the minimum length and add-item keys are passed through unchanged.
/// </summary>
[UsedInTypeScript]
public class ArrayCalculationTemplateSettingMetadataViewModel : ICalculationTemplateSettingMetadataViewModel
{
    public ArrayCalculationTemplateSettingMetadataViewModel(string key,
                                                            IEnumerable<ICalculationTemplateSettingMetadataViewModel> groupSettings,
                                                            Maybe<string> labelKey,
                                                            Maybe<string> tooltipKey,
                                                            string addItemLabelKey,
                                                            string addItemTooltipKey,
                                                            int minimumArrayLength)
    {
        Key = key;
        // Materializing here also runs the recursive mapping of every nested item setting.
        GroupSettings = groupSettings.ToList();
        LabelKey = labelKey.OrNull();
        TooltipKey = tooltipKey.OrNull();
        AddItemLabelKey = addItemLabelKey;
        AddItemTooltipKey = addItemTooltipKey;
        MinimumArrayLength = minimumArrayLength;
    }

    public string Key { get; }
    public IEnumerable<ICalculationTemplateSettingMetadataViewModel> GroupSettings { get; }

    public string? LabelKey { get; }
    public string? TooltipKey { get; }
    public string AddItemLabelKey { get; }
    public string AddItemTooltipKey { get; }
    public int MinimumArrayLength { get; }
    /// <summary>
    /// The discriminator is fixed per class and never depends on constructor input.
    /// </summary>
    public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Array;
}

/// <summary>
/// Client view of a column setting, which carries only its key and optional label and tooltip keys.
/// </summary>
[UsedInTypeScript]
public class ColumnCalculationTemplateSettingMetadataViewModel : ICalculationTemplateSettingMetadataViewModel
{
    public ColumnCalculationTemplateSettingMetadataViewModel(string key, Maybe<string> labelKey, Maybe<string> tooltipKey)
    {
        Key = key;
        LabelKey = labelKey.OrNull();
        TooltipKey = tooltipKey.OrNull();
    }

    public string Key { get; }
    public string? LabelKey { get; }
    public string? TooltipKey { get; }
    public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Column;
}

/// <summary>
/// Client view of a choice setting, listing its allowed options as value and label key pairs.
/// </summary>
[UsedInTypeScript]
public class EnumCalculationTemplateSettingMetadataViewModel : ICalculationTemplateSettingMetadataViewModel
{

    public EnumCalculationTemplateSettingMetadataViewModel(string key,
                                                           Maybe<string> labelKey,
                                                           Maybe<string> tooltipKey,
                                                           IEnumerable<EnumCalculationTemplateSettingOptionViewModel> values)
    {
        Key = key;
        LabelKey = labelKey.OrNull();
        TooltipKey = tooltipKey.OrNull();
        // The options keep the order of the domain metadata values.
        Values = values.ToList();
    }

    public string Key { get; }
    public string? LabelKey { get; }
    public string? TooltipKey { get; }
    public IReadOnlyList<EnumCalculationTemplateSettingOptionViewModel> Values { get; }
    public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Enum;
}
/// <summary>
/// One selectable option: Value is what gets stored, and LabelKey is what the client shows.
/// </summary>
[UsedInTypeScript]
public class EnumCalculationTemplateSettingOptionViewModel
{

    public EnumCalculationTemplateSettingOptionViewModel(string value, string labelKey)
    {
        Value = value;
        LabelKey = labelKey;
    }

    public string Value { get; }
    public string LabelKey { get; }
}

/// <summary>
/// Client view of an expression setting; CanBeEmpty and PlaceholderLabelKey are copied from the
/// domain metadata without any checks.
/// </summary>
[UsedInTypeScript]
public class ExpressionCalculationTemplateSettingMetadataViewModel : ICalculationTemplateSettingMetadataViewModel
{
    public ExpressionCalculationTemplateSettingMetadataViewModel(
        string key,
        Maybe<string> labelKey,
        Maybe<string> tooltipKey,
        bool canBeEmpty,
        string placeholderLabelKey)
    {
        Key = key;
        LabelKey = labelKey.OrNull();
        TooltipKey = tooltipKey.OrNull();
        PlaceholderLabelKey = placeholderLabelKey;
        CanBeEmpty = canBeEmpty;
    }

    public string Key { get; }
    public string? LabelKey { get; }
    public string? TooltipKey { get; }
    public string PlaceholderLabelKey { get; }
    public bool CanBeEmpty { get; }
    public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Expression;
}

/// <summary>
/// Client view of a parameter setting, with the same shape as the column setting but a different
/// Type value.
/// </summary>
[UsedInTypeScript]
public class ParameterCalculationTemplateSettingMetadataViewModel : ICalculationTemplateSettingMetadataViewModel
{

    public ParameterCalculationTemplateSettingMetadataViewModel(string key, Maybe<string> labelKey, Maybe<string> tooltipKey)
    {
        Key = key;
        LabelKey = labelKey.OrNull();
        TooltipKey = tooltipKey.OrNull();
    }

    public string Key { get; }
    public string? LabelKey { get; }
    public string? TooltipKey { get; }
    public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Parameter;
}
