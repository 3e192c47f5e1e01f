namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FilterColumnClauseExpression to and from its serialization model SColumnClauseExpression; implemented by <see cref="FilterColumnClauseExpressionConverter"/>.
/// </summary>
public interface IFilterColumnClauseExpressionConverter : ISerializationConverter<FilterColumnClauseExpression, SColumnClauseExpression>
{
}
