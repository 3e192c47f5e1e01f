/*
 * Picks the string that identifies a query user's security context on an Analysis Services
 * connection, and provides a static holder for the helper in use. When the server connection does
 * not run queries as the current user, the effective user's name is returned. Otherwise the hash
 * comes from the cube's security annotations, read through an AMO data manager created for the
 * connection.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(ICubeSecurityHashHelper) })]
    public class CubeSecurityHashHelper : ICubeSecurityHashHelper
    {
        private readonly IAmoDataManagerFactory _amoDataManagerFactory;
        private readonly GarmeFen.Resources.Olap.ICubeSecurityHashesFactory _cubeSecurityHashesFactory;
        private readonly IEffectiveQueryUserProvider _effectiveQueryUserProvider;

        public CubeSecurityHashHelper(IAmoDataManagerFactory amoDataManagerFactory, GarmeFen.Resources.Olap.ICubeSecurityHashesFactory cubeSecurityHashesFactory,
            IEffectiveQueryUserProvider effectiveQueryUserProvider)
        {
            _amoDataManagerFactory = amoDataManagerFactory;
            _cubeSecurityHashesFactory = cubeSecurityHashesFactory;
            _effectiveQueryUserProvider = effectiveQueryUserProvider;
        }

        public string AnalysisServicesSecurityHash(IDatabaseConnectionInfo connectionInfo)
        {
            // Example: with RunQueryAsCurrentUser false, the result is just the user name, so two
            // connections for the same name share one value whatever their roles are.
            return !connectionInfo.ServerConnectionInfo.RunQueryAsCurrentUser
                ? _effectiveQueryUserProvider.QueryUser(connectionInfo.ServerConnectionInfo).UserName
                : _cubeSecurityHashesFactory.SecurityHashes(_amoDataManagerFactory.Create(connectionInfo))
                    .ForUser(_effectiveQueryUserProvider.QueryUser(connectionInfo.ServerConnectionInfo));
        }
    }

    /// <summary>
    /// Holds a static cube security hash helper that can be overridden and reset.
    /// </summary>
    public static class StaticAnalysisServicesSecurityHashHelper
    {
        /// <summary>
        /// Starts with a helper that returns an empty string for every connection. Override
        /// replaces it for all later Instance calls, and Reset goes back to a fresh default.
        /// </summary>
        private static ICubeSecurityHashHelper _current = new DefaultCubeSecurityHashHelper();

        public static ICubeSecurityHashHelper Instance() => _current;

        public static void Override(ICubeSecurityHashHelper value) => _current = value;
        
        public static void Reset() => _current = new DefaultCubeSecurityHashHelper();

        private class DefaultCubeSecurityHashHelper : ICubeSecurityHashHelper
        {
            public string AnalysisServicesSecurityHash(IDatabaseConnectionInfo connectionInfo) => string.Empty;
        }
    }
}
