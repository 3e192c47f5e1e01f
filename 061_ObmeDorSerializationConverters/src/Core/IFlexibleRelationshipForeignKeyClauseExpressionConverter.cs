namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IFlexibleRelationshipForeignKeyClauseExpression to and from its serialization model SClauseExpression; implemented by <see cref="FlexibleRelationshipForeignKeyClauseExpressionConverter"/>.
/// </summary>
public interface IFlexibleRelationshipForeignKeyClauseExpressionConverter : ISerializationConverter<IFlexibleRelationshipForeignKeyClauseExpression, SClauseExpression>
{
}
