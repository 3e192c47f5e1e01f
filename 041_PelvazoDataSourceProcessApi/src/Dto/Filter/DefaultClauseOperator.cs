/*
 * Operators a DefaultClause may apply to its column.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter;

public enum DefaultClauseOperator
{
    Equal,
    HasValue,
    In
}
