namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FilterParameterClauseExpression to and from its serialization model SParameterClauseExpression; implemented by <see cref="FilterParameterClauseExpressionConverter"/>.
/// </summary>
public interface IFilterParameterClauseExpressionConverter : ISerializationConverter<FilterParameterClauseExpression, SParameterClauseExpression>
{
}
