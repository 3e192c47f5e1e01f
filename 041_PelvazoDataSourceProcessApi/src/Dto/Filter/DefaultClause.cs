/*
 * Clause tying a column to a named parameter through Equal, HasValue or In.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public class DefaultClause
    {
        public string ColumnName { get; set; }
        public DefaultClauseOperator ClauseOperator { get; set; }
        public string ParameterName { get; set; }
    }
}
