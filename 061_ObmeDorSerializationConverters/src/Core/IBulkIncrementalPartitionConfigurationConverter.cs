namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a data-source loader's BulkIncrementalPartitionConfiguration to and from
/// SBulkIncrementalPartitionConfiguration; implemented by <see cref="BulkIncrementalPartitionConfigurationConverter"/>.
/// </summary>
public interface IBulkIncrementalPartitionConfigurationConverter
    : ISerializationConverter<BulkIncrementalPartitionConfiguration, SBulkIncrementalPartitionConfiguration>
{
}
