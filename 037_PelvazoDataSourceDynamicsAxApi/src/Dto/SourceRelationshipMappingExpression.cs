namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// One side of a relationship mapping. ExpressionType says which field applies: SourceColumnName
/// for both column kinds, LiteralValue for a literal, ParameterName for a parameter.
/// </summary>
public record SourceRelationshipMappingExpression(SourceRelationshipExpressionType ExpressionType, string SourceColumnName, string LiteralValue, string ParameterName);
