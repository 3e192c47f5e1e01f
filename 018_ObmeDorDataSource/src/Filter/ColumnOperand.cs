/*
 * Operand that refers to a column by its name instead of holding a literal value.
 */
namespace ObmeDor.DataSource.Filter
{
    public class ColumnOperand : IOperand
    {
        public ColumnOperand(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }
}
