/*
 * Lists the thirteen filter operators, numbered by order from Equal as 0 to In as 12. Inserting a
 * member shifts the values of every later member. Attributes tie the enum to localized text and to
 * a JavaScript enum namespace.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using Pelvazo.Attributes;
    using Pelvazo.Localization;

    [LocalizableEnum(typeof(OperatorTypeText))]
    [JavaScriptEnum("ObmeDor.UI.Pipeline.Filter")]
    public enum OperatorType 
    {
        Equal,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Contains,
        StartsWith,
        EndsWith,
        HasValue, 
        IsNull,
        IsNotNull,
        IsEmpty,
        In
    }
}
