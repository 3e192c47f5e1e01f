namespace ObmeDor.DataSource.Schema;

/// <summary>
/// One side of a source relationship mapping: a column, a column matched ignoring case, a literal
/// or a parameter (SourceRelationshipMappingExpressionExtensions.Match).
/// </summary>
public interface ISourceRelationshipMappingExpression
{
}

public interface ISourceRelationshipMappingExpressionVisitor<out T>
{
    T Visit(ColumnSourceRelationshipMappingExpression expression);

    T Visit(CaseInsensitiveColumnSourceRelationshipMappingExpression expression);

    T Visit(LiteralSourceRelationshipMappingExpression expression);

    T Visit(ParameterSourceRelationshipMappingExpression expression);
}

/// <summary>
/// A column of the table, matched by exact name.
/// </summary>
public record ColumnSourceRelationshipMappingExpression(string SourceColumnName) : ISourceRelationshipMappingExpression;

/// <summary>
/// A column of the table, matched by name ignoring case.
/// </summary>
public record CaseInsensitiveColumnSourceRelationshipMappingExpression(string SourceColumnName) : ISourceRelationshipMappingExpression;

/// <summary>
/// A fixed value the other side must equal.
/// </summary>
public record LiteralSourceRelationshipMappingExpression(string LiteralValue) : ISourceRelationshipMappingExpression;

/// <summary>
/// The value of the named model parameter.
/// </summary>
public record ParameterSourceRelationshipMappingExpression(string Name) : ISourceRelationshipMappingExpression;
