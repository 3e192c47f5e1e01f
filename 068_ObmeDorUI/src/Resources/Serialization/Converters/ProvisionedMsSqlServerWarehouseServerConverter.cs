/*
 * Converts provisioned MsSqlServer warehouse server state in the same way as its Azure SQL
 * counterpart. BulkCopyBatchSize is the only value and is copied unchanged in both directions. The
 * class has no injected dependencies and is registered as a single instance.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
	[SingleInstance(As = new[] { typeof(IProvisionedMsSqlServerWarehouseServerConverter) })]
	public class ProvisionedMsSqlServerWarehouseServerConverter : ReferenceTypeConverter<IProvisionedMsSqlServerWarehouseServerState, SProvisionedMsSqlServerWarehouseServer>,
		 IProvisionedMsSqlServerWarehouseServerConverter
	{
		protected override SProvisionedMsSqlServerWarehouseServer ToSerializationModelWhenNotNull(IProvisionedMsSqlServerWarehouseServerState domainModel)
		{
			return new SProvisionedMsSqlServerWarehouseServer
			{
				BulkCopyBatchSize = domainModel.BulkCopyBatchSize
			};
		}

		protected override IProvisionedMsSqlServerWarehouseServerState ToDomainModelWhenNotNull(SProvisionedMsSqlServerWarehouseServer serializationModel)
		{
			// The stored value goes to the ProvisionedMsSqlServerWarehouseServerState constructor
			// without any check in this class.
			return new ProvisionedMsSqlServerWarehouseServerState(serializationModel.BulkCopyBatchSize);
		}
	}
}
