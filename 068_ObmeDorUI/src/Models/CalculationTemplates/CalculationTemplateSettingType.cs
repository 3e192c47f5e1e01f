/*
 * Kinds a calculation template setting can take, numbered 0 (Expression) to 4 (Array).
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.CalculationTemplates
{
    [TypeScriptEnum("ObmeDor.UI")]
    public enum CalculationTemplateSettingType
    {
        Expression,
        Column,
        Parameter,
        Enum,
        Array
    }
}
