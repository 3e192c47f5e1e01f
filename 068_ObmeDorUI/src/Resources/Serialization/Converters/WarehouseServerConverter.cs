/*
 * Converts warehouse server state, which comes in four kinds, to and from its serialized form.
 * Each direction calls Match on the value and passes one handler per kind, each handler being the
 * matching kind-specific converter injected through the constructor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters;
[SingleInstance(As = new[] { typeof(IWarehouseServerConverter) })]
public class WarehouseServerConverter
: ReferenceTypeConverter<IWarehouseServerState, SWarehouseServer>
, IWarehouseServerConverter
{
    private IMsSqlServerWarehouseServerConverter _mssqlConverter;
    private IProvisionedAzureSqlWarehouseServerConverter _provisionedAzureSql;
    private IByoAzureSqlWarehouseServerConverter _byoAzureSql;
    private IProvisionedMsSqlServerWarehouseServerConverter _provisionedMsSql;

    // The constructor takes the Byo Azure SQL converter third, but both Match calls pass it last,
    // so the order here has no bearing on the order in Match.
    public WarehouseServerConverter(IMsSqlServerWarehouseServerConverter sqlServerWarehouseConverter, IProvisionedAzureSqlWarehouseServerConverter provisionedAzureSqlConverter, IByoAzureSqlWarehouseServerConverter byoAzureConverter, IProvisionedMsSqlServerWarehouseServerConverter provisionedMsSqlConverter)
    {
        _mssqlConverter = sqlServerWarehouseConverter;
        _provisionedAzureSql = provisionedAzureSqlConverter;
        _byoAzureSql = byoAzureConverter;
        _provisionedMsSql = provisionedMsSqlConverter;
    }

    protected override SWarehouseServer ToSerializationModelWhenNotNull(IWarehouseServerState domainModel)
    {
        // The handler order is the same in both methods: SQL Server, provisioned Azure SQL,
        // provisioned SQL Server, then Byo Azure SQL, and it has to match the position Match gives
        // each kind.
        return domainModel.Match<SWarehouseServer>(
            _mssqlConverter.ToSerializationModel,
            _provisionedAzureSql.ToSerializationModel,
            _provisionedMsSql.ToSerializationModel,
            _byoAzureSql.ToSerializationModel);
    }

    protected override IWarehouseServerState ToDomainModelWhenNotNull(SWarehouseServer serializationModel)
    {
        return serializationModel.Match<IWarehouseServerState>(
            _mssqlConverter.ToDomainModel,
            _provisionedAzureSql.ToDomainModel,
            _provisionedMsSql.ToDomainModel,
            _byoAzureSql.ToDomainModel);
    } 
}
