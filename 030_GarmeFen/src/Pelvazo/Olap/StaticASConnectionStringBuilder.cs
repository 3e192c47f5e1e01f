/*
 * Holds a static connection-string builder that can be swapped with Override and restored with
 * Reset. The default builder returns empty strings for the system, user and cube-security strings,
 * so callers get no connection-string content until a builder is overridden.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public static class StaticASConnectionStringBuilder
    {
        /// <summary>
        /// A single shared field: an override is seen by every caller, is not scoped or stacked,
        /// and a later Reset discards it.
        /// </summary>
        private static IASConnectionStringBuilder _instance = new NullASConnectionStringBuilder();

        public static IASConnectionStringBuilder Instance => _instance;
        
        public static void Override(IASConnectionStringBuilder builder) => _instance = builder;

        public static void Reset() => _instance = new NullASConnectionStringBuilder();

        private class NullASConnectionStringBuilder : IASConnectionStringBuilder
        {
            public string SystemConnectionString(ISimpleServerConnectionInfo serverConnectionInfo)
            {
                return string.Empty; // Intentionally left empty as overridable string builder.
            }

            public string UserConnectionString(IDatabaseConnectionInfo databaseConnectionInfo, bool useConnectionUserCubeSecurity)
            {
                return string.Empty; // Intentionally left empty as overridable string builder.
            }

            public string CubeSecurityString(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
            {
                return string.Empty; // Intentionally left empty as overridable string builder.
            }
        }
    }
}
