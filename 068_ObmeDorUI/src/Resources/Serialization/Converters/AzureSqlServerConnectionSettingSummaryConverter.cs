/*
 * Converts the Azure SQL connection settings summary saved from the last test connection. Server,
 * user name and password are copied as they are. The authentication kind goes through the same
 * converter interface the connection info converter uses. The class is registered as a single
 * instance under its interface.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IAzureSqlServerConnectionSettingSummaryConverter) })]
    public class AzureSqlServerConnectionSettingSummaryConverter : ReferenceTypeConverter<AzureSqlServerConnectionSettingSummary, SAzureSqlConnectionSettingsSummary>,
        IAzureSqlServerConnectionSettingSummaryConverter
    {
        private IAzureSqlAuthenticationConverter databaseAuthenticationConverter;

        public AzureSqlServerConnectionSettingSummaryConverter(IAzureSqlAuthenticationConverter databaseAuthenticationConverter)
        {
            this.databaseAuthenticationConverter = databaseAuthenticationConverter;
        }

        protected override SAzureSqlConnectionSettingsSummary ToSerializationModelWhenNotNull(AzureSqlServerConnectionSettingSummary domainModel)
        {
            // Unlike the full connection info, this summary carries no access token id or default
            // database.
            return new SAzureSqlConnectionSettingsSummary
            {
                Authentication = this.databaseAuthenticationConverter.ToSerializationModel(domainModel.Authentication),
                Password = domainModel.Password,
                Server = domainModel.Server,
                UserName = domainModel.UserName
            };
        }

        protected override AzureSqlServerConnectionSettingSummary ToDomainModelWhenNotNull(SAzureSqlConnectionSettingsSummary serializationModel)
        {
            // The constructor takes authentication last, after server, user name and password,
            // which differs from the order used when writing.
            return new AzureSqlServerConnectionSettingSummary(serializationModel.Server, serializationModel.UserName, serializationModel.Password,
                this.databaseAuthenticationConverter.ToDomainModel(serializationModel.Authentication));
        }
    }
}
