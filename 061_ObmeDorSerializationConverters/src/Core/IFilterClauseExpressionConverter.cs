namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IFilterClauseExpression to and from its serialization model SClauseExpression; implemented by <see cref="FilterClauseExpressionConverter"/>.
/// </summary>
public interface IFilterClauseExpressionConverter : ISerializationConverter<IFilterClauseExpression, SClauseExpression>
{
}
