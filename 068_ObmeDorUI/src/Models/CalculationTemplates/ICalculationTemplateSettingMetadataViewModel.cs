/*
 * Read-only metadata for one calculation template setting: its key and setting type.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.CalculationTemplates
{
    [UsedInTypeScript]
    public interface ICalculationTemplateSettingMetadataViewModel
    {
        string Key { get; }
        CalculationTemplateSettingType Type { get; }
    }
}
