/*
 * Clause data for a single-operand string test on a named column, with a Not flag for negation.
 * Every value is set once in the constructor.
 */
namespace ObmeDor.DataSource.Filter;

public class UnaryStringClause : IClause
{
    public UnaryStringClause(string columnName, bool not, UnaryStringOperator @operator)
    {
        ColumnName = columnName;
        Not = not;
        Operator = @operator;
    }

    public string ColumnName { get; }
    
    public bool Not { get; }
    
    public UnaryStringOperator Operator { get; }
}
