namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IMutableClauseGroup<LoaderClause> to and from its serialization model SClauseGroup; implemented by <see cref="LoaderClauseGroupConverter"/>.
/// </summary>
public interface ILoaderClauseGroupConverter : ISerializationConverter<IMutableClauseGroup<LoaderClause>, SClauseGroup>
{
}
