/*
 * Converts the state of an SQL Server warehouse server to and from its serialized record. It
 * composes three injected converters, one each for the connection info, the last known connection
 * status and the summary of the settings last used for a connection test, and it copies the bulk
 * copy batch size unchanged. Reading back always yields the concrete
 * MsSqlServerWarehouseServerState behind the IMsSqlServerWarehouseServerState interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters;
[SingleInstance(As = new[] { typeof(IMsSqlServerWarehouseServerConverter) })]
public class MsSqlServerWarehouseServerConverter
: ReferenceTypeConverter<IMsSqlServerWarehouseServerState, SMsSqlServerWarehouseServer>
, IMsSqlServerWarehouseServerConverter
{
    private IMsSqlServerServerConnectionInfoConverter _connectionInfoConverter;
    private IMsSqlServerServerConnectionSettingSummaryConverter _connectionSummaryConverter;
    private IActionResultConverter _actionResultConverter;

    public MsSqlServerWarehouseServerConverter(IMsSqlServerServerConnectionInfoConverter connectionInfoConverter, IMsSqlServerServerConnectionSettingSummaryConverter connectionSummaryConverter, IActionResultConverter actionResultConverter)
    {
        _connectionInfoConverter = connectionInfoConverter;
        _connectionSummaryConverter = connectionSummaryConverter;
        _actionResultConverter = actionResultConverter;
    }

    // The domain property LastWarehouseTestConnectionSettingsSummary is stored under the shorter
    // serialized name LastTestConnectionSettingsSummary.
    protected override SMsSqlServerWarehouseServer ToSerializationModelWhenNotNull(IMsSqlServerWarehouseServerState domainModel)
    {
        return new ()
        {
            ConnectionInfo = _connectionInfoConverter.ToSerializationModel(domainModel.ConnectionInfo),
            BulkCopyBatchSize = domainModel.BulkCopyBatchSize,
            LastKnownConnectionStatus = _actionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus),
            LastTestConnectionSettingsSummary = _connectionSummaryConverter.ToSerializationModel(domainModel.LastWarehouseTestConnectionSettingsSummary)
        };
    }

    protected override IMsSqlServerWarehouseServerState ToDomainModelWhenNotNull(SMsSqlServerWarehouseServer serializationModel)
    {
        // Constructor arguments are positional: connection info, last known status, test settings
        // summary, then batch size, which differs from the property order used when serializing.
        return new MsSqlServerWarehouseServerState(
            _connectionInfoConverter.ToDomainModel(serializationModel.ConnectionInfo),
            _actionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus),
            _connectionSummaryConverter.ToDomainModel(serializationModel.LastTestConnectionSettingsSummary),
            serializationModel.BulkCopyBatchSize);
    }
}
