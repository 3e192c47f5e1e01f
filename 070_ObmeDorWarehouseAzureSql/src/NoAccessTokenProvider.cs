/*
 * Returns no token, so connections rely on the credentials in their connection string.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Warehouse.AzureSql
{
    [NoAutomaticRegistration]
    public class NoAccessTokenProvider : IAccessTokenProvider
    {
        public string GetAccessToken(AzureSqlServerConnectionInfo connectionInfo)
        {
            return null;
        }
    }
}
