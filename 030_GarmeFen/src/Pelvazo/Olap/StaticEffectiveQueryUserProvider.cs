using Autofac;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    /// <summary>
    /// Holds a static effective query user provider that can be overridden and reset.
    /// This enables overriding the user of the connection (usually for the purpose of security),
    /// when connecting to the cube.
    /// </summary>
    public static class StaticEffectiveQueryUserProvider
    {
        /// <summary>
        /// Process-wide state: an override applies to every caller until Reset restores the default
        /// provider.
        /// </summary>
        private static IEffectiveQueryUserProvider _current = new DefaultEffectiveQueryUserProvider();

        public static IEffectiveQueryUserProvider Instance() => _current;

        public static void Override(IEffectiveQueryUserProvider value) => _current = value;
        
        public static void Reset() => _current = new DefaultEffectiveQueryUserProvider();

        /// <summary>
        /// Default behaviour: an anonymous user with an empty name, no connecting-user override, no
        /// custom data and no support querying.
        /// </summary>
        private class DefaultEffectiveQueryUserProvider : IEffectiveQueryUserProvider
        {
            public QueryUser QueryUser(IServerConnectionInfo serverConnectionInfo) => new QueryUser(string.Empty);

            public bool ShouldOverrideConnectingUser(IServerConnectionInfo serverConnectionInfo) => false;

            public CubeCustomDataUserInfo CubeCustomDataUserInfo(IServerConnectionInfo serverConnectionInfo) => GarmeFen.Core.Security.CubeCustomDataUserInfo.None;

            public bool QueryAsSupport() => false;
        }
    }
}
