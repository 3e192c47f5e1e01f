namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FromDataSourceTableLoaderRefreshSchemaSettingSummary to and from its serialization model SFromDataSourceTableLoaderSettingSummary; implemented by <see cref="FromDataSourceTableLoaderSettingSummaryConverter"/>.
/// </summary>
public interface IFromDataSourceTableLoaderSettingSummaryConverter : ISerializationConverter<FromDataSourceTableLoaderRefreshSchemaSettingSummary, SFromDataSourceTableLoaderSettingSummary>
{
}
