namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState to and from its serialization model SLiteralColumnClauseExpression; implemented by <see cref="FlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipPrimaryKeyLiteralClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState, SLiteralColumnClauseExpression>
{
}
