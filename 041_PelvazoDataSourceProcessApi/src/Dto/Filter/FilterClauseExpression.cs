/*
 * Right-hand side of a FilterClause; ExpressionType picks between ColumnExpression and
 * LiteralExpression, a sequence that can hold several values.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class FilterClauseExpression
    {
        public FilterClauseExpressionType ExpressionType { get; set; }
        public ColumnFilterClauseExpression ColumnExpression { get; set; }
        public IEnumerable<LiteralFilterClauseExpression> LiteralExpression { get; set; }
    }
}
