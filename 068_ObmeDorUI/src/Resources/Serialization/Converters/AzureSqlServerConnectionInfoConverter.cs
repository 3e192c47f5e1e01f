/*
 * Converts Azure SQL server connection info. The authentication kind goes to the injected
 * authentication converter, while server, user name, password and default database are copied
 * unchanged. The optional access token id is written as a string and rebuilt into an OAuthTokenId
 * on reading.
 */
using GarmeFen.Core.OAuthTokens;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Autofac.AttributeExtensions;
using System;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IAzureSqlServerConnectionInfoConverter) })]
    public class AzureSqlServerConnectionInfoConverter : ReferenceTypeConverter<AzureSqlServerConnectionInfo, SAzureSqlConnectionInfo>,
        IAzureSqlServerConnectionInfoConverter
    {
        private IAzureSqlAuthenticationConverter databaseAuthenticationConverter;

        public AzureSqlServerConnectionInfoConverter(IAzureSqlAuthenticationConverter databaseAuthenticationConverter)
        {
            this.databaseAuthenticationConverter = databaseAuthenticationConverter;
        }

        protected override SAzureSqlConnectionInfo ToSerializationModelWhenNotNull(AzureSqlServerConnectionInfo domainModel)
        {
            return new SAzureSqlConnectionInfo
            {
                Authentication = this.databaseAuthenticationConverter.ToSerializationModel(domainModel.Authentication),
                Password = domainModel.Password,
                Server = domainModel.Server,
                UserName = domainModel.UserName,
                AccessTokenId = domainModel.AccessTokenId?.ToString(),
                DefaultDatabase = domainModel.DefaultDatabase
            };
        }

        protected override AzureSqlServerConnectionInfo ToDomainModelWhenNotNull(SAzureSqlConnectionInfo serializationModel)
        {
            var authentication = this.databaseAuthenticationConverter.ToDomainModel(serializationModel.Authentication);
            string password = serializationModel.Password;
            // A null or empty AccessTokenId gives no token. Any other value goes through
            // Guid.Parse, which throws FormatException for a non-Guid string, so
            // AccessTokenId?.ToString() must produce a Guid form. The constructor takes server,
            // user name, password, authentication, token and default database, in that order.
            return new AzureSqlServerConnectionInfo(serializationModel.Server, serializationModel.UserName, password, authentication, 
                string.IsNullOrEmpty(serializationModel.AccessTokenId)? null : new OAuthTokenId(Guid.Parse(serializationModel.AccessTokenId)),
                serializationModel.DefaultDatabase);
        }
    }
}
