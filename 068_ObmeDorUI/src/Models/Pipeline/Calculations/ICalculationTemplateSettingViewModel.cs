/*
 * Template setting view model: a string key plus a setting type from the calculation template
 * models.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.CalculationTemplates;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public interface ICalculationTemplateSettingViewModel
    {
        string Key { get; }

        CalculationTemplateSettingType Type { get; }
    }
}
