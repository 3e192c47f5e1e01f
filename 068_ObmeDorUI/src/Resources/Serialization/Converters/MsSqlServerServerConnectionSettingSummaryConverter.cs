/*
 * Converts a connection setting summary to and from SMsSqlServerConnectionInfo, the same
 * serialized type the connection info converter uses, so both domain types share one stored shape.
 * Server, user name and password are copied as they are, and authentication is delegated to the
 * injected authentication converter.
 */
using Autofac.AttributeExtensions;
using System.Runtime.CompilerServices;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Resources.Serialization.Converters;
[SingleInstance(As = new[] { typeof(IMsSqlServerServerConnectionSettingSummaryConverter) })]
public class MsSqlServerServerConnectionSettingSummaryConverter
: ReferenceTypeConverter<MsSqlServerServerConnectionSettingSummary, SMsSqlServerConnectionInfo>
, IMsSqlServerServerConnectionSettingSummaryConverter
{
    private IDatabaseAuthenticationConverter _databaseAuthenticationConverter;

    public MsSqlServerServerConnectionSettingSummaryConverter(IDatabaseAuthenticationConverter databaseAuthenticationConverter)
    {
        _databaseAuthenticationConverter = databaseAuthenticationConverter;
    }

    // Property initializers fill the serialized object, so assignment order is free here.
    protected override SMsSqlServerConnectionInfo ToSerializationModelWhenNotNull(MsSqlServerServerConnectionSettingSummary domainModel)
    {
        return new ()
        {
            Authentication = _databaseAuthenticationConverter.ToSerializationModel(domainModel.Authentication),
            Password = domainModel.Password,
            Server = domainModel.Server,
            UserName = domainModel.UserName
        };
    }

    protected override MsSqlServerServerConnectionSettingSummary ToDomainModelWhenNotNull(SMsSqlServerConnectionInfo serializationModel)
    {
        // Unlike the serialization direction, this constructor call is positional: server, user
        // name, password, then authentication.
        return new (
            serializationModel.Server,
            serializationModel.UserName,
            serializationModel.Password,
            _databaseAuthenticationConverter.ToDomainModel(serializationModel.Authentication));
    }
}
