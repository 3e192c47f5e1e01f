/*
 * Leaf condition of a filter tree: a column and its DataType, an operator, the right-hand
 * expression and a Not flag.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class FilterClause
    {
        public bool Not { get; set; }
        public FilterClauseOperator ClauseOperator { get; set; }
        public string ColumnName { get; set; }
        public DataType DataType { get; set; }
        public FilterClauseExpression Expression { get; set; }
    }
}
