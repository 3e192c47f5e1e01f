namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Converts FromWarehouseQueryLoaderRefreshSchemaSettingSummary to and from its serialization model SerializationModel.SSqlStatementSettingSummary; implemented by <see cref="SqlStatementSettingSummaryConverter"/>.
/// </summary>
public interface ISqlStatementSettingSummaryConverter : ISerializationConverter<FromWarehouseQueryLoaderRefreshSchemaSettingSummary, SerializationModel.SSqlStatementSettingSummary>
{
}
