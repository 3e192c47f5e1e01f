/*
 * Value kinds a user input can take, from String, the default at 0, through Percentage.
 */
using Pelvazo.Localization;
using Pelvazo.Query.QueryParts.ExpressionTemplates;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(ExpressionTemplateText))]
    public enum UserInputType
    {
        String,
        Integer,
        UnsignedInteger,
        Double,
        Currency,
        Percentage
    }
}
