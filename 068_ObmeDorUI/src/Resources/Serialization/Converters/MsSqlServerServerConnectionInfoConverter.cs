/*
 * Converts SQL Server connection info between its domain object and its serialized form. Server,
 * user name and password are copied as they are, while authentication goes through the injected
 * authentication converter in both directions.
 */
using Autofac.AttributeExtensions;
using System.Runtime.CompilerServices;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Resources.Serialization.Converters;
[SingleInstance(As = new[] { typeof(IMsSqlServerServerConnectionInfoConverter) })]
public class MsSqlServerServerConnectionInfoConverter
: ReferenceTypeConverter<MsSqlServerServerConnectionInfo, SMsSqlServerConnectionInfo>
, IMsSqlServerServerConnectionInfoConverter
{
    // Set once in the constructor and used by both conversion directions.
    private IDatabaseAuthenticationConverter _databaseAuthenticationConverter;

    public MsSqlServerServerConnectionInfoConverter(IDatabaseAuthenticationConverter databaseAuthenticationConverter)
    {
        _databaseAuthenticationConverter = databaseAuthenticationConverter;
    }

    // Fills the serialized object through property initializers, so the order of assignments here
    // carries no meaning.
    protected override SMsSqlServerConnectionInfo ToSerializationModelWhenNotNull(MsSqlServerServerConnectionInfo domainModel)
    {
        return new ()
        {
            Authentication = _databaseAuthenticationConverter.ToSerializationModel(domainModel.Authentication),
            Password = domainModel.Password,
            Server = domainModel.Server,
            UserName = domainModel.UserName
        };
    }

    protected override MsSqlServerServerConnectionInfo ToDomainModelWhenNotNull(SMsSqlServerConnectionInfo serializationModel)
    {
        var auth = _databaseAuthenticationConverter.ToDomainModel(
            serializationModel.Authentication);

        var password = serializationModel.Password;

        // The domain object is built through a positional constructor: server, user name,
        // password, then authentication, and any change must keep that order.
        return new (serializationModel.Server, serializationModel.UserName, password, auth);
    }
}
