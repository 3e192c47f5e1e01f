/*
 * Pairs an expression with a target SqlDataType and has the generator produce its SQL through the
 * overload that takes a QCast.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph
{
    public class QCast : IExpression
    {
        public QCast(IExpression expression, SqlDataType dataType)
        {
            Expression = expression;
            DataType = dataType;
        }

        public IExpression Expression { get; }

        public SqlDataType DataType { get; }

        public string GenerateSql(IQuerySqlGenerator generator)
        {
            return generator.GenerateSql(this);
        }
    }
}
