/*
 * Joins clauses with And, fixed at 0, or Or, fixed at 1. Attributes tie the enum to localized text
 * and to a JavaScript enum namespace.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using Pelvazo.Attributes;
    using Pelvazo.Localization;

    [LocalizableEnum(typeof(LogicalOperatorText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.Filter")]
    public enum LogicalOperator
    {
        And = 0,
        Or = 1
    }
}
