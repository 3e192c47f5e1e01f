/*
 * Maps database authentication values between the domain and serialization models by handing both
 * directions to the generic ConvertByText extension, with source and target types written out.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Resources.Serialization.Converters;
/// <summary>
/// Autofac registers one shared instance under IDatabaseAuthenticationConverter, which the
/// connection converters receive through their constructors.
/// </summary>
[SingleInstance(As = new[] { typeof(IDatabaseAuthenticationConverter) })]
public class DatabaseAuthenticationConverter
: IDatabaseAuthenticationConverter
{
    public SDatabaseAuthentication ToSerializationModel(DatabaseAuthentication domainModel)
    {
        return domainModel.ConvertByText<DatabaseAuthentication, SDatabaseAuthentication>();
    }

    public DatabaseAuthentication ToDomainModel(SDatabaseAuthentication serializationModel)
    {
        return serializationModel.ConvertByText<SDatabaseAuthentication, DatabaseAuthentication>();
    }
}
