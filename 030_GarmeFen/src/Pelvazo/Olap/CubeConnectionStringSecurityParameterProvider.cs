/*
 * Produces the security part of a cube connection string. Get resolves the effective query user
 * and asks the roles provider for a roles clause. Only when that clause is null does it fall back
 * to an EffectiveUserName clause. The fallback yields an empty string when overriding the
 * connecting user is off, the setup does not support effective user names, or the user is a guest.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(ICubeConnectionStringSecurityParameterProvider) })]
    public class CubeConnectionStringSecurityParameterProvider : ICubeConnectionStringSecurityParameterProvider
    {
        private readonly IEffectiveQueryUserProvider _effectiveQueryUserProvider;
        private readonly IEffectiveRolesStringProvider _effectiveRolesStringProvider;
        private readonly IEffectiveUserNameStringProvider _effectiveUserNameStringProvider;
        private readonly ISecurityConfiguration _securityConfiguration;

        public CubeConnectionStringSecurityParameterProvider(IEffectiveQueryUserProvider effectiveQueryUserProvider,
            IEffectiveRolesStringProvider effectiveRolesStringProvider, IEffectiveUserNameStringProvider effectiveUserNameStringProvider,
            ISecurityConfiguration securityConfiguration)
        {
            _effectiveQueryUserProvider = effectiveQueryUserProvider;
            _effectiveRolesStringProvider = effectiveRolesStringProvider;
            _effectiveUserNameStringProvider = effectiveUserNameStringProvider;
            _securityConfiguration = securityConfiguration;
        }

        public string Get(IDatabaseConnectionInfo connectionInfo)
        {
            var queryUser = _effectiveQueryUserProvider.QueryUser(connectionInfo.ServerConnectionInfo);
            // The user is fetched once and shared by both paths, and only a null roles string, not
            // an empty one, triggers the user-name fallback.
            return EffectiveRolesString(connectionInfo, queryUser) ?? EffectiveUserNameString(connectionInfo, queryUser);
        }

        private string EffectiveRolesString(IDatabaseConnectionInfo connectionInfo, QueryUser queryUser)
            => _effectiveRolesStringProvider.EffectiveRolesString(connectionInfo, queryUser);

        private string EffectiveUserNameString(IDatabaseConnectionInfo connectionInfo, QueryUser queryUser)
        {
            // Returning an empty string rather than null keeps the fallback from ever producing
            // null, so a connection with no applicable security part gets an empty parameter.
            if (!_effectiveQueryUserProvider.ShouldOverrideConnectingUser(connectionInfo.ServerConnectionInfo)
                || !SupportsEffectiveUserName(connectionInfo)
                || queryUser.IsGuestUser)
                return string.Empty;

            return _effectiveUserNameStringProvider.EffectiveUserNameString(queryUser, connectionInfo.StorageEngine);
        }

        // Tabular storage with the TabularUserSecurity switch on always qualifies; in every other
        // case only Windows authentication does.
        private bool SupportsEffectiveUserName(IDatabaseConnectionInfo connectionInfo)
        {
            if (CoreSwitch.TabularUserSecurity.Enabled && connectionInfo.StorageEngine == StorageEngine.Tabular)
                return true;

            return _securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.Windows;
        }
    }
}
