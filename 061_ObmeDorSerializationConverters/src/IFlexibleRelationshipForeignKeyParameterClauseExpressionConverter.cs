namespace ObmeDor.Serialization.Converters;

using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Primitives;

/// <summary>
/// Converts FlexibleRelationshipForeignKeyParameterClauseExpression to and from its serialization model SParameterClauseExpression; implemented by <see cref="FlexibleRelationshipForeignKeyParameterClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipForeignKeyParameterClauseExpressionConverter : ISerializationConverter<FlexibleRelationshipForeignKeyParameterClauseExpression, SParameterClauseExpression>
{
}
