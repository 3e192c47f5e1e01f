/*
 * Represents a row count with no inputs; each DataType read creates a new integer type.
 */
namespace ObmeDor.SqlGraph.Expressions;

using DataTypes;

public class QRowCount: IExpression {
    public SqlDataType DataType => new SqlIntegerDataType();

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}
