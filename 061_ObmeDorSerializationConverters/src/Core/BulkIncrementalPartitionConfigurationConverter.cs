/*
 * Converts a bulk incremental partition configuration in both directions. The column name,
 * partition size and empty-partition threshold are copied as they are, the enabled flag is stored
 * under another name, and the period and start-of-year enums move through ConvertByName. Nothing
 * is validated or defaulted here, so any value read from storage reaches the domain constructor
 * unchanged.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Field by field (Enabled is saved as Active); the period and start of year by name.
/// </summary>
[SingleInstance(As = new[] { typeof(IBulkIncrementalPartitionConfigurationConverter) })]
public class BulkIncrementalPartitionConfigurationConverter
    : ReferenceTypeConverter<BulkIncrementalPartitionConfiguration, SBulkIncrementalPartitionConfiguration>,
      IBulkIncrementalPartitionConfigurationConverter
{
    protected override SBulkIncrementalPartitionConfiguration ToSerializationModelWhenNotNull(BulkIncrementalPartitionConfiguration domainModel) =>
        new()
        {
            Active = domainModel.Enabled,
            PartitionColumnName = domainModel.PartitionColumnName,
            PartitionSize = domainModel.PartitionSize,
            PartitionPeriod = domainModel.PartitionPeriod.ConvertByName<SPartitionPeriod>(),
            BulkLoadEmptyPartitionThreshold = domainModel.BulkLoadEmptyPartitionThreshold,
            StartOfYear = domainModel.StartOfYear.ConvertByName<SPartitioningStartOfYear>()
        };

    // Arguments are positional. Active feeds the enabled flag first, then come column name, size,
    // period, threshold and start of year, the same order in which the properties are written.
    protected override BulkIncrementalPartitionConfiguration ToDomainModelWhenNotNull(SBulkIncrementalPartitionConfiguration serializationModel) =>
        new(serializationModel.Active,
            serializationModel.PartitionColumnName,
            serializationModel.PartitionSize,
            serializationModel.PartitionPeriod.ConvertByName<PartitionPeriod>(),
            serializationModel.BulkLoadEmptyPartitionThreshold,
            serializationModel.StartOfYear.ConvertByName<PartitioningStartOfYear>());
}
