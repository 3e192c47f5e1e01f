using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph;

/// <summary>
/// A value-producing node of a query: a column, literal, function or calculation.
/// </summary>
public interface IExpression
{
    /// <summary>
    /// Null where the type is not known, for example for raw calculation text.
    /// </summary>
    SqlDataType DataType { get; }

    string GenerateSql(IQuerySqlGenerator generator);
}

/// <summary>
/// A condition of a WHERE, ON, HAVING or WHEN clause.
/// </summary>
public interface IConstraint
{
    string GenerateSql(IConstraintSqlGenerator generator);
}

/// <summary>
/// A statement that changes warehouse data or structure.
/// </summary>
public interface IModifySql
{
    string GenerateSql(IModifySqlGenerator generator);
}
