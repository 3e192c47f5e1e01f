namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FlexibleRelationshipPrimaryKeyParameterClauseExpressionState to and from its serialization model SParameterClauseExpression; implemented by <see cref="FlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipPrimaryKeyParameterClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipPrimaryKeyParameterClauseExpressionState, SParameterClauseExpression>
{
}
