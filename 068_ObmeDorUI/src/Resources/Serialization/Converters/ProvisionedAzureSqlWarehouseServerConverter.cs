/*
 * Converts provisioned Azure SQL warehouse server state, whose only serialized value is
 * BulkCopyBatchSize, copied unchanged in both directions. It needs no injected converters and is
 * registered as a single instance under its interface.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IProvisionedAzureSqlWarehouseServerConverter) })]

    public class ProvisionedAzureSqlWarehouseServerConverter: ReferenceTypeConverter<IProvisionedAzureSqlWarehouseServerState, SProvisionedAzureSqlWarehouseServer>,
         IProvisionedAzureSqlWarehouseServerConverter
    {
        protected override SProvisionedAzureSqlWarehouseServer ToSerializationModelWhenNotNull(IProvisionedAzureSqlWarehouseServerState domainModel)
        {
            return new SProvisionedAzureSqlWarehouseServer
            {
                BulkCopyBatchSize = domainModel.BulkCopyBatchSize
            };
        }

        protected override IProvisionedAzureSqlWarehouseServerState ToDomainModelWhenNotNull(SProvisionedAzureSqlWarehouseServer serializationModel)
        {
            // No check is applied here, so whatever batch size was stored reaches the state
            // constructor unchanged.
            return new ProvisionedAzureSqlWarehouseServerState(serializationModel.BulkCopyBatchSize);
        }
    }
}
