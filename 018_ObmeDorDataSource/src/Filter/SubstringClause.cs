/*
 * Clause data for a substring test on a named column. It holds the operator, the substring to
 * compare with, and a Not flag that negates the test. All values are stored without checks.
 */
namespace ObmeDor.DataSource.Filter;

public class SubstringClause : IClause
{
    public SubstringClause(string columnName, bool not, SubstringOperator @operator, ISubstring substring)
    {
        ColumnName = columnName;
        Not = not;
        Operator = @operator;
        Substring = substring;
    }

    public string ColumnName { get; }
    
    public bool Not { get; }
    
    public SubstringOperator Operator { get; }
    
    public ISubstring Substring { get; }
}
