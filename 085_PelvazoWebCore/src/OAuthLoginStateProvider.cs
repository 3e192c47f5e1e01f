using System;
using System.Text;
using Pelvazo.Cryptography;
using Pelvazo.JsonSerialization;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The state of any type, serialized, encrypted and Base64 encoded so that it survives the round trip through the
    /// OAuth provider as an opaque query value (as 068's DataSourceOAuthLoginStateProvider does for its one type).
    /// </summary>
    public class OAuthLoginStateProvider : IOAuthLoginStateProvider
    {
        public string BuildState<T>(T state)
            => Convert.ToBase64String(EncryptDecrypt.Encrypt(Encoding.UTF8.GetBytes(state.PelvazoToCleanJson())));

        /// <summary>Malformed Base64 or state that fails to decrypt throws here.</summary>
        public T ParseState<T>(string state)
            => Encoding.UTF8.GetString(EncryptDecrypt.Decrypt(Convert.FromBase64String(state))).PelvazoFromCleanJson<T>();
    }
}
