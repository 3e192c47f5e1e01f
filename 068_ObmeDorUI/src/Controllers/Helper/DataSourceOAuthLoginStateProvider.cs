/*
 * Turns a data source OAuth login into an opaque state string and back. BuildState records the
 * view state key, the callback URL from the redirect URL resolver, the data source resource id and
 * the token id; it then serializes the record to JSON, encodes it as UTF-8, encrypts it with
 * EncryptDecrypt and Base64-encodes the result. ParseState undoes these steps in reverse order, so
 * it accepts only strings shaped like those BuildState produces.
 */
using System;
using System.Text;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core.Resources;
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.JsonSerialization;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Provides the encrypted and encoded state sent to the data source service that allows us to redirect back after login
    /// </summary>
    public class DataSourceOAuthLoginStateProvider : IDataSourceOAuthLoginStateProvider
    {
        private readonly IDataSourceOAuthRedirectUrlResolver dataSourceOAuthRedirectUrlResolver;

        public DataSourceOAuthLoginStateProvider(IDataSourceOAuthRedirectUrlResolver dataSourceOAuthRedirectUrlResolver)
        {
            this.dataSourceOAuthRedirectUrlResolver = dataSourceOAuthRedirectUrlResolver;
        }

        public string BuildState(ViewStateKey viewStateKey, Guid dataSourceResourceId, OAuthTokenId tokenId)
        {
            var redirectState = new DataSourceOAuthRedirectState
            {
                ViewStateKey = viewStateKey,
                RedirectUrl = dataSourceOAuthRedirectUrlResolver.DataSourceOAuthRedirectUrl,
                DataSourceId = dataSourceResourceId,
                OAuthTokenId = tokenId
            };
            var json = redirectState.PelvazoToCleanJson();
            // Base64 is applied last so the encrypted bytes become plain text that can be carried
            // as a URL parameter.
            return Convert.ToBase64String(EncryptDecrypt.Encrypt(Encoding.UTF8.GetBytes(json)));
        }

        public DataSourceOAuthRedirectState ParseState(string state)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // before any decryption is attempted.
            var bytes = EncryptDecrypt.Decrypt(Convert.FromBase64String(state));
            var json = Encoding.UTF8.GetString(bytes);
            var result = json.PelvazoFromCleanJson<DataSourceOAuthRedirectState>();
            return result;
        }
    }
}
