namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILoaderClauseExpression to and from its serialization model SSourceClauseExpression; implemented by <see cref="LoaderClauseExpressionConverter"/>.
/// </summary>
public interface ILoaderClauseExpressionConverter : ISerializationConverter<ILoaderClauseExpression, SSourceClauseExpression>
{
}
