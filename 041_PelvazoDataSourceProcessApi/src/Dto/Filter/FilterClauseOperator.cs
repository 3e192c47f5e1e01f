namespace Pelvazo.DataSourceProcess.Api.Dto.Filter;

/// <summary>
/// The operator of a filter clause: the comparisons take an operand, In a list of them, BeginsWith,
/// Contains and EndsWith a substring; IsNull, IsEmpty and IsWhiteSpace take none. The values are the
/// wire form, so the order stays.
/// </summary>
public enum FilterClauseOperator
{
    Equal,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual,
    In,
    IsNull,
    BeginsWith,
    Contains,
    EndsWith,
    IsEmpty,
    IsWhiteSpace
}
