/*
 * Selects which field of a FilterClauseExpression holds the operand.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public enum FilterClauseExpressionType { Column, Literal }
}
