namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IFlexibleRelationshipPrimaryKeyClauseExpressionState to and from its serialization model SClauseExpression; implemented by <see cref="FlexibleRelationshipPrimaryKeyClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipPrimaryKeyClauseExpressionConverter : ISerializationConverter<IFlexibleRelationshipPrimaryKeyClauseExpressionState, SClauseExpression>
{
}
