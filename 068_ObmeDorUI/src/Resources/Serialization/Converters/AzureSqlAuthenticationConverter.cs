/*
 * Converts the Azure SQL authentication kind in both directions through the ConvertByText
 * extension, naming source and target types explicitly. The class holds no state and is registered
 * as a single instance under IAzureSqlAuthenticationConverter.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Collections;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IAzureSqlAuthenticationConverter) })]
    public class AzureSqlAuthenticationConverter : IAzureSqlAuthenticationConverter
    {
        public SAzureSqlAuthentication ToSerializationModel(AzureSqlAuthentication domainModel)
        {
            return domainModel.ConvertByText<AzureSqlAuthentication, SAzureSqlAuthentication>();
        }

        public AzureSqlAuthentication ToDomainModel(SAzureSqlAuthentication serializationModel)
        {
            return serializationModel.ConvertByText<SAzureSqlAuthentication, AzureSqlAuthentication>();
        }
    }
}
