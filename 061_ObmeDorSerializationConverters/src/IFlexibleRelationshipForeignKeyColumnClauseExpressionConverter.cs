namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FlexibleRelationshipForeignKeyColumnClauseExpression to and from its serialization model SColumnClauseExpression; implemented by <see cref="FlexibleRelationshipForeignKeyColumnClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipForeignKeyColumnClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipForeignKeyColumnClauseExpression, SColumnClauseExpression>
{
}
