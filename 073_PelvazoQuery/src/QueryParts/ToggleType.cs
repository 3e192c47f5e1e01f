/*
 * Toggle control kinds: CheckBox, the default at 0, or RadioButton.
 */
using Pelvazo.Localization;
using Pelvazo.Query.QueryParts.ExpressionTemplates;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(ExpressionTemplateText))]
    public enum ToggleType
    {
        CheckBox,
        RadioButton
    }
}
