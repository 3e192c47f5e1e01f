namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FlexibleRelationshipPrimaryKeyColumnClauseExpressionState to and from its serialization model SColumnClauseExpression; implemented by <see cref="FlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipPrimaryKeyColumnClauseExpressionState, SColumnClauseExpression>
{
}
