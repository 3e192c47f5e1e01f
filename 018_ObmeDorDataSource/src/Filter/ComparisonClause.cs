/*
 * Leaf filter condition that compares a named column, described by its source data type, against
 * an operand using a comparison operator, with a not flag.
 */
using System.Diagnostics;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Filter
{
    [DebuggerDisplay("SourceClause on {ColumnName} column")]
    public class ComparisonClause : IClause
    {
        public ComparisonClause(string columnName, ISourceDataType columnDataType, bool not, ComparisonOperator @operator, IOperand operand)
        {
            ColumnName = columnName;
            ColumnDataType = columnDataType;
            Not = not;
            Operator = @operator;
            Operand = operand;
        }

        public string ColumnName { get; }

        public ISourceDataType ColumnDataType { get; }

        public bool Not { get; }

        public ComparisonOperator Operator { get; }

        /// <summary>
        /// When read through OperandExtensions.Match, the operand must be a ColumnOperand or a
        /// LiteralOperand, because any other kind throws.
        /// </summary>
        public IOperand Operand { get; }
    }
}
