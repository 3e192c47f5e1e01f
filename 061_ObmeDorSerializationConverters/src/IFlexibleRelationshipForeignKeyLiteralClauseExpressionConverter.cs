namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FlexibleRelationshipForeignKeyLiteralClauseExpression to and from its serialization model SLiteralColumnClauseExpression; implemented by <see cref="FlexibleRelationshipForeignKeyLiteralClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipForeignKeyLiteralClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipForeignKeyLiteralClauseExpression, SLiteralColumnClauseExpression>
{
}
