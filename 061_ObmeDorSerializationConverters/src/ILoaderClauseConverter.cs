namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts LoaderClause to and from its serialization model SSourceClause; implemented by <see cref="LoaderClauseConverter"/>.
/// </summary>
public interface ILoaderClauseConverter : ISerializationConverter<LoaderClause, SSourceClause>
{
}
