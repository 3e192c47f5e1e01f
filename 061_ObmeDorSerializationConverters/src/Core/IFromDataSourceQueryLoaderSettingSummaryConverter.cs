namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts FromDataSourceQueryLoaderRefreshSchemaSettingSummary to and from its serialization model SFromDataSourceQueryLoaderSettingSummary; implemented by <see cref="FromDataSourceQueryLoaderSettingSummaryConverter"/>.
/// </summary>
public interface IFromDataSourceQueryLoaderSettingSummaryConverter : ISerializationConverter<FromDataSourceQueryLoaderRefreshSchemaSettingSummary, SFromDataSourceQueryLoaderSettingSummary>
{
}
