namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FilterLiteralClauseExpression to and from its serialization model SLiteralColumnClauseExpression; implemented by <see cref="FilterLiteralClauseExpressionConverter"/>.
/// </summary>
public interface IFilterLiteralClauseExpressionConverter : ISerializationConverter<FilterLiteralClauseExpression, SLiteralColumnClauseExpression>
{
}
