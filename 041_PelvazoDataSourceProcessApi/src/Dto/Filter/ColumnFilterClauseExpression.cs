/*
 * Filter operand that refers to another column by name and DataType.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class ColumnFilterClauseExpression
    {
        public string ColumnName { get; set; }
        public DataType ColumnDataType { get; set; }
    }
}
