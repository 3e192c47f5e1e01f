/*
 * Adapts stored provisioned cube connection info to ISimpleServerConnectionInfo. It builds an
 * Analysis Services connection string from the server and timeout and supplies Windows
 * impersonation credentials.
 */
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings;
using Pelvazo.Cryptography;
using Pelvazo.Security;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class ProvisionedSsasConnectionInfo : ISimpleServerConnectionInfo
    {
        private readonly ProvisionedCubeConnectionInfo _connectionInfo;

        public ProvisionedSsasConnectionInfo(ProvisionedCubeConnectionInfo connectionInfo, int timeout)
        {
            _connectionInfo = connectionInfo;
            Timeout = timeout;
        }

        public string Server => _connectionInfo.Server;
        public int Timeout { get; }
        /// <summary>
        /// For server "cube01" and timeout 30, this yields "Data Source=cube01;timeout=30;". No
        /// credentials appear in the string.
        /// </summary>
        public string ConnectionString => $"Data Source={Server};timeout={Timeout};";
        public OAuthTokenId AccessTokenReference => null;

        /// <summary>
        /// The stored password is decrypted with the shared key provider on every read of this
        /// property, producing new credentials each time.
        /// </summary>
        public IImpersonationCredentials ImpersonationCredentials => new TransientImpersonationCredentials(
            _connectionInfo.UserName,
            _connectionInfo.EncryptedPassword.Decrypt(EncryptionSettingsProvider.KeyProvider));

        public AnalysisServicesLoginType ConnectAsAccount => AnalysisServicesLoginType.Windows;
    }
}
